/*
 * Creates one preset AddTrainingseinheitDialogViewModel in the static constructor, on first use of
 * the type, and exposes it through the read-only ViewModel property. Every dependency passed in is
 * null.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    [Localizable(false)]
    internal static class AddTrainingseinheitDialogViewModelDesignTimeFactory
    {
        #region Constructors

        static AddTrainingseinheitDialogViewModelDesignTimeFactory()
        {
            ViewModel = new AddTrainingseinheitDialogViewModel(null, null, null, null, null, null, false, null)
            {
                CanAddTrainingseinheit = true,
                AnzahlTrainingseinheiten = Int32.MinValue.ToString()
            };
        }

        #endregion

        public static AddTrainingseinheitDialogViewModel ViewModel { get; }
    }
}
