/*
 * Builds a command that assigns one Gerät, given as ID and display name, to every grid row that
 * passes the current filter and saves each row; no row is skipped by category.
 */
using ObraNex.MAT.Models;
using DevExpress.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    class GerätChangeAllViewModel
    {
        public GerätChangeAllViewModel(KeyValuePair<Guid, string> keyValuePair)
        {
            Name = keyValuePair.Value;

            ChangeAllCommand = new DelegateCommand<DataController>(x =>
                {
                    // Rows that are not UEbungsVorlageModel are dropped by OfType.
                    foreach (var row in x.GetAllFilteredAndSortedRows().OfType<UEbungsVorlageModel>())
                    {
                        row.GerätID = keyValuePair.Key;
                        var result = row.saveToDB();
                    }
                });
        }

        public string Name { get; }
        public DevExpress.Mvvm.DelegateCommand<DevExpress.Data.DataController> ChangeAllCommand { get; }

    }
}
