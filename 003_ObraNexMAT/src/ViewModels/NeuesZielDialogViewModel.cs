/*
 * Backs a dialog that defines a new goal with a name, a description and shares for strength,
 * strength endurance, endurance, AGT and an optional extra category. The endurance and AGT setters
 * rebalance each other within 100 minus the strength endurance share. Ok stays disabled while the
 * name is blank, and the indexer reports the same condition as a validation error. When Ok
 * succeeds it builds a ZielDefinition with a new ID, normalises it, stores it in NeuesZiel and
 * closes the dialog; Cancel closes without a result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using Serilog;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    class NeuesZielDialogViewModel : BindableBase, IDataErrorInfo
    {
        /// <summary>
        /// Starts at 40, so endurance and AGT share 60 at first. Changing this value does not
        /// rebalance them.
        /// </summary>
        private int _kraftAusdauer = 40;
        #region Ergebnis

        /// <summary>
        /// Stays null when the dialog is cancelled.
        /// </summary>
        public ZielDefinition NeuesZiel { get; private set; }

        #endregion

        public NeuesZielDialogViewModel(TrainingCommonDataModel trainingCommonDataModel)
        {
            // These four categories are left out of the extra-category choices.
            var basisKategorieIDs = new[] { new Guid("c9dea935-5343-4c5a-918c-bde80fa8a70a"), 
                new Guid("b8e2ee2e-a4ad-4e95-b8ca-83b2e1c4e16a"), 
                new Guid("1a72401b-6e92-4c76-8264-465289e89371"), 
                new Guid("aa19146f-8d91-46ad-b3cb-541c0e4b88da"), 
            };

            // The choices start with a Guid.Empty entry meaning no extra category, which is
            // preselected, followed by every other category in the dictionary.
            ExtraKategorien = new[] { new IdAndName(Guid.Empty, Strings.NeuesZielDialogViewModel_NoExtraCategory) }.Concat(
                trainingCommonDataModel.KategorieNameDict
                .Where(x => !basisKategorieIDs.Contains(x.Key))
                .Select(x => new IdAndName(x.Key, x.Value))).ToArray();
            _extraKategorie = ExtraKategorien.First();

            CancelCommand = new DelegateCommand<IClosable>(x => x.Close());
            // Can execute only while the name has non-whitespace text.
            OkCommand = new DelegateCommand<IClosable>(x =>
            {
                // If building or normalising throws, the error is logged and the dialog stays
                // open. If Normalisieren is what throws, NeuesZiel is already assigned.
                try
                {
                    NeuesZiel = new ZielDefinition
                    {
                        ID = Guid.NewGuid(),
                        Name = _name,
                        Beschreibung = _beschreibung,
                        KraftAnteil = _kraft,
                        KraftAusdauerAnteil = _kraftAusdauer,
                        AusdauerAnteil = _ausdauer,
                        AGTAnteil = _agt,
                        ExtraKategorieID = _extraKategorie?.ID ?? Guid.Empty,
                        ExtraKategorieAnteil = _extra
                    };
                    NeuesZiel.Normalisieren();
                    x.Close();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Irder Fehler");
                }
            }, x => !string.IsNullOrWhiteSpace(_name));
        }

        public IEnumerable<IdAndName> ExtraKategorien { get; }

        #region Db-Basisdaten
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                // The Ok button is re-evaluated only when the name actually changes.
                if (SetValue(ref _name, value))
                {
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }


        private string _beschreibung;
        public string Beschreibung
        {
            get { return _beschreibung; }
            set { SetValue(ref _beschreibung, value); }
        }

        private int _kraft;
        public int Kraft
        {
            get { return _kraft; }
            set { SetValue(ref _kraft, value); }
        }

        public int KraftAusdauer
        {
            get { return _kraftAusdauer; }
            set { SetValue(ref _kraftAusdauer, value); }
        }


        private int _ausdauer;
        public int Ausdauer
        {
            get { return _ausdauer; }
            set
            {
                if (SetValue(ref _ausdauer, value))
                {
                    var rest = 100 - _kraftAusdauer;
                    var sum = _ausdauer + _agt;
                    // Endurance and AGT split 100 minus strength endurance in their current ratio:
                    // with 40 strength endurance, endurance 30 and AGT 10 turn AGT into 60 * 10 /
                    // 40 = 15. Integer division rounds down, and only the AGT field is updated so
                    // the entered endurance value is kept.
                    SetValue(ref _agt, sum == 0 ? rest / 2 : rest * _agt / sum, nameof(AGT));
                }
            }
        }

        private int _agt;
        public int AGT
        {
            get { return _agt; }
            set
            {
                // With strength endurance 40 (rest 60) and endurance 30, setting AGT to 20 gives
                // sum 50, so endurance becomes 60 * 30 / 50 = 36. If both are 0, endurance becomes
                // 30.
                if (SetValue(ref _agt, value))
                {
                    var rest = 100 - _kraftAusdauer;
                    var sum = _ausdauer + _agt;
                    // Mirrors the endurance setter and updates only the endurance field, so the
                    // entered AGT value is kept.
                    SetValue(ref _ausdauer, sum == 0 ? rest / 2 : rest * _ausdauer / sum, nameof(Ausdauer));
                }
            }
        }

        private int _extra;
        public int Extra
        {
            get { return _extra; }
            set { SetValue(ref _extra, value); }
        }



        /// <summary>
        /// Ok records Guid.Empty when this is null.
        /// </summary>
        private IdAndName _extraKategorie;
        public IdAndName ExtraKategorie
        {
            get { return _extraKategorie; }
            set { SetValue(ref _extraKategorie, value); }
        }


        #endregion

        #region Commands

        public DelegateCommand<IClosable> CancelCommand { get; }

        public DelegateCommand<IClosable> OkCommand { get; }

        #endregion

        #region IDataErrorInfo
        /// <summary>
        /// There is no object-level error; validation happens per field in the indexer.
        /// </summary>
        public string Error => string.Empty;

        /// <summary>
        /// Only Name is checked; every other column returns null, meaning valid.
        /// </summary>
        public string this[string columnName] => columnName == nameof(Name) && string.IsNullOrWhiteSpace(_name) ? Strings.NeuesZielDialogViewModel_Error_KeinName : null;

        #endregion
    }
}
