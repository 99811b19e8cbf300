/*
 * Edits one training unit in a dialog. The constructor copies the unit's values into private
 * fields and builds a selectable list of every goal definition, and the bindable properties change
 * only those copies and set DataChanged. OK writes the copies back to the model, saves it, and
 * then writes its goal list to every unit ID that the database returns for it. If the save fails,
 * the old values are restored. Validation of name and description runs through IDataErrorInfo, and
 * the duplicate-name check uses the dictionary passed in.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ObraNex.MAT.Models;
using System.Windows;
using ObraNex.MAT.Views;
using ObraNex.Data.ORM;
using Serilog;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.ViewModels
{
    class EditTrainingseinheitenvorlageDialogViewModel : BindableBase, IDataErrorInfo
    {
        /// <summary>
        /// Used only by the duplicate-name check, which scans its Values by ID and Name and never
        /// looks up its keys.
        /// </summary>
        private readonly IReadOnlyDictionary<Guid, Trainingseinheit> _trainingsEinheitDict;

        public EditTrainingseinheitenvorlageDialogViewModel(TrainingEinheitModel trainingseinheit, TrainingCommonDataModel trainingCommonDataModel, IDBTrTInterface trainingDatabase, TEMCacheModel temCache, Dictionary<Guid, Trainingseinheit> trainingsEinheitDict )
        {
            _trainingsEinheitDict = trainingsEinheitDict;

            // A goal starts selected when its key is in the unit's ZieleList. The third argument
            // is true only when the unit's PoolID is Guid.Empty. The list is sorted by Name, and
            // any PropertyChanged on a goal marks the dialog as changed.
            Ziele = new ObservableCollection<SelectableZielViewModel>(
                trainingCommonDataModel.ZielDefinitionDict
                    .Select(x =>
                    {
                        var ziel = new SelectableZielViewModel(
                            x.Value,
                            trainingseinheit.ZieleList.Contains(x.Key),
                            trainingseinheit.TrainingsEinheit.PoolID == Guid.Empty);
                        ziel.PropertyChanged += (sender, args) =>
                        {
                            DataChanged = true;
                        };
                        return ziel;
                    })
                    .OrderBy(x => x.Name));

            // The values are written to the fields, not through the properties, so building the
            // dialog raises no notifications and DataChanged stays false.
            _id = trainingseinheit.TEID;
            _name = trainingseinheit.Name;
            _beschreibung = trainingseinheit.TrainingsEinheit.Beschreibung;
            _effektivierung = trainingseinheit.Effektivierung;
            _zeit = trainingseinheit.PlanedDateTime;
            _kurs = trainingseinheit.Kurs;
            _anfänger = trainingseinheit.Anfaenger;
            _wettkampf = trainingseinheit.Wettkampf;

            // Cancel only closes the dialog, because edits live in this view model's fields until
            // OK writes them into the model.
            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            // OK is enabled only for a non-blank name and description and a name no other unit
            // uses. The Name and Beschreibung setters refresh this check.
            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                var vorher = (trainingseinheit.TrainingsEinheit.Name, trainingseinheit.TrainingsEinheit.Beschreibung, trainingseinheit.Effektivierung, trainingseinheit.PlanedDateTime,
                    trainingseinheit.TrainingsEinheit.Kurs, trainingseinheit.Anfaenger, trainingseinheit.Wettkampf, trainingseinheit.ZieleList);
                // This starts false and becomes true only when saveToDB returns true. If an
                // exception comes after a successful save, it stays true: nothing is restored, and
                // the dialog stays open because Close is skipped.
                bool werkstatt = false;
                try
                {
                    trainingseinheit.TrainingsEinheit.Name = _name;
                    trainingseinheit.TrainingsEinheit.Beschreibung = _beschreibung;
                    trainingseinheit.Effektivierung = _effektivierung;
                    trainingseinheit.PlanedDateTime = _zeit;
                    trainingseinheit.TrainingsEinheit.Kurs = _kurs;
                    trainingseinheit.Anfaenger = _anfänger;
                    trainingseinheit.Wettkampf = _wettkampf;

                    // The IDs follow the order of Ziele, which is by name with newly added goals
                    // at the end.
                    trainingseinheit.ZieleList = Ziele.Where(y => y.IsSelected).Select(y => y.ID).ToList();

                    // If this save reports failure, the pooled copies are not updated and the
                    // dialog stays open.
                    werkstatt = trainingseinheit.saveToDB(false);
                    if (!werkstatt)
                        return;

                    // Each cached model gets its own copy of the list through ToList, so later
                    // changes to one list don't show up in the other. Only the goal list is saved
                    // for these units.
                    foreach (var teIT in trainingDatabase.getTEPoolIDsForID(trainingseinheit.TEID))
                    {
                        TrainingEinheitModel te = temCache.getTrainingEinheitModelById(teIT);
                        te.ZieleList = trainingseinheit.ZieleList.ToList();
                        te.saveZielListToDB();
                    }

                    x.Close();
                }
                catch (Exception e)
                {
                    // The exception is logged with the unit's TEID and not rethrown, so the dialog
                    // stays open.
                    Log.Error(e, Strings.EditTrainingseinheitenvorlageVM_SaveDataLog, trainingseinheit.TEID);
                }
                finally
                {
                    // A save that failed puts the model's values back, so Cancel leaves them as
                    // they were before OK.
                    if (!werkstatt)
                        (trainingseinheit.TrainingsEinheit.Name, trainingseinheit.TrainingsEinheit.Beschreibung, trainingseinheit.Effektivierung, trainingseinheit.PlanedDateTime,
                            trainingseinheit.TrainingsEinheit.Kurs, trainingseinheit.Anfaenger, trainingseinheit.Wettkampf, trainingseinheit.ZieleList) = vorher;
                }
            }, 
            x => !string.IsNullOrWhiteSpace(_name) &&
                 !string.IsNullOrWhiteSpace(_beschreibung) &&
                 !NameIsDuplicate);

            NeuesZielCommand = new DelegateCommand(() =>
            {
                var viewModel = new NeuesZielDialogViewModel(trainingCommonDataModel);

                // The dialog's return value is ignored. Whether a goal was created depends only on
                // NeuesZiel being non-null.
                var res = new NeuesZielDialog { DataContext = viewModel}.ShowDialog();

                if (viewModel.NeuesZiel != null)
                {
                    // The goal is written to the database first and then stored in the shared
                    // dictionary, where the indexer replaces any entry with the same ID.
                    trainingDatabase.updateZielDefinition(viewModel.NeuesZiel, DBWriteOpSelector.create);
                    trainingCommonDataModel.ZielDefinitionDict[viewModel.NeuesZiel.ID] = viewModel.NeuesZiel;

                    // The new goal starts unselected and is appended after the sorted entries.
                    // Adding it does not set DataChanged; only a later change to it does.
                    var neuesZiel = new SelectableZielViewModel(viewModel.NeuesZiel, false, trainingseinheit.TrainingsEinheit.PoolID == Guid.Empty);

                    neuesZiel.PropertyChanged += (sender, args) =>
                    {
                        DataChanged = true;
                    };

                    Ziele.Add(neuesZiel);
                }
            });
        }
        /// <summary>
        /// This is set by the property setters and by goal changes, and this class never resets it.
        /// </summary>
        public bool DataChanged { get; private set; }

        public ObservableCollection<SelectableZielViewModel> Ziele { get; } 

        /// <summary>
        /// Keeps the edited unit out of the duplicate check, so keeping its own name is allowed.
        /// </summary>
        readonly Guid _id;

        private DateTime _zeit;
        private string _name;
        private string _beschreibung;
        private bool _effektivierung;
        private bool _kurs;
        private bool _anfänger;
        private bool _wettkampf;

        public string Name
        {
            get { return _name; }
            set
            {
                // SetValue returns true only when the value actually changed. Assigning the same
                // text leaves DataChanged and the OK state untouched.
                if (SetValue(ref _name, value, nameof(Name)))
                {
                    DataChanged = true;
                    // This is needed because OK's CanExecute reads _name. Without it, the button
                    // would not update as the user types.
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Beschreibung
        {
            get { return _beschreibung; }
            set
            {
                if (SetValue(ref _beschreibung, value, nameof(Beschreibung)))
                {
                    DataChanged = true;
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// This setter and the ones below only mark the data as changed, since OK's enablement
        /// doesn't depend on them.
        /// </summary>
        public bool Effektivierung
        {
            get { return _effektivierung; }
            set
            {
                if (SetValue(ref _effektivierung, value, nameof(Effektivierung)))
                    DataChanged = true;
            }
        }

        public DateTime Zeit
        {
            get { return _zeit; }
            set
            {
                if (SetValue(ref _zeit, value, nameof(Zeit)))
                    DataChanged = true;
            }
        }

        public bool Kurs
        {
            get { return _kurs; }
            set
            {
                if (SetValue(ref _kurs, value, nameof(Kurs)))
                    DataChanged = true;
            }
        }

        public bool Anfänger
        {
            get { return _anfänger; }
            set
            {
                if (SetValue(ref _anfänger, value, nameof(Anfänger)))
                    DataChanged = true;
            }
        }

        public bool Wettkampf
        {
            get { return _wettkampf; }
            set
            {
                if (SetValue(ref _wettkampf, value, nameof(Wettkampf)))
                    DataChanged = true;
            }
        }

        public DelegateCommand<IClosable> CancelCommand { get; }
        public DelegateCommand<IClosable> OkCommand { get; }
        public DelegateCommand NeuesZielCommand { get; }

        #region IDataErrorInfo

        /// <summary>
        /// This is always empty. Errors are reported per property by the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// For Name, a blank value is reported before a duplicate one. For Beschreibung, only blank
        /// is checked. Null means no error, for these and any other column.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(Name))
                {
                    if (string.IsNullOrWhiteSpace(_name))
                        return Strings.EditTrainingseinheitenvorlageDialogViewModel_Error_KeinName;

                    if (NameIsDuplicate)
                        return Strings.EditTrainingseinheitenvorlageDialogViewModel_Error_DoppelterName;
                }

                if (columnName == nameof(Beschreibung))
                {
                    if (string.IsNullOrWhiteSpace(_beschreibung))
                        return Strings.EditTrainingseinheitenvorlageDialogViewModel_Error_KeineBeschreibung;
                }

                return null;
            }
        }

        /// <summary>
        /// The == operator compares ordinally and is case-sensitive. If another unit with a
        /// different ID is named "Sprint", then "Sprint" counts as a duplicate but "sprint" does
        /// not.
        /// </summary>
        private bool NameIsDuplicate => _trainingsEinheitDict.Values.Any(x => x.ID != _id && x.Name == _name);
        #endregion


    }
}
