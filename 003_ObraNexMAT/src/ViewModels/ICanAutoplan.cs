/*
 * Gives an optional autoplan range and, from the last test date, button text and visibility.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    internal interface ICanAutoplan
    {
        (DateTime? Start, DateTime? End) GetAutoplanzeitraum();
        (string ButtonText, bool IsVisible) UpdateProfessorButton(DateTime lastTestDate);
    }
}
