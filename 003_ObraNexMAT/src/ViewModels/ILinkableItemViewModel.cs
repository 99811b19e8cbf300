/*
 * Named, observable tree node with an ID, a settable IsLinked flag and children of its own type;
 * Save receives a user ID and an IDBMATInterface.
 */
using ObraNex.Data.DBInterface;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObraNex.MAT.ViewModels
{
    internal interface ILinkableItemViewModel : INotifyPropertyChanged
    {
        string Name { get; }
        bool IsLinked { get; set; }
        bool IsInitiallyExpanded { get; }
        IReadOnlyList<ILinkableItemViewModel> Children { get; }
        Guid ID { get; }

        void Save(Guid userID, IDBMATInterface database);
    }
}
