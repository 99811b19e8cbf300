/*
 * Edits one goal definition: a name, a description, five integer shares and an optional extra
 * category. The extra category is picked from every category except four fixed base IDs. The first
 * constructor makes an empty goal with a default name. The second runs the first and copies a
 * stored ZielDefinition in; system definitions get IsWriteable false. GetZielDefinition turns the
 * current values back into a normalised ZielDefinition and gives unsaved goals a fresh ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    class ZielViewModel : BindableBase
    {
        private string _name;
        private string _beschreibung;
        private int _kraft;
        private int _kraftAusdauer;
        private int _ausdauer;
        private int _agt;
        private IdAndName _extraKategorie;
        private int _extra;

        public ZielViewModel(TrainingCommonDataModel trainingCommonDataModel)
        {
            // Categories whose key is in this array never appear in ExtraKategorien.
            var basisKategorieIDs = new[]
            {
                Guid.Parse(DBConstants.STANDARD_AUSDAUERSPORT_ID),
                Guid.Parse("57342859-a13d-4dc4-863e-82f03b377bd4"), //Kraftkategorien
                Guid.Parse("bae87cbe-cc8f-4e11-a91d-f4aa6983cbf2"), //Kraftausdauer
                Guid.Parse("f168b15f-3f62-43bc-9261-0c91154569e9"), //Ausdauer
            };
            _name = Strings.ZielViewModel_NeuesZielName_Default;
            IsWriteable = true;
            // The Guid.Empty entry means no extra category. It is first, so it is the default
            // choice and the only entry in the designer.
            ExtraKategorien = new[]
            {
                new IdAndName(Guid.Empty, Strings.ZielViewModel_NoExtraCategory_Name)
            };

            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                return;

            // Appends the remaining categories after the empty entry. For example, six categories
            // including all four base IDs give a list of three entries: the empty one plus two.
            ExtraKategorien = ExtraKategorien.Concat(trainingCommonDataModel.KategorieNameDict.Where(x => !basisKategorieIDs.Contains(x.Key)).Select(x => new IdAndName(x.Key, x.Value))).ToArray();
            // This is only reached outside the designer. In the designer it stays null, which
            // GetZielDefinition turns into Guid.Empty.
            _extraKategorie = ExtraKategorien.First();
        }

        /// <summary>
        /// Chaining to the first constructor fills ExtraKategorien before the stored
        /// ExtraKategorieID is looked up in it.
        /// </summary>
        public ZielViewModel(TrainingCommonDataModel trainingCommonDataModel, ZielDefinition zielDefinition) : this(trainingCommonDataModel)
        {
            ID = zielDefinition.ID;
            // Fields are written directly, bypassing SetValue, because nothing is bound yet during
            // construction.
            _name = zielDefinition.Name;
            _beschreibung = zielDefinition.Beschreibung;
            _kraft = zielDefinition.KraftAnteil;
            _kraftAusdauer = zielDefinition.KraftAusdauerAnteil;
            _ausdauer = zielDefinition.AusdauerAnteil;
            _agt = zielDefinition.AGTAnteil;
            _extra = zielDefinition.ExtraKategorieAnteil;
            // An ID not in the list, such as one of the base IDs, falls back to the empty entry.
            _extraKategorie = ExtraKategorien.FirstOrDefault(x => x.ID == zielDefinition.ExtraKategorieID) ?? ExtraKategorien.First();

            IsWriteable = !zielDefinition.System;
        }


        /// <summary>
        /// The ID stays Guid.Empty for goals from the first constructor. ZieleDialogViewModel uses
        /// that to tell new goals from stored ones.
        /// </summary>
        public Guid ID { get; }
        public ZielDefinition GetZielDefinition()
        {
            // An unsaved goal gets a new Guid on every call, so two calls give two different IDs.
            ZielDefinition zielDefinition = new ZielDefinition()
            {
                ID = ID != Guid.Empty ? ID : Guid.NewGuid(),
                Name = _name,
                Beschreibung = _beschreibung,
                KraftAnteil = _kraft,
                KraftAusdauerAnteil = _kraftAusdauer,
                AusdauerAnteil = _ausdauer,
                AGTAnteil = _agt,
                ExtraKategorieAnteil = _extra,
                ExtraKategorieID = _extraKategorie?.ID ?? Guid.Empty,
            };
            zielDefinition.Normalisieren();

            return zielDefinition;
        }

        public IEnumerable<IdAndName> ExtraKategorien { get; }

        public bool IsWriteable { get; }

        public string Name { get => _name; set => SetValue(ref _name, value); }
        public string Beschreibung { get => _beschreibung; set => SetValue(ref _beschreibung, value); }
        public int Kraft { get => _kraft; set => SetValue(ref _kraft, value); }
        public int KraftAusdauer { get => _kraftAusdauer; set => SetValue(ref _kraftAusdauer, value); }
        public int Ausdauer { get => _ausdauer; set => SetValue(ref _ausdauer, value); }
        public int AGT { get => _agt; set => SetValue(ref _agt, value); }
        public IdAndName ExtraKategorie { get => _extraKategorie; set => SetValue(ref _extraKategorie, value); }
        public int Extra { get => _extra; set => SetValue(ref _extra, value); }
    }
}
