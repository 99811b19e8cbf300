/*
 * Runs the athlete actions of the selection table. It fetches training data over HTTP for a
 * selected person, subgroup or group, opens the registration dialog to create or edit an athlete,
 * and imports workouts from a database chosen in a dialog. EditAthlet holds a per-athlete lock
 * from the data provider while the modal dialog is open and releases it in a finally block. After
 * a confirmed edit it saves the athlete, copies the old subgroup's appointments when the subgroup
 * changes, stores unit and goal preferences and can merge other accounts into the athlete. The
 * edit path with a loaded model and a non-blank import both end by rebuilding the group tree.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using Serilog;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.MAT.Services;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Async void, so it is started fire-and-forget and an exception escapes to the caller's
        /// synchronization context instead of a Task. The busy indicator and the HttpClient last
        /// for the whole dispatch, and every awaited load reuses the same client.
        /// </summary>
        private async void SendMessagesAsync()
        {
            // With no parent the using receives null, which C# allows and simply does not dispose.
            // With a parent, the busy state ends when the returned object is disposed after the
            // last load.
            using (_parent?.SetBusy("Nachrichten werden gesendet..."))
            using (var httpClient = new HttpClient())
            {
                // The TrainingsplanServerUrl app setting must hold an absolute URI, because the
                // Uri constructor rejects null and relative strings.
                httpClient.BaseAddress = new Uri(System.Configuration.ConfigurationManager.AppSettings["TrainingsplanServerUrl"]);
                // Pattern match on the selected tree node; a null or unrecognised selection falls
                // to default and nothing is loaded.
                switch (_selectedItem)
                {
                    case StartSeitePersonViewModel person:
                        // A single person is loaded against the subgroup ID stored on that person.
                        await LoadTrainingDataAsync(person.ID, person.SubGroupID, httpClient);
                        break;
                    case StartSeiteSubgruppeViewModel subgruppe:
                        await DownloadMessages(subgruppe, httpClient);
                        break;
                    case StartSeiteGruppeViewModel gruppe:
                        // Subgroups are processed one after another, and within each one person at
                        // a time, so a group of 3 subgroups with 10 people each issues 30
                        // sequential loads.
                        foreach (var item in gruppe.SubGroups)
                        {
                            await DownloadMessages(item, httpClient);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Loads each person of the subgroup in turn, passing the subgroup's own ID rather than an
        /// ID taken from the person.
        /// </summary>
        private async Task DownloadMessages(StartSeiteSubgruppeViewModel subgruppe, HttpClient httpClient)
        {
            foreach (var person in subgruppe.Personen)
            {
                await LoadTrainingDataAsync(person.ID, subgruppe.ID, httpClient);
            }
        }

        /// <summary>
        /// Opens the modal registration dialog for an existing athlete, or for a new one when the
        /// ID is not found in the model, and applies the result only if the dialog reports changes.
        /// </summary>
        private async Task EditAthlet(Guid AthletID)
        {
            AthletPersonDataModel athlet;
            bool createAthlet = false;
            Guid oldSubGroupID = Guid.Empty;
            // Without a loaded model nothing happens, not even the group tree rebuild at the end.
            if (_model != null)
            {
                athlet = _model.findModelByAthletID(AthletID);
                if (athlet == null)
                {
                    // An ID the model does not know switches to creation with an empty ID, and no
                    // lock is requested for it.
                    createAthlet = true;
                    athlet = new AthletPersonDataModel();
                    athlet.AthleId = Guid.Empty;
                }
                else
                {
                    // TryLockAthlete yields the machine name holding the lock. Editing continues
                    // only when that equals this machine's name, so a lock held elsewhere or a
                    // null result aborts.
                    var blocker = _mFactory.GlobalModel.MATDataProvider.TryLockAthlete(AthletID);
                    if (blocker != System.Environment.MachineName)
                    {
                        // A null holder selects the message variant without a name, otherwise the
                        // holder's machine name is formatted in. GenderID 1 selects one of the two
                        // second sentences.
                        MessageBox.Show($"{(blocker == null ? String.Format(Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt, athlet.FirstName, athlet.LastName): String.Format(Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt, athlet.FirstName, athlet.LastName, blocker))}{Environment.NewLine}{(athlet.GenderID == 1 ? Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Edit_Message_Satz2_Weiblich: Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Edit_Message_Satz2_Männlich)}", Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Returning here skips the finally below, so this call does not release a
                        // lock held by another machine.
                        return;
                    }
                    // Kept so that a subgroup change can be detected after the dialog closes.
                    oldSubGroupID = athlet.SubGroupId;
                }
                try
                {
                    var model = new AthletRegistrationModel();
                    model.MFactory = _mFactory;
                    model.AthletData = athlet;
                    var source = _mFactory.GlobalModel.UserManagement.CurrentUser;
                    if(source != null)
                    {
                        // Role 0 only gets subgroups whose group is linked to the user or which
                        // are linked directly. Any other role, or no current user, gets every
                        // subgroup.
                        if (source.Role == 0) //Trainer
                        {
                            var allLinkedGroups = _mFactory.GlobalModel.MATDataProvider.GetAllLinkedGroups(_mFactory.GlobalModel.UserManagement.CurrentUser.ID);
                            var allLinkedSubGroups = _mFactory.GlobalModel.MATDataProvider.GetAllLinkedSubGroups(_mFactory.GlobalModel.UserManagement.CurrentUser.ID);
                            model.Subgroups = _model.Subgroups.Where(x => allLinkedGroups.Contains(x.GroupID) || allLinkedSubGroups.Contains(x.SubGroupId)).ToList();
                        }
                        else
                            model.Subgroups = _model.Subgroups;
                    }
                    else
                    {
                        model.Subgroups = _model.Subgroups;
                    }
                    model.Groups = _model.Groups;
                    // Finds the login account whose person ID is this athlete's ID; its name goes
                    // to the dialog if one exists.
                    var currentUserForAthlet = _mFactory.GlobalModel.UserManagement.Users.FirstOrDefault(x => x.PersonID == athlet.AthleId);
                    // A new athlete gets an empty athlete list and no training data model. An
                    // existing one gets the full list and the training data of its current
                    // subgroup.
                    var vm = new AthletRegistrationViewModel(currentUserForAthlet?.Name, createAthlet? new AthletPersonData[0] : AthletsList, athlet.AthleId, _mFactory.GlobalModel.MATDataProvider, athlet.AthleId != Guid.Empty ? _mFactory.GetAthletTrainingDataModel(athlet.AthleId, athlet.SubGroupId) : null, _mFactory.TrTCommonData);
                    var view = new AthletRegistrationView();
                    vm.MFactory = _mFactory;
                    vm.RegistrationModel = model;
                    vm.View = view;
                    // update runs after the model and view are attached, before the dialog is
                    // shown.
                    vm.update();

                    if (createAthlet)
                        view.Title = Strings.AthletRegistrationViewModel_Title_New;
                    else
                        view.Title = Strings.AthletRegistrationViewModel_Title_Edit;
                    view.DataContext = vm;
                    // Blocks until the dialog closes; everything below relies on what the dialog
                    // wrote into model and vm.
                    view.ShowDialog();
                    if (model.DataModified)
                    {
                        // Reset so the same registration model does not report the change a second
                        // time.
                        model.DataModified = false;
                        if (createAthlet)
                        {
                            _model.createAthlet(model.AthletData, true);
                            //Standard-Werteinheiten und Ziel setzen
                            var standardTrainingsdaten = _mFactory.GetAthletTrainingDataModel(athlet.AthleId, athlet.SubGroupId);
                            // The unit and goal preferences chosen in the dialog go into the
                            // athlete's training data. A goal ID missing from the dictionary
                            // leaves the stored goal unchanged.
                            standardTrainingsdaten.PreferenceSettings.BasisWertEinheiten = vm.Werteinheiten;
                            if (_mFactory.TrTCommonData.ZielDefinitionDict.TryGetValue(vm.Ziel.ID, out ZielDefinition zd))
                                standardTrainingsdaten.PreferenceSettings.Ziel = zd;                            
                            standardTrainingsdaten.saveToDB();
                        }
                        else
                        {
                            if (oldSubGroupID != model.AthletData.SubGroupId)
                            {
                                // The previous join date is saved as the start of the copy window
                                // before the join date is overwritten with today. A missing value
                                // falls back to a fixed default.
                                var gruppenbeitritt = model.AthletData.Gruppenbeitritt ?? new DateTime(2020, 8, 1);
                                model.AthletData.Gruppenbeitritt = DateTime.Now.Date;
                                _model.updateAthlet(model.AthletData, true);

                                // An athlete who had no subgroup before has nothing to copy.
                                if (oldSubGroupID != Guid.Empty)
                                {
                                    //Bei Änderung der Gruppe: Alle Trainings von der alten Gruppe kopieren
                                    var TrainingMainModel = _mFactory.GetAthletTrainingMainModel(model.AthletData.AthleId, model.AthletData.SubGroupId);
                                    // Fetches the old subgroup's appointments from the former join
                                    // date up to 14 days after today.
                                    var allTermine = _mFactory.GlobalModel.TrTDataProvider.getPersonTermine(oldSubGroupID, gruppenbeitritt, DateTime.Now.Date + TimeSpan.FromDays(14), -1);
                                    foreach (var termin in allTermine)
                                    {
                                        if (termin.TerminType == TerminModel.IS_TRAINING)
                                        {
                                            var TEM = _mFactory.TrTEMCache.getTrainingEinheitModelById(termin.DatenID);
                                            if (TEM == null)
                                                continue;
                                            // Competition units are reused as they are; any other
                                            // unit is cloned with Berechnet cleared.
                                            var newTEM = TEM.Wettkampf ? TEM : new TrainingEinheitModel(TEM)
                                            {
                                                Berechnet = false
                                            };
                                            // The length is passed as end minus start, so a
                                            // training from 09:00 to 10:30 is added as 90 minutes
                                            // at the same start.
                                            var newTermin = TrainingMainModel.addTEMToTermin(newTEM, termin.Anfang, termin.Ende - termin.Anfang, true, 
                                                false, Guid.Empty);
                                        }
                                        else if (termin.TerminType == TerminModel.IS_KALENDERTERMIN || termin.TerminType == TerminModel.IS_PLANNED_TEST)
                                        {
                                            //Kalendertermine (Arzt, Physio) und geplante Tests
                                            var newTermin = new Termin(termin) { PersonenID = model.AthletData.AthleId, TerminProperty = (int)TerminModel.TerminProperty.group };
                                            TrainingMainModel.AthletTrTermin.addTermin(newTermin, false);
                                        }
                                        else if (termin.TerminType == TerminModel.IS_PHASE)
                                        {
                                            //Phasen
                                            var newTermin = new Termin(termin) { PersonenID = model.AthletData.AthleId, TerminProperty = (int)TerminModel.TerminProperty.group };
                                            // Phases that run past today are cut to end at the
                                            // start of tomorrow. A phase ending in three weeks
                                            // therefore ends tomorrow.
                                            if (newTermin.Ende.Date > DateTime.Now.Date)
                                                newTermin.Ende = DateTime.Now.Date + TimeSpan.FromDays(1);
                                            TrainingMainModel.AthletTrTermin.addTermin(newTermin, false);
                                        }
                                        else
                                        {
                                            // An unrecognised appointment type is skipped with a
                                            // log entry, and the copy goes on with the rest.
                                            Log.Information("Unbekannter Termintyp: {TerminID}: {Typ}", termin.ID, termin.TerminType);
                                        }
                                    }
                                    // Called once after the loop, so all copied appointments are
                                    // announced together.
                                    TrainingMainModel.CreateUpdateNotification();
                                }
                            }
                            else
                                model.AthletData.Gruppenbeitritt = model.AthletData.Gruppenbeitritt ?? DateTime.Now.Date;
                            _model.updateAthlet(model.AthletData, true);

                            //Werteinheiten updaten
                            var standardTrainingsdaten = _mFactory.GetAthletTrainingDataModel(athlet.AthleId, athlet.SubGroupId);
                            standardTrainingsdaten.PreferenceSettings.BasisWertEinheiten = vm.Werteinheiten;
                            if (_mFactory.TrTCommonData.ZielDefinitionDict.TryGetValue(vm.Ziel.ID, out ZielDefinition zd))
                                standardTrainingsdaten.PreferenceSettings.Ziel = zd;
                            standardTrainingsdaten.saveToDB();
                        }
                        // Merging applies only to existing athletes and only when at least one
                        // other account was ticked in the dialog.
                        if (!createAthlet && vm.OtherUsers.Any(x => x.IsSelected))
                        {
                            //Accounts mergen
                            using (_parent?.SetBusy(Strings.AthletRegistrationViewModel_WaitIndicator_Merge))
                            {
                                foreach (var item in vm.OtherUsers.Where(x => x.IsSelected))
                                {
                                    // Open tabs of the accounts being merged away are closed
                                    // first, on the UI thread, before the background merge.
                                    _parent?.removeAthletTab(item.ID);
                                }
                                // The merge runs on a worker thread. The lock for this athlete's
                                // ID is taken again and released on both success and failure, and
                                // the exception is rethrown to this await.
                                await Task.Run(() =>
                                {
                                    //Während des Mergens den Athleten nicht editierbar machen, nach dem Mergen wieder freigeben
                                    _mFactory.GlobalModel.MATDataProvider.TryLockAthlete(athlet.AthleId);
                                    try
                                    {
                                        vm.IsLocked = true;
                                        foreach (var mergedID in vm.OtherUsers.Where(x => x.IsSelected).Select(x => x.ID).ToArray())
                                            _model.MergeUsers(athlet.AthleId, mergedID);
                                        vm.IsLocked = false;
                                        _mFactory.GlobalModel.MATDataProvider.UnlockAthlete(athlet.AthleId);
                                    }
                                    catch
                                    {
                                        _mFactory.GlobalModel.MATDataProvider.UnlockAthlete(athlet.AthleId);
                                        throw;
                                    }
                                });
                            }
                            // Reloads the athlete list from the database after the merge.
                            _model.ReadAthletListFromDB();
                        }
                    }
                }
                finally
                {
                    // Runs after the dialog whether saving finished or threw, releasing the lock
                    // for this ID.
                    _mFactory.GlobalModel.MATDataProvider.UnlockAthlete(AthletID);
                }
                // Rebuilt after every dialog, even when nothing was modified.
                GruppenbaumAufbauen();
            }
        }

        /// <summary>
        /// Async void entry point; a blank or whitespace connection string from the dialog ends it
        /// before anything changes.
        /// </summary>
        public async void ImportWorkoutsAuto()
        {
            var connectionStringViewModel = new EnterConnectionStringViewModel();
            var connectionStringDialog = new EnterConnectionStringDialog
            {
                DataContext = connectionStringViewModel
            };
            connectionStringDialog.ShowDialog();
            if (!String.IsNullOrWhiteSpace(connectionStringViewModel.ConnectionString))
            {
                // ParentViewModel must be a MainViewModel here, otherwise the cast throws.
                var mvm = (MainViewModel)ParentViewModel;
                // The busy state is shown through Visibility; it is set before the background work
                // and collapsed after the tree rebuild.
                mvm.IsBusy = Visibility.Visible;
                List<Guid> importierteAthletenIDs = new List<Guid>();
                // The import runs on the thread pool, and the ID list is handed to the import
                // action.
                await Task.Run(() => 
                { 
                    ImportMLD5DatabaseAsyncAction(connectionStringViewModel, mvm, importierteAthletenIDs);
                });
                // Continues on the caller's context after the await, so the group tree is rebuilt
                // only after the import has finished.
                GruppenbaumAufbauen();
                mvm.IsBusy = Visibility.Collapsed;
            }
        }

    }
}
