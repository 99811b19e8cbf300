/*
 * Builds a command that assigns one Motorik, given as ID and display name, to every grid row
 * passing the current filter, saving each row in turn; rows of any category are changed.
 */
using ObraNex.MAT.Models;
using DevExpress.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    class MotorikChangeAllViewModel
    {
        public MotorikChangeAllViewModel(KeyValuePair<Guid, string> keyValuePair)
        {
            Name = keyValuePair.Value;

            ChangeAllCommand = new DelegateCommand<DataController>(x =>
            {
            foreach (var row in x.GetAllFilteredAndSortedRows().OfType<UEbungsVorlageModel>())
                {
                row.MotorikID = keyValuePair.Key;
                row.saveToDB();
                }
            });
        }

        public string Name { get; }
        public DevExpress.Mvvm.DelegateCommand<DevExpress.Data.DataController> ChangeAllCommand { get; }

    }
}
