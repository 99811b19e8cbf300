/*
 * Lets the user add, delete and edit goals in a list of ZielViewModel, and writes the changes back
 * only when OK is pressed. OkCommand first deletes stored non-system goals missing from the list,
 * then inserts new goals, then updates stored writeable ones. Each step updates ZielDefinitionDict
 * alongside the training database. A failure stops the sequence, logs, shows a message box and
 * leaves the dialog open; steps already done are not undone.
 */
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Serilog;

namespace ObraNex.MAT.ViewModels
{
    class ZieleDialogViewModel : BindableBase
    {
        private ZielViewModel _selectedZiel;

        public ZieleDialogViewModel(TrainingCommonDataModel trainingCommonDataModel, IDBTrTInterface trainingDatabase)
        {
            // Items built here carry their definition's ID. Only items from NeuesZielCommand start
            // with Guid.Empty.
            Ziele = new ObservableCollection<ZielViewModel>(trainingCommonDataModel.ZielDefinitionDict.Select(x => new ZielViewModel(trainingCommonDataModel, x.Value)));
            NeuesZielCommand = new DelegateCommand(() =>
            {
                Ziele.Add(new ZielViewModel(trainingCommonDataModel));
            });
            // Deleting is enabled only for a selected writeable goal, so system goals cannot be
            // removed from the list.
            ZielLöschenCommand = new DelegateCommand(() =>
            {
                bool removed = Ziele.Remove(_selectedZiel);
                SelectedZiel = null;
            }, () => _selectedZiel?.IsWriteable ?? false);

            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                try
                {
                    //Löschte Einträge
                    Guid[] deleteKey = trainingCommonDataModel.ZielDefinitionDict.Where(y => !y.Value.System && Ziele.Any(z => z.ID == y.Key) == false).Select(y => y.Key).ToArray();
                    foreach (Guid key in deleteKey)
                        trainingCommonDataModel.deleteZielDefinition(trainingCommonDataModel.ZielDefinitionDict[key], true);

                    //Neue Einträge anfügen
                    foreach (var z in Ziele.Where(y => y.ID == Guid.Empty).ToArray())
                    {
                        ZielDefinition zielDefinition = z.GetZielDefinition();

                        //SaveInDatabase
                        bool ok = trainingDatabase.updateZielDefinition(zielDefinition, DBWriteOpSelector.insert);
                        if (!ok)
                            throw new InvalidOperationException("Inserting goal definition into the database failed.");
                        // The dictionary entry is set only after the database insert returned
                        // true.
                        trainingCommonDataModel.ZielDefinitionDict[zielDefinition.ID] = zielDefinition;
                    }

                    //Bestehende Einträge überschreiben
                    foreach (var z in Ziele.Where(x => x.ID != Guid.Empty && x.IsWriteable).ToArray())
                    {
                        ZielDefinition zielDefinition = z.GetZielDefinition();

                        //SaveInDatabase
                        if (!trainingDatabase.updateZielDefinition(zielDefinition, DBWriteOpSelector.update))
                            throw new InvalidOperationException("Updating goal definition in the database failed.");
                        trainingCommonDataModel.ZielDefinitionDict[zielDefinition.ID] = zielDefinition;
                    }

                    // Reached only when every step succeeded. Any throw above skips the close.
                    x.Close();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, nameof(ZieleDialogViewModel));

                    var result = MessageBox.Show(Strings.ZieleDialogViewModel_Error_Message, Strings.ZieleDialogViewModel_Error_Caption, MessageBoxButton.YesNo, MessageBoxImage.Error);
                }
            });
            // Cancel closes without touching the database or ZielDefinitionDict, so list edits are
            // discarded.
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
        }


        public ObservableCollection<ZielViewModel> Ziele { get; }
        /// <summary>
        /// The setter re-queries ZielLöschenCommand, so its enabled state follows the selection,
        /// including the reset to null after a delete.
        /// </summary>
        public ZielViewModel SelectedZiel { get => _selectedZiel; set => SetValue(ref _selectedZiel, value, () => ZielLöschenCommand.RaiseCanExecuteChanged()); }

        public DelegateCommand<IClosable> OkCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        public DelegateCommand NeuesZielCommand { get; }
        public DelegateCommand ZielLöschenCommand { get; }
    }
}
