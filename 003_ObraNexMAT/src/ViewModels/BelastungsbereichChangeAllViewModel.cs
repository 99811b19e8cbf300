/*
 * Builds a command that sets one Belastungsbereich as the default on the grid rows passing the
 * current filter, but only on rows sharing that area's category, and saves each changed row.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.ViewModels
{
    class BelastungsbereichChangeAllViewModel
    {
        public BelastungsbereichChangeAllViewModel(Belastungsbereich belastungsbereich, Dictionary<Guid, string> kategorien)
        {
            // Throws KeyNotFoundException if the area's category ID is missing from kategorien.
            Kategorie = kategorien[belastungsbereich.KategorieID];
            Name = belastungsbereich.Name + " (in " + Kategorie + ")";

            ChangeAllCommand = new DelegateCommand<DataController>(x =>
            {
                foreach (var row in x.GetAllFilteredAndSortedRows().OfType<UEbungsVorlageModel>())
                {
                    // Rows of other categories are left untouched, even when the filter shows
                    // them.
                    if (row.KategorieID == belastungsbereich.KategorieID)
                    {
                        row.DefaultBelastungsBereich = belastungsbereich;
                        row.saveToDB();
                    }
                }
            });
        }

        public string Kategorie { get; }
        public string Name { get; }
        public DevExpress.Mvvm.DelegateCommand<DevExpress.Data.DataController> ChangeAllCommand { get; }

    }
}
