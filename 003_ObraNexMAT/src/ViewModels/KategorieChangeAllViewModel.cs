/*
 * Builds a command that moves every grid row passing the current filter into one category by
 * setting its KategorieID and saving it; the display name comes from the container's category.
 */
using ObraNex.MAT.Models;
using DevExpress.Data;
using System.Linq;
using DevExpress.Mvvm;
using System.Windows;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.ViewModels
{
    class KategorieChangeAllViewModel
    {
        public KategorieChangeAllViewModel(KategorieContainer kategorieContainer)
        {
            Name = kategorieContainer.Kategorie.Name;

            ChangeAllCommand = new DelegateCommand<DataController>(x =>
            {
                // Only filtered rows are returned, so rows hidden by the filter keep their
                // category.
                foreach (var row in x.GetAllFilteredAndSortedRows().OfType<UEbungsVorlageModel>())
                {
                    row.KategorieID = kategorieContainer.Kategorie.ID;
                    row.saveToDB();
                }
            });
        }

        public string Name { get; }
        public DevExpress.Mvvm.DelegateCommand<DevExpress.Data.DataController> ChangeAllCommand { get; }

    }
}
