/*
 * Edits one training phase appointment for an athlete. Each setter writes the change into the
 * matching Termin entity, saves it through the training database interface, and pushes the new
 * value on to the TerminViewModel. The view model also listens to that TerminViewModel, so edits
 * made there refresh these bindings; _suppressHandler mutes the echo of its own pushes. Ende is
 * shown as the last included day, while the entity stores the day after it. The Anfang and Ende
 * setters keep at least one day between the two dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models.Training;

namespace ObraNex.MAT.ViewModels
{
    internal class PhasenterminDetailViewModel : BindableBase
    {
        private readonly TerminViewModel _terminViewModel;
        private readonly IDBTrTInterface _trainingDatabase;
        private readonly AthletTrainingMainModel _athletTrainingMainModel;
        private readonly Termin _termin;

        /// <summary>
        /// True only while Anfang or Ende copy dates into _terminViewModel. During that time
        /// OnTerminViewModelChanged ignores the resulting notifications, because the setter has
        /// already raised its own.
        /// </summary>
        private bool _suppressHandler = false;

        public PhasenterminDetailViewModel(TerminViewModel terminViewModel, IDBTrTInterface trainingDatabase, bool isGruppentermin, ITrainingViewModel trainingViewModel, AthletTrainingMainModel athletTrainingMainModel)
        {
            // Only a group phase opened while the training view model is in group planner mode is
            // read-only.
            IsReadOnly = trainingViewModel.IsGruppenplaner && isGruppentermin;

            this._terminViewModel = terminViewModel;
            this._trainingDatabase = trainingDatabase;
            this._athletTrainingMainModel = athletTrainingMainModel;
            // First throws if the athlete's appointment list holds no entry with this ID, so the
            // view model can only be built for an existing appointment.
            this._termin = athletTrainingMainModel.AthletTrTermin.TerminList.First(x => x.ID == terminViewModel.ID);
            this.Phasentypen = new IdAndName[]
            {
                new IdAndName(CycDBConstants.TransferphaseKategorie, Strings.General_Phase_Transfer),
                new IdAndName(CycDBConstants.EntwicklungsphaseKategorie, Strings.General_Phase_Entwicklung),
                new IdAndName(CycDBConstants.FreiePhaseKategorie, Strings.General_Phase_Trainingsfrei),
                new IdAndName(CycDBConstants.WettkampfphaseKategorie, Strings.General_Phase_Wettkampf)
            };
            GruppenphaseBearbeitenCommand = new DelegateCommand(() => trainingViewModel.GruppenphaseBearbeiten(terminViewModel));
            // The weak-event manager lets this view model be collected while the TerminViewModel
            // lives on. An empty property name subscribes to every property change.
            PropertyChangedEventManager.AddHandler(this._terminViewModel, this.OnTerminViewModelChanged, string.Empty);
        }

        /// <summary>
        /// A new brush is built on every read from the current phase type, which is why Phasentyp's
        /// setter raises Farbe.
        /// </summary>
        public Brush Farbe { get { return new SolidColorBrush(CycDBConstants.GetPhaseColor(Phasentyp.ID)); } }

        public string Name
        {
            get
            {
                return this._termin.Name;
            }
            set
            {
                if (this._termin.Name == value)
                    return;

                this._termin.Name = value;
                this._trainingDatabase.updateTermin(this._termin);
                this._terminViewModel.Name = this._termin.Name;
                this.RaisePropertyChanged(nameof(Name));
            }
        }

        public DateTime Anfang
        {
            get
            {
                return this._termin.Anfang;
            }
            set
            {
                if (this._termin.Anfang == value)
                    return;

                // A start on or after the stored end moves the end to one day after the new start,
                // keeping one included day, and Ende is raised too. For example, a start set to
                // the stored end day leaves Ende showing that same day.
                if (value >= this._termin.Ende)
                {
                    this._termin.Anfang = value;
                    this._termin.Ende = value + TimeSpan.FromDays(1);
                    this.RaisePropertyChanged(nameof(Ende));
                }
                else
                {
                    this._termin.Anfang = value;
                }

                this._trainingDatabase.updateTermin(this._termin);
                this.RaisePropertyChanged(nameof(Anfang));
                this.RaisePropertyChanged(nameof(Dauer));

                // Both dates are pushed because either may have changed. The flag stops
                // OnTerminViewModelChanged from raising the same notifications again.
                this._suppressHandler = true;
                this._terminViewModel.Anfang = this._termin.Anfang;
                this._terminViewModel.Ende = this._termin.Ende;
                this._suppressHandler = false;
            }
        }

        public DateTime Ende
        {
            get
            {
                // The entity stores the exclusive end, the day after the phase's last day, so one
                // day is subtracted here for display and added back in the setter.
                return this._termin.Ende - TimeSpan.FromDays(1);
            }
            set
            {
                value += TimeSpan.FromDays(1);

                if (this._termin.Ende == value)
                    return;

                // An end on or before the start, after the one-day shift, pulls the start to the
                // chosen last day, again leaving a one-day phase.
                if (value <= this._termin.Anfang)
                {
                    this._termin.Anfang = value - TimeSpan.FromDays(1);
                    this._termin.Ende = value;
                    this.RaisePropertyChanged(nameof(Anfang));
                }
                else
                {
                    this._termin.Ende = value;
                }

                this._trainingDatabase.updateTermin(this._termin);
                this.RaisePropertyChanged(nameof(Ende));
                this.RaisePropertyChanged(nameof(Dauer));

                this._suppressHandler = true;
                this._terminViewModel.Anfang = this._termin.Anfang;
                this._terminViewModel.Ende = this._termin.Ende;
                this._suppressHandler = false;
            }
        }

        public string Dauer
        {
            get
            {
                // Counts whole weeks and leftover days of the stored span. For example, 17 days
                // gives 2 weeks and 3 days and uses the plural week text with ", " plus the day
                // text, while 7 days gives the singular week text with no day suffix.
                var timeSpan = this._termin.Ende - this._termin.Anfang;
                var wochen = (int)(timeSpan.TotalDays / 7);
                var tage = (int)timeSpan.TotalDays - wochen * 7;
                if (wochen <= 0)
                {
                    // Below one week only the day text is returned, and it is empty for a zero-day
                    // span.
                    return GetTageString(tage);
                }
                if (wochen == 1)
                {
                    return String.Format(Strings.StartSeiteTerminViewModel_Dauer_Woche, wochen,
                        tage > 0 ? $", {GetTageString(tage)}" : string.Empty);
                }
                return String.Format(Strings.StartSeiteTerminViewModel_Dauer_Wochen, wochen,
                    tage > 0 ? $", {GetTageString(tage)}" : string.Empty);
            }
        }

        /// <summary>
        /// Picks the plural or singular day text. Zero or negative counts give an empty string, so
        /// callers drop the suffix.
        /// </summary>
        private static string GetTageString(int tage)
        {
            if (tage > 1)
            {
                return string.Format(Strings.StartSeiteTerminViewModel_Dauer_Tage, tage);
            }
            if (tage == 1)
            {
                return string.Format(Strings.StartSeiteTerminViewModel_Dauer_Tag, tage);
            }
            return string.Empty;
        }

        public IReadOnlyCollection<IdAndName> Phasentypen { get; }

        public IdAndName Phasentyp
        {
            get
            {
                // A DatenID outside the four listed categories falls back to the first entry, the
                // transfer phase.
                return this.Phasentypen.FirstOrDefault(x => x.ID == this._termin.DatenID) ?? this.Phasentypen.First();
            }
            set
            {
                if (value == null)
                    return;

                this._termin.DatenID = value.ID;
                this._trainingDatabase.updateTermin(this._termin);
                // Weeks to recalculate are the whole weeks of the span plus one. For example, 14
                // days gives 3 and 13 days gives 2.
                var cycLen = (int)((this._termin.Ende - this._termin.Anfang).TotalDays / 7) + 1;
                // recalcFutureSollVorgaben runs from the phase start for cycLen weeks, only after
                // the new category has been saved.
                var recalcRes = this._athletTrainingMainModel.recalcFutureSollVorgaben(this._termin.Anfang, cycLen, false);

                Trace.WriteLine($"changing phasen-termin {this._termin.ID} to category {this._termin.DatenID}");

                // The category ID goes into both DatenID and Kategorie of the TerminViewModel, so
                // both match the entity.
                this._terminViewModel.DatenID = value.ID;
                this._terminViewModel.Kategorie = value.ID;
                this.RaisePropertyChanged(nameof(Phasentyp));
                this.RaisePropertyChanged(nameof(Farbe));
            }
        }

        public bool IsReadOnly { get; }

        public bool CanChangePhasentyp => this.IsReadOnly == false;

        public DelegateCommand GruppenphaseBearbeitenCommand { get; }

        /// <summary>
        /// Refreshes the date bindings when the TerminViewModel changes them itself. A Dauer change
        /// there refreshes start, end and duration alike.
        /// </summary>
        private void OnTerminViewModelChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (this._suppressHandler)
                return;

            switch (propertyChangedEventArgs.PropertyName)
            {
                case nameof(TerminViewModel.Anfang):
                    this.RaisePropertyChanged(nameof(Anfang));
                    this.RaisePropertyChanged(nameof(Dauer));
                    break;

                case nameof(TerminViewModel.Ende):
                    this.RaisePropertyChanged(nameof(Ende));
                    this.RaisePropertyChanged(nameof(Dauer));
                    break;

                case nameof(Dauer):
                    this.RaisePropertyChanged(nameof(Anfang));
                    this.RaisePropertyChanged(nameof(Ende));
                    this.RaisePropertyChanged(nameof(Dauer));
                    break;
            }
        }
    }
}
