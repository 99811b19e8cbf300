/*
 * Named user entry with linkable items that can be deleted, and saved with a bool result.
 */
using ObraNex.MAT.Models;
using System.Collections.Generic;

namespace ObraNex.MAT.ViewModels
{
    internal interface IUserViewModel
    {
        string Name { get; }
        IReadOnlyList<ILinkableItemViewModel> LinkableItems { get; }
        void Delete();
        bool Save();
    }
}
