/*
 * Pairs a display name with a command that writes one key into every row a data controller
 * currently shows, filtered and sorted, and saves each row to the database. The constructor's
 * key-value pair supplies both the name and that key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using ObraNex.MAT.Views;

namespace ObraNex.MAT.ViewModels
{
    class AusführungChangeAllViewModel
    {
        public AusführungChangeAllViewModel(KeyValuePair<Guid, string> keyValuePair)
        {
            Name = keyValuePair.Value;

            ChangeAllCommand = new DelegateCommand<DataController>(x =>
            {
                // OfType skips any row that is not an UEbungsVorlageModel, so mixed or group rows
                // are left untouched.
                foreach (var item in x.GetAllFilteredAndSortedRows().OfType<UEbungsVorlageModel>())
                {
                    item.AusführungID = keyValuePair.Key;
                    var isSaved = item.saveToDB();
                }
            });
        }
        public string Name { get; }
        public DelegateCommand<DataController> ChangeAllCommand { get; }
    }
}
