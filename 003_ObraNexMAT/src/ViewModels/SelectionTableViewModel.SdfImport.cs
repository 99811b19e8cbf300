/*
 * Lets the user pick a .sdf database, copies it to the temp folder, checks and repairs the copy,
 * reads its persons into import records and shows the import dialog for them. The slow steps
 * (copy, check, read) run on the thread pool, while the athlete list itself is read on the UI
 * thread through the dispatcher. The temp copy lives until the modal dialog closes and is then
 * deleted in the finally block. Separately, training data for a person and subgroup is downloaded
 * and the training week of that athlete's open tab, if any, is reloaded.
 */
#region Using directives

using ObraNex.Data.DBInterface;
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Collections.Generic;
using DevExpress.Mvvm;
using System.Threading.Tasks;
using ObraNex.Data.ORM;
using System.Linq;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Views;

#endregion

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Cancelling the file dialog or the confirmation returns before the wait cursor is set or
        /// any file is copied.
        /// </summary>
        private async void replaceDB(object args)
        {
            string fileName;
            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = false,
                Filter = "Database files (*.sdf)|*.sdf",
                CheckFileExists = true,
                CheckPathExists = true
            })
            {

                System.Windows.Forms.DialogResult result = dlg.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                fileName = dlg.FileName;
            }

            if (MessageBox.Show("Nach dem Einlesen der DB müssen alle Warengruppen-Aufnehmer durch einen Neustart des Warenwirtschaftssystems erneut synchronisiert werden.\r\nACHTUNG: Danach müssen ggf. alle Mitgliedsdaten neu angelegt werden!\r\nSoll die Datenbank jetzt eingelesen werden?", "Datenbank jetzt einlesen?", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            Mouse.OverrideCursor = Cursors.Wait;
            // The copy keeps the chosen file's extension; "a.sdf" becomes 32 hex digits followed
            // by ".sdf", since the "N" format drops the hyphens.
            string tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(fileName));
            try
            {
                // The import reads a copy in the temp folder, so the chosen file is never repaired
                // or locked. The copy gets a unique name, so it never clashes with the chosen file
                // or a leftover file in the temp folder.
                await Task.Run(() => File.Copy(fileName, tempPath));

                MATDataProviderCE reader = new MATDataProviderCE { DBPath = tempPath };
                // A false result only shows an error; the finally block still deletes the copy.
                if (await Task.Run(() => reader.VerifyAndRepair(false)) == false)
                {
                    MessageBox.Show("Fehler, die Datenbank konnte nicht ausgelesen werden!");
                }
                else
                {
                    ImportPerson[] persons = null;
                    // Awaiting the task ensures persons is set before the view model below reads
                    // it.
                    await Task.Run(() => persons = ReadImportPersons(reader));
                    // The wait cursor is cleared before the modal dialog opens, so the cursor is
                    // normal while it is shown.
                    Mouse.OverrideCursor = null;
                    // Only persons carry data; every other export collection is empty. The dialog
                    // gets the chosen file's name, not the temp path.
                    var ivm = new ImportFromCycViewModel(fileName, persons, new ExportWorkout[0],
                        new ExportExerciseTemplate[0], new ExportReferencedName[0], new ExportReferencedName[0],
                        new ExportReferencedName[0], new ExportWeightBearingRange[0], new ExportCategory[0],
                        new ExportTranslation[0], new ExportTargetDefinition[0],
                        new Dictionary<Guid, ExportTrainingConfiguration>(), _mFactory);
                    // ShowDialog blocks until the dialog closes, so the lazy test dates and export
                    // callbacks, which use reader on the copy, can still reach it while the dialog
                    // is open.
                    new ImportFromCycView { DataContext = ivm, Owner = Application.Current.MainWindow }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show("Fehler, die Datenbank konnte nicht eingelesen werden!\r\n" + ex.Message);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                // File.Delete does not throw when the file is missing, so this also runs cleanly
                // when the copy never happened.
                File.Delete(tempPath);
            }
        }

        /// <summary>The persons of a .sdf reader as import records; ReadAthletListFromDB runs on the UI thread.</summary>
        private static ImportPerson[] ReadImportPersons(MATDataProviderCE reader)
        {
            var commonDataModel = new AthletCommonDataModel() { DatabaseProvider = new DummyDatabaseProvider(reader) };

            // Invoke is synchronous, so the worker thread waits until the list is filled before
            // mapping it.
            Application.Current.Dispatcher.Invoke(() => commonDataModel.ReadAthletListFromDB());
            // Test dates are gathered over four test kinds in turn, but only on first access
            // through the Lazy. Export runs only when its delegate is called, and it resolves
            // athletes through the same common model.
            return commonDataModel.AthletList.Select(x => new ImportPerson(x.FirstName, x.LastName, x.Group, x.SubGroup, new Lazy<IReadOnlyCollection<DateTime>>(() => new[] { CycDBConstants.LoadedJump, CycDBConstants.BaseJump, CycDBConstants.DropJump, CycDBConstants.Isometric }.SelectMany(y => reader.getMldTests(x.AthleId, y, Guid.Empty, false, null, null)).Select(y => y.Datum).ToArray()), 0, () => ExportService.ExportSingle(x.AthleId, () => new AthletDataModel()
            {
                AthletPerson = new AthletPersonDataModel(),
                DatabaseProvider = new DummyDatabaseProvider(reader)
            },
                t =>
                {
                },
                athleteId => commonDataModel.findModelByAthletID(athleteId) ,
                false, false, false, false, DateTime.MinValue, DateTime.MaxValue, null, null, reader, null, false))).ToArray();
        }

        /// <summary>
        /// Returns at once if either id is empty. Messages are downloaded before training units,
        /// and only then is any open tab reloaded.
        /// </summary>
        private async Task LoadTrainingDataAsync(Guid person, Guid subgruppe, HttpClient httpClient)
        {
            if (person == Guid.Empty || subgruppe == Guid.Empty)
                return;

            AthletTrainingMainModel trainingModel = _mFactory.GetAthletTrainingMainModel(person, subgruppe);
            await trainingModel.DownloadMessages(httpClient, null);
            await trainingModel.DownloadTrainingseinheiten(httpClient, null);

            // ParentViewModel must be a MainViewModel or the cast throws. Only the first matching
            // tab is reloaded, and if no tab for the athlete is open, nothing is reloaded.
            AspectSelectionViewModel aspectViewModel = ((MainViewModel)ParentViewModel).TabList
                .Select(x => x.TabContent)
                .OfType<AspectSelectionViewModel>()
                .FirstOrDefault(x => x.AthletID == person);
            if (aspectViewModel == null)
                return;

            ((TrainingViewModel)aspectViewModel.PageViewModelList[TrainingPageIndex]).ReloadCurrentWeek();
        }

        /// <summary>
        /// Position of the training calendar among the pages of an athlete tab.
        /// </summary>
        private const int TrainingPageIndex = 2;
    }
}
