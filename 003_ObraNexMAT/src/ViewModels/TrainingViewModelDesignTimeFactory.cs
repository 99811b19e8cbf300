/*
 * Provides fixed sample instances for design-time views. Static constructors create, once per
 * type, a TrainingViewModel with the wait indicator off plus a status period, and a standalone
 * InfoZeitraum with the same arguments, each exposed through a read-only static property.
 */
using ObraNex.MAT.Models.Training;

using System.ComponentModel;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Localizable(false) marks the literal strings here as not meant for translation.
    /// </summary>
    [Localizable(false)]
    public static class TrainingViewModelDesignTimeFactory
    {
        static TrainingViewModelDesignTimeFactory()
        {
            ViewModel = new()
            {
                WaitIndicatorEnabled = false,
                StatusText = new InfoZeitraum("Mo", "Di", "Mi", "Do", "Fr", "Sa", "So", "Kein Dienstplan ausgewählt", "20.10.2024 - 26.10.2024"),
            };
        }

        public static TrainingViewModel ViewModel { get; }
    }

    [Localizable(false)]
    internal static class InfoZeitraumViewModelDesignTimeFactory
    {
        static InfoZeitraumViewModelDesignTimeFactory()
        {
            ViewModel = new InfoZeitraum("Mo", "Di", "Mi", "Do", "Fr", "Sa", "So", "Kein Dienstplan ausgewählt", "20.10.2024 - 26.10.2024");
        }

        public static InfoZeitraum ViewModel { get; }
    }
}
