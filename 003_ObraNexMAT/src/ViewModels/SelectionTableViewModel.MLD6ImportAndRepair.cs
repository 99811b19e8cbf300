/*
 * Handles three actions of the selection table: importing persons from an MLD6 file, repairing a
 * database file, and replacing the scheduler's appointment window with navigation to the athlete
 * or group view that owns the appointment. An import runs in these steps: pick a file, reject it
 * if it matches the open provider's Title, decrypt it to a temp file, open that file read-only,
 * read persons on a background thread, and show them in a modal dialog. If the dialog reports
 * changes, it cleans up, rebuilds the group tree and reloads every open AspectSelection tab. The
 * parent MainViewModel's busy indicator is the shared state, and EventShowing relies on OpenAthlet
 * returning null when no athlete matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using GongSolutions.Wpf.DragDrop;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.Models;
using ObraNex.MAT.Views;
using DevExpress.Xpf.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Scheduling;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        #region Import/Export ccs3-Datenbank

        /// <summary>
        /// Because this is async void, nothing is returned to the caller: exceptions inside the try
        /// are only logged, and the finally block always hides the busy overlay again.
        /// </summary>
        private async void OnImport()
        {
            var file = new OpenFileDialogService
            {
                Filter = Strings.General_FileFilter_MLD6,
                AddExtension = true,
                CheckFileExists = true
            };

            if (file.ShowDialog())
            {
                // tempPath starts empty so the log call in the catch block has a value even if the
                // failure happens before the temp path is built.
                string fileName = file.GetFullFileName(), tempPath = string.Empty;
                // Import is refused when the chosen path equals the current MATDataProvider's
                // Title, and the check is an exact, case-sensitive string comparison.
                if (fileName == _mFactory.GlobalModel.MATDataProvider.Title)
                {
                    MessageBox.Show(Strings.SelectionTableViewModel_ImportMLD6_Error_Message,
                        Strings.SelectionTableViewModel_ImportMLD6_Error_Caption, MessageBoxButton.OK);
                    return;
                }

                // ParentViewModel is cast directly, outside the try block, so a parent of another
                // type throws here without being logged.
                var mpvm = (MainViewModel) ParentViewModel;
                mpvm.IsBusy = Visibility.Visible;

                try
                {
                    // The temp name comes only from InventoryNr, so every import reuses the same
                    // path, and any file already there is deleted first so decryption writes a
                    // fresh copy.
                    tempPath = Path.Combine(Path.GetTempPath(), StaticInventoryReader.InventoryNr);
                    if (File.Exists(tempPath))
                        File.Delete(tempPath);

                    //// Datenbank entschlüsseln
                    await Task.Run(() => StaticCyccessDecrypt.Decrypt(fileName, tempPath));

                    // WriteProtected opens the decrypted copy read-only, and the using block ends,
                    // disposing the provider, before the temp file is deleted below.
                    using (var ccReader = new MATDataProviderCE
                    {
                        DBPath = tempPath,
                        WriteProtected = true
                    })
                    {
                        if (ccReader.Connect())
                        {
                            // PrepareDB brings the file to the current schema; if the connection
                            // fails, nothing is imported and the temp file is still deleted.
                            ccReader.PrepareDB();
                            // The empty array gives the variable a value that the background
                            // lambda then replaces through the closure.
                            ImportPerson[] persons = new ImportPerson[0];
                            await Task.Run(() => persons = ReadImportPersons(ccReader));
                            // The overlay is hidden before the modal dialog opens so it does not
                            // cover it, and setting it to Collapsed again in finally has no
                            // further effect.
                            mpvm.IsBusy = Visibility.Collapsed;

                            // Only persons are offered for import, and every other import category
                            // is passed as an empty array or dictionary.
                            var ivm = new ImportFromCycViewModel(file.GetFullFileName(), persons, new ExportWorkout[0],
                                new ExportExerciseTemplate[0], new ExportReferencedName[0], new ExportReferencedName[0],
                                new ExportReferencedName[0], new ExportWeightBearingRange[0], new ExportCategory[0],
                                new ExportTranslation[0], new ExportTargetDefinition[0],
                                new Dictionary<Guid, ExportTrainingConfiguration>(), _mFactory);

                            //// Import-Dialog öffnen...
                            var iview = new ImportFromCycView() {DataContext = ivm};
                            // ShowDialog blocks until the dialog closes, so DataChanged and
                            // ImportedAthleteIDs are read only after the user has finished.
                            iview.ShowDialog();

                            if (ivm.DataChanged)
                            {
                                // Cleanup for the imported athlete IDs runs before the group tree
                                // is rebuilt, so the tree reflects the cleaned data.
                                AufräumenNachDemImport(ivm.ImportedAthleteIDs);
                                GruppenbaumAufbauen();

                                foreach (var item in
                                    mpvm.TabList.Where(x => x.TabContent is AspectSelectionViewModel))
                                {
                                    //// update TestList in every open AspectSelection View
                                    AspectSelectionViewModel asvm = (AspectSelectionViewModel) item.TabContent;
                                    // The data model is reloaded before updateTestList so each
                                    // tab's test list is built from the imported state.
                                    asvm.readDataModel();
                                    asvm.updateTestList(false);
                                }
                            }
                        }
                    }

                    //// Temp-Datei löschen
                    File.Delete(tempPath);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Import ccs6 database: {@fileName}: {@tempPath} failed.", fileName,
                        tempPath);
                }
                finally
                {
                    mpvm.IsBusy = Visibility.Collapsed;
                }
            }
        }

        #endregion

        #region Datenbank DB-Repair

        /// <summary>
        /// Repairs the chosen file in place: unlike the import, it sets no WriteProtected flag and
        /// calls VerifyAndRepair(true) on a background thread.
        /// </summary>
        private async void OnRepairDatabase()
        {
            var file = new OpenFileDialogService
            {
                Filter = Strings.General_FileFilter_CyccessDatabase,
                AddExtension = true,
                CheckFileExists = true
            };

            if (file.ShowDialog())
            {
                var vm = ((MainViewModel) ParentViewModel);
                // SetBusy returns a disposable that clears the busy message when the using block
                // exits, including after an exception caught inside it.
                using (vm.SetBusy(Strings.SelectionTableViewModel_OnRepairDatabase_BusyMessage))
                {
                    try
                    {
                        using (var reader = new MATDataProviderCE
                        {
                            DBPath = file.GetFullFileName()
                        })
                        {
                            // The await completes before the using block disposes the provider, so
                            // the repair is never cut short by disposal.
                            await Task.Run(() => reader.VerifyAndRepair(true));
                        }
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "Repair database.");
                    }
                }
            }
        }

        #endregion

        #region Gruppenplaner

        /// <summary>
        /// Setting Cancel suppresses the scheduler's own appointment window and navigates to the
        /// view that owns the appointment instead.
        /// </summary>
        private async void EventShowing(object sender, AppointmentWindowShowingEventArgs args)
        {
            args.Cancel = true; //// Termin-Fenster nicht anzeigen

            args.Window.DataContext = null;
            // Appointments without a ResourceId are ignored, while ResourceId and the test ID
            // field are cast straight to Guid.
            if (args.Appointment?.ResourceId != null)
            {
                //// Ressource und TerminID am Termin ermitteln
                Guid resourceID = (Guid) args.Appointment.ResourceId,
                    terminID = (Guid) args.Appointment.CustomFields[TerminModel.TestIDPropertyName];

                //// 1. Athletischer Aspekt suchen
                AspectSelectionViewModel vm = await OpenAthlet(resourceID, 0, 1);
                // A null result means no athlete model has this resource ID, so the same ID is
                // tried as a group analysis.
                if (vm == null)
                {
                    ////// Feld ist nicht im Athletischen Aspekt...
                    ////// 2. Gruppenanalyse suchen
                    GruppenanalyseViewModel gam = await OpenGruppenanalyse(resourceID);
                    if (gam != null)
                    {
                        // The first page of the group analysis is assumed to be a
                        // GruppenplanerViewModel, and the cast throws otherwise.
                        var vm1 = (GruppenplanerViewModel) gam.Pages[0];
                        //// auf Woche vom Termin umschalten
                        vm1.WochenansichtCommand.Execute(new DateTimeRange(args.Appointment.Start, TimeSpan.Zero));
                        //// Termin selektieren
                        TerminViewModel tvm = vm1.Termine.FirstOrDefault(x=>x.ID == terminID);
                        if (tvm != null)
                        {
                            // The appointment is selected only if it is found among the planner's
                            // Termine after switching to its week.
                            var wochenansicht = (Wochenansicht) vm1.KalenderModus;
                            wochenansicht.SelectedTermine.Add(tvm);
                            // Index 0 brings the planner page to the front only when the
                            // appointment was found and selected.
                            gam.SelectedPageIndex = 0;
                        }
                    }
                }
                else
                {
                    //// im Athletischen gefunden...
                    if ((bool) args.Appointment.CustomFields[TerminModel.IsBestandteilTrainingPropertyName])
                    {
                        //// Medizintest
                        vm.SelectedTest = (Guid) args.Appointment.CustomFields[TerminModel.TrainingIDPropertyName];
                        // Page 0 of the athlete view shows the selected test.
                        vm.SelectPageCommand.Execute(0);
                    }
                    else
                    {
                        //// Leistungstest
                        var vm2 = (TrainingViewModel) vm.PageViewModelList[2];
                        //// auf Woche vom Termin umschalten
                        vm2.WochenansichtCommand.Execute(new DateTimeRange(args.Appointment.Start, TimeSpan.Zero));
                        //// Termin selektieren
                        TerminViewModel tvm = vm2.Termine.FirstOrDefault(x=>x.ID == terminID);
                        // The view switches to page 2 only when the appointment exists in the
                        // training view's Termine for that week.
                        if (tvm != null)
                        {
                            var wochenansicht = (Wochenansicht) vm2.KalenderModus;
                            wochenansicht.SelectedTermine.Add(tvm);
                            vm.SelectPageCommand.Execute(2);
                        }

                    }
                }
            }
        }

        #endregion

        #region Hilfsfunktionen

        /// <summary>
        /// Finds the data model by athlete ID; on a match, index and length go unchanged to
        /// MainViewModel.openAthletView, and with no match the method returns null without touching
        /// the parent.
        /// </summary>
        public async Task<AspectSelectionViewModel> OpenAthlet(Guid id, int index, int length)
        {
            AspectSelectionViewModel ret;
            var model = _model.findModelByAthletID(id);
            if (model == null)
                ret = null;
            else
                ret = await ((MainViewModel) ParentViewModel).openAthletView(model, index, length);

            return ret;
        }

        #endregion
    }
}
