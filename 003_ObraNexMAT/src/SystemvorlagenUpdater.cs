/*
 * Brings the system templates of the training database up to date from a template database file
 * shipped in the Database folder next to the entry assembly. Run opens that file, copies category
 * colours, and then asks CheckLetzteÄnderung and CheckContentVersion whether a full pass is
 * needed; either one returning true is enough. A full pass picks newer system workouts and
 * unreferenced exercise templates, imports target definitions, categories and load ranges, then
 * imports the picked templates and workouts one by one while reporting progress, and finally
 * stores the template content version locally. Each database access is marshalled through
 * Application.Current.Dispatcher.Invoke, so a running WPF Application is required and the caller
 * blocks until each step has finished on the dispatcher thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Windows;
using ObraNex.Data.ORM;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT
{
  /// <summary>
  /// Automatische Updates der Systemvorlagen (absolut)
  /// </summary>
  class SystemvorlagenUpdater
  {
    /// <summary>
    /// Target of every write; its DBPath is also compared with the template file path so the file
    /// is never applied onto itself.
    /// </summary>
    private readonly IDBTrTInterface _trainingDatabase;

    public SystemvorlagenUpdater(IDBTrTInterface trainingDatabase)
    {
      _trainingDatabase = trainingDatabase;
    }

    /// <param name="onProgress">funcion to monitor progress, caller handles closing the UI</param>
    /// <returns>true if file for system templates is used (even if no updates were processed)</returns>
    public bool Run(Action<string> onProgress)
    {
      // Run returns false only when the template file is missing or is the training database
      // itself; every other path returns true, including the early return when nothing is newer
      // and any exception caught below.
      Serilog.Log.Debug("Systemvorlagen überprüfen");
      //Systemvorlagen überprüfen

      try
      {
        // GetDirectoryName(null) yields null when there is no entry assembly, and the empty string
        // then makes the combined path relative to the current directory.
        string asPath = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty;//Application.StartupPath might not be the same
        var trainingsplanDbPath = Path.Combine(asPath, "Database\\Vorlagen.sdf");
        if (!File.Exists(trainingsplanDbPath))
        {
          Serilog.Log.Warning("Updatedatei '{path}' für Systemvorlagen nicht vorhanden", trainingsplanDbPath);
          return false;
        }
        if (trainingsplanDbPath == _trainingDatabase.DBPath)
        {
          Serilog.Log.Information("Vorlagensicherungsdatei und Trainingsdatenbank identisch");
          return false;
        }
        // Created here but connected only inside the dispatcher call below; the finally block
        // disposes it on the dispatcher even when the early return true or an exception leaves the
        // block.
        var vorlagenDB = new TrtDataProviderCE {DBPath = trainingsplanDbPath};

        try
        {
          //Überprüfen, ob die Trainingsdatenbank älter (oder gleich alt) als die neuste Sicherungsdatei ist
          string vorlagenContentVersion = null;
          string lokaleContentVersion = null;
          // Colours are synced before any version check, so they are applied even on runs that
          // skip the full update. Only categories present in both databases whose Farbe differs
          // are written, and only their colour is changed at this point.
          Application.Current.Dispatcher.Invoke(() =>
          {
            vorlagenDB.Connect();//Suppress Failed Connect
            //Content Versions
            vorlagenContentVersion = ((ISettingsProvider)vorlagenDB)?.GetSettingsValue(CycDBConstants.ContentVersionKey);
            lokaleContentVersion = (_trainingDatabase as ISettingsProvider)?.GetSettingsValue(CycDBConstants.ContentVersionKey);

            //Update Farben:
            var vorlagenKategorien = vorlagenDB.getKategorien();
            foreach (var lokaleKategorie in _trainingDatabase.getKategorien().Values)
            {
              if (vorlagenKategorien.TryGetValue(lokaleKategorie.ID, out var vorlagenKategorie))
              {
                if (vorlagenKategorie.Farbe != lokaleKategorie.Farbe)
                {
                  Serilog.Log.Information("Farbe Kategorie aktualisiert: " + lokaleKategorie.Name);
                  lokaleKategorie.Farbe = vorlagenKategorie.Farbe;
                  _trainingDatabase.updateKategorie(lokaleKategorie, DBWriteOpSelector.update);
                }
              }
            }
          });

          //vorlagenDB prüfen
          if (!CheckLetzteÄnderung(vorlagenDB))
          {
            if (!CheckContentVersion(vorlagenContentVersion, lokaleContentVersion))
              return true;
          }

          var übungsvorlagenToTransfer = new UEbungsVorlage[0];
          var exportTrainingseinheiten = new ExportWorkout[0];
          Application.Current.Dispatcher.Invoke(() =>
          {
            //import die relevanten exportDaten, zuerst:
            var vorlagenTrainingseinheiten = vorlagenDB.getTrainingsEinheit(false);
            var toTrainingseinheiten = _trainingDatabase.getTrainingsEinheit(false);
            // A workout is picked when it has a change time, is missing locally or has an older
            // local change time, and is a system workout in the template database. If a local copy
            // exists it must also be a system workout; when none exists, trsl is null and the ??
            // yields true. Example: template System true, local copy with System false, so it is
            // skipped and the local workout stays as it is.
            var trainingseinheitenToTransfer = vorlagenTrainingseinheiten.Values.Where(fromTrainingseinheit =>
            {
              if(fromTrainingseinheit.LetzteAenderung.HasValue &&(!toTrainingseinheiten.TryGetValue(fromTrainingseinheit.ID, out var trsl) || trsl.LetzteAenderung < fromTrainingseinheit.LetzteAenderung))
                if(fromTrainingseinheit.System) //paranoide Überprüfung
                  return trsl?.System ?? true;
              return false;
            }).ToArray();

            var linksBetweenWorkoutAndTargetDefiniton = vorlagenDB.GetAllZielTELinks();
            exportTrainingseinheiten = trainingseinheitenToTransfer
              .Select(x => ExportService.CreateExportWorkout(x, vorlagenDB.getUEbungsListe(x.ID), linksBetweenWorkoutAndTargetDefiniton, null, false))
              .ToArray();

            // Distinct IDs of the templates used by the exported workouts; the filter below leaves
            // these out and applies the same change-time and System rules as for workouts.
            var referencedÜbungsvorlagenIDs = exportTrainingseinheiten.SelectMany(x => x.Exercises.Select(y => y.TemplateID)).Distinct().ToArray();

            //jetzt die Trainingsbuchvorlagen ID's herausholen, die direkt in den Übungslisten referenziert werden:
            var vorlagenÜbungsvorlagen = vorlagenDB.getUEbungsvorlage();
            var toÜbungsvorlagen = _trainingDatabase.getUEbungsvorlage();
            übungsvorlagenToTransfer = vorlagenÜbungsvorlagen.Values.Where(fromÜbungsvorlage =>
            {
              //when referenced, we don't need to import the template sepeparetly
              if (!referencedÜbungsvorlagenIDs.Contains(fromÜbungsvorlage.ID))
              {
                if(fromÜbungsvorlage.LetzteAenderung.HasValue && (!toÜbungsvorlagen.TryGetValue(fromÜbungsvorlage.ID, out var übv) || übv.LetzteAenderung < fromÜbungsvorlage.LetzteAenderung))
                  if(fromÜbungsvorlage.System) //paranoide Überprüfung
                    return übv?.System ?? true;
              }
              return false;
            }).ToArray();

            //import target definitions
            ImportService.ImportTargetDefinitons(
              vorlagenDB.getZielDefinition().Values
                .Select(ExportService.CreateExportTargetDefinition)
                .ToArray(), _trainingDatabase); //target definitions must exist before the exercise templates
            

            //Prüfen, ob der Inhalt (Name, Farbe) aktualisiert werden muss und ob wir neue einfügen müssen
            var vorlagenKategorien = vorlagenDB.getKategorien();
            var lokaleKategorien = _trainingDatabase.getKategorien();
            // Unlike the colour pass, every template category is written whole, updated by ID when
            // present and created otherwise, so local changes to these categories are replaced.
            foreach (var vorlagenKategorie in vorlagenKategorien.Values)
            {
              if (lokaleKategorien.ContainsKey(vorlagenKategorie.ID))
              {
                //Update
                Serilog.Log.Information("Aktualisiere Systemvorlage Kategorie " + vorlagenKategorie.Name);
                _trainingDatabase.updateKategorie(vorlagenKategorie, DBWriteOpSelector.update);
              }
              else
              {
                //Neu
                Serilog.Log.Information("Erstelle Systemvorlage Kategorie " + vorlagenKategorie.Name);
                _trainingDatabase.updateKategorie(vorlagenKategorie, DBWriteOpSelector.create);
              }
            }
            //Import Belastungsbereiche
            var toBelastungsbereichen = vorlagenDB.getBelastungsbereich();
            var fromBelastungsbereichen = _trainingDatabase.getBelastungsbereich();
            // Same update-or-create by ID for load ranges; the entries come from the template
            // database, and fromBelastungsbereichen is the local set used only for the ID lookup.
            foreach (var toBelastungsbereich in toBelastungsbereichen.Values)
            {
              if (fromBelastungsbereichen.ContainsKey(toBelastungsbereich.ID))
              {
                Serilog.Log.Information("Aktualisiere Systemvorlage Belastungsbereich " + toBelastungsbereich.Name);
                _trainingDatabase.updateBelastungsbereich(toBelastungsbereich, DBWriteOpSelector.update);
              }
              else
              {
                Serilog.Log.Information("Erstelle Systemvorlage Belastungsbereich " + toBelastungsbereich.Name);
                _trainingDatabase.updateBelastungsbereich(toBelastungsbereich, DBWriteOpSelector.create);
              }
            }
          });
          
          //now we can import the referenced templates that import will not handle - we need to call the dispatcher separatelly, as the returned database entries may be differnent from the created ones
          int err = 0;
          // Runs after the large dispatcher block, so target definitions and categories already
          // exist. The pre-increment makes the shown count 1-based: with 3 templates the progress
          // values passed are 1 and 3, 2 and 3, then 3 and 3.
          for (var i = 0; i < übungsvorlagenToTransfer.Length; i++)
          {
            var übungsvorlage = übungsvorlagenToTransfer[i];
            onProgress?.Invoke(string.Format(Strings.SystemvorlagenUpdater_Progress_Übung, ++err, übungsvorlagenToTransfer.Length));
            Application.Current.Dispatcher.Invoke(() =>
              ImportService.ImportExerciseTemplate(ExportService.CreateExportExerciseTemplate(übungsvorlage, true), _trainingDatabase, null)
            );
          }

          int workoutCount = 0;
          // Workouts are imported last, after the separately picked templates, with the same
          // 1-based progress counting.
          for (var i = 0; i < exportTrainingseinheiten.Length; i++)
          {
            var trainingseinheit = exportTrainingseinheiten[i];
            onProgress?.Invoke(string.Format(Strings.SystemvorlagenUpdater_Progress_Trainingseinheit, ++workoutCount, exportTrainingseinheiten.Length));
            var result = Application.Current.Dispatcher.Invoke(() =>
              ImportService.ImportWorkout(trainingseinheit, _trainingDatabase)
            );
          }

          // Written only after every import has finished; if an import throws, the exception
          // leaves Run through the catch before this point, so the stored version stays the old
          // one for the next comparison.
          Application.Current.Dispatcher.Invoke(() =>
          {
            //Version in Trainigsdatabase schreiben / aktualisieren
            if (_trainingDatabase is ISettingsProvider settingsProvider)
              settingsProvider.SetSettingsValue(CycDBConstants.ContentVersionKey, vorlagenContentVersion);
          });
        }
        finally
        {
          Application.Current.Dispatcher.Invoke(() => vorlagenDB.Dispose());
        }
        Serilog.Log.Debug("Systemvorlagen - Durchlauf fertig");
      }
      catch (Exception e)
      {
        // Failures after the two file checks are only logged; Run still returns true.
        Serilog.Log.Error(e, "SystemvorlagenUpdater Fehler");
      }
      return true;
    }

    /// <summary>
    /// Überprüft, ob die Vorlagendatenbank NEUERE Daten beinhaltet als die Trainingsdatenbank
    /// </summary>
    private bool CheckLetzteÄnderung(IDBTrTInterface vorlagenDB)
    {
      // Returns true only when the template database has a change time and the local one is
      // missing or strictly older. Example: equal times give local >= template, so false; no local
      // time gives true.
      DateTime? letzteÄnderungVorlagen = null;
      Application.Current.Dispatcher.Invoke(() => letzteÄnderungVorlagen = vorlagenDB.GetLastChangedSystemTemplate());
      if (letzteÄnderungVorlagen == null)
      {
        Serilog.Log.Information("Vorlagen DB ohne letzte Änderung... überspringe weitere Updateversuche");
        return false;
      }

      DateTime? letzteÄnderungLokal = null;
      Application.Current.Dispatcher.Invoke(() => letzteÄnderungLokal = _trainingDatabase.GetLastChangedSystemTemplate());
      if (letzteÄnderungLokal != null)
      {
        if (letzteÄnderungLokal.Value >= letzteÄnderungVorlagen.Value)
        {
          Serilog.Log.Information("Datenbank-Update überspringt Update AW Systemvorlagen");
          return false;
        }
      }

      Serilog.Log.Debug("Lokale Systemvorlage ist älter (Vorlagen:{last} vs. Lokal:{letzte})", letzteÄnderungVorlagen, letzteÄnderungLokal);
      return true;
    }

    /// <summary>
    /// Template version blank gives false, with the no-version message only when the local one is
    /// blank too. Template set and local blank gives true. Both set gives true only if both parse
    /// as integers and the template one is larger: "5" vs "4" is true, while "5" vs "5" or "5a" vs
    /// "4" is false.
    /// </summary>
    private bool CheckContentVersion(string vorlagenContentVersion, string lokaleContentVersion)
    {
      Serilog.Log.Debug("Content Version (Vorlagen:{0} vs. Lokal:{1})", vorlagenContentVersion, lokaleContentVersion);

      if (string.IsNullOrWhiteSpace(vorlagenContentVersion))
      {
        if (string.IsNullOrWhiteSpace(lokaleContentVersion))
        {
          Serilog.Log.Information("Datenbank-Update überspringt Update von Systemvorlagen (keine Version)");
          return false;
        }
      }
      else if (string.IsNullOrWhiteSpace(lokaleContentVersion))
      {
        Serilog.Log.Debug("Lokale ContentVersion leer -> Update");
        return true;
      }
      else if(int.TryParse(vorlagenContentVersion, out var currentContentVersion) &&
         int.TryParse(lokaleContentVersion, out var lokalContentVersion) &&
         currentContentVersion > lokalContentVersion)
      {
        Serilog.Log.Debug("Vorlagen ContentVersion > lokale ContentVersion -> Update");
        return true;
      }
      Serilog.Log.Information("Datenbank-Update überspringt Update von Systemvorlagen (aktuellste Version)");
      return false;
    }
  }
}
