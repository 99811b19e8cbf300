/*
 * Builds one fixed set of sample data for display in a designer and exposes it as a single
 * read-only view model. The static constructor fills a TrainingEinheitModel with a named training
 * unit and six exercises. It wraps that model in a read-only EinzelneÜbungViewModel and then in a
 * TrainingseinheitTerminDetailViewModel, which the static ViewModel property returns. No other
 * code path writes the property.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// The attribute marks the class as not to be localized, so its literal sample strings stay as
    /// written.
    /// </summary>
    [System.ComponentModel.Localizable(false)]
    static class TrainingseinheitTerminDetailViewModelDesignTimeFactory
    {
        /// <summary>
        /// Runs once per application domain, on first access to ViewModel, so every reader sees the
        /// same instance built here.
        /// </summary>
        static TrainingseinheitTerminDetailViewModelDesignTimeFactory()
        {
            TrainingEinheitModel designModel = new TrainingEinheitModel();
            // The exercise list is assigned after this call, so that list is the one in place on
            // the model afterwards.
            designModel.setTrainingsEinheit(new Trainingseinheit { Name = "TESTTrainingsname", Kommentar = "TESTKommentar" });
            // The six entries differ in Farbe, Darstellung, the ZusatzEingabe fields and the
            // Belastungsbereich ranges, so several display variants appear together. BereichID
            // runs 1 to 6 with no repeats, and only the sixth entry sets SequenzNummer. Entries 1,
            // 4, 5 and 6 set ZusatzEingabeNumMin and Max both to 3. Entries 2 and 3 set only
            // BereichID.
            designModel.UebungsListe = new List<UEbungModel> {
                new UEbungModel
                {
                    // Each Beschreibung1 text states what the entry is meant to show, so the
                    // designer view can be checked against it.
                    UEbung = new UEbung
                        { WertEinheit1 = 3,  Beschreibung1 = "Wertevorgabe in Prozent soll angezeigt sein", Kommentar = "TESTÃ¼bungsKommentar"},
                    VorlageModel = new UEbungsVorlageModel {Vorlage = new UEbungsVorlage {Name = "Ãœbungsname1"}},
                    Kategorie = new Kategorien {Farbe = "#FFFF00", Darstellung = "1,1,0,1,0,0"} ,
                    Belastungsbereich = new Belastungsbereich {BereichID=1, ZusatzEingabeNumMin = 3, ZusatzEingabeNumMax=3}
                },
                new UEbungModel
                {
                    UEbung = new UEbung
                        { WertEinheit1 = 9, ZusatzEingabeNum =2, ZusatzEingabeText = "TestZusatzEingabeText", Beschreibung1 = "Wertevorgabe empty, content=3 komponenten mit Eingabewerten"},
                    VorlageModel = new UEbungsVorlageModel {Vorlage = new UEbungsVorlage {Name = "Ãœbungsname2"}},
                    Kategorie = new Kategorien {Farbe = "#BFFF00", Darstellung = "1,1,1,1,1,0", WertEinheit1Name = "KettenlÃ¤nge", ZusatzEingabeNumName="Wh", ZusatzEingabeTextName="Geschwindigkeit"} ,
                    Belastungsbereich = new Belastungsbereich {BereichID=2}
                },
                new UEbungModel
                {
                    UEbung = new UEbung
                        { WertEinheit1 = 2, ZusatzEingabeNum =2, ZusatzEingabeText = "Implosiv", Beschreibung1 = "Wertevorgabe fehlt, content=3 komponenten ohne Eingabe"},
                    VorlageModel = new UEbungsVorlageModel {Vorlage = new UEbungsVorlage {Name = "Ãœ3"}},
                    Kategorie = new Kategorien {Farbe = "#FFFF00", Darstellung = "1,1,1,1,1,0", WertEinheit1Name = "Satz", ZusatzEingabeNumName="Wh", ZusatzEingabeTextName="Geschwindigkeit"} ,
                    Belastungsbereich = new Belastungsbereich {BereichID=3}
                },
                new UEbungModel
                {
                    UEbung = new UEbung
                        { WertEinheit1 = 3, Beschreibung1 = "Wertevorgabe in Worten soll angezeigt sein"},
                    VorlageModel = new UEbungsVorlageModel {Vorlage = new UEbungsVorlage {Name = "Ãœbungsname4"}},
                    Kategorie = new Kategorien {Farbe ="#FFFF00", Darstellung = "1,1,0,1,0,0"} ,
                    Belastungsbereich = new Belastungsbereich {BereichID=4, ZusatzEingabeNumMin = 3, ZusatzEingabeNumMax=3}
                },
            new UEbungModel
            {
                UEbung = new UEbung
                        { WertEinheit1 = 3, Beschreibung1 = "Wertevorgabe in Worten soll angezeigt sein"},
                    VorlageModel = new UEbungsVorlageModel {Vorlage = new UEbungsVorlage {Name = "Ãœbungsname5"}},
                    Kategorie = new Kategorien {Farbe = "#FF0000", Darstellung = "1,1,0,1,0,0"} ,
                    Belastungsbereich = new Belastungsbereich {BereichID=5, ZusatzEingabeNumMin = 3, ZusatzEingabeNumMax=3}

                },
            new UEbungModel
            {
                UEbung = new UEbung
                        { WertEinheit1 = 1,SequenzNummer =1, Beschreibung1 = "Wertevorgabe in Worten soll angezeigt sein"},
                    VorlageModel = new UEbungsVorlageModel {Vorlage = new UEbungsVorlage {Name = "Ãœbungsname6"}},
                    Kategorie = new Kategorien {Farbe = "#FFFF00", Darstellung = "0,1,0,1,1,0"} ,
                    Belastungsbereich = new Belastungsbereich {BereichID=6, ZusatzEingabeNumMin = 3, ZusatzEingabeNumMax=3}

                }

            };
            // The same designModel instance is passed to both view models, so they read one shared
            // set of data.
            EinzelneÜbungViewModel ÜbungenViewModel = new EinzelneÜbungViewModel(designModel, isReadOnly: true);

            // Anfang is today's date at midnight plus 8 hours, i.e. 08:00 of the day the
            // constructor runs, and it is not refreshed later. The object initializer sets
            // ÜbungenViewModel only after the constructor has returned.
            TrainingseinheitTerminDetailViewModel ÜbungViewModel = new TrainingseinheitTerminDetailViewModel(designModel, null, null, null, null, null, true, null, termin: new Termin { Anfang = DateTime.Now.Date + TimeSpan.FromHours(8) }) { ÜbungenViewModel = ÜbungenViewModel };

            // A getter-only static property can be assigned only here, in the static constructor.
            ViewModel = ÜbungViewModel;
        }

        public static TrainingseinheitTerminDetailViewModel ViewModel { get; }
    }
}
