/*
 * Builds the athlete list the selection table shows, and handles the athlete, import and database
 * commands of this view model. UpdateAthletsList filters the model's athletes by the login user's
 * role and copies them into display objects. An import opens a zip archive, reads its JSON entries
 * through ReadList and ReadDictionary, and passes them to an import dialog. Only when that dialog
 * reports changes are the caches, base data, athlete list, group tree and every aspect-selection
 * tab reloaded. Changing the database reloads in a fixed order: database, cache, base data, login
 * or initial user, athletes, group tree, then system templates.
 */
using MAT;
using ObraNex.MAT.Models;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.Services;
using ObraNex.MAT.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Newtonsoft.Json;
using DevExpress.Mvvm.UI;
using Serilog;
using System.Reflection;
#nullable enable

namespace ObraNex.MAT.ViewModels
{
public partial class SelectionTableViewModel : ViewModelBase
{
/// <summary>
/// Rebuilds the display list from scratch on every call and assigns the same new list to both
/// AthletsList and _staticAthletsList, so the two always hold identical content.
/// </summary>
private void UpdateAthletsList()
{
	var newOberflaechendaten = new List<AthletPersonData>();

	// Welche Athleten der Login-User sehen darf, hängt von seiner Rolle ab
	IReadOnlyCollection<AthletPersonDataModel> athletenAufDerOberflaeche;
	// With login disabled, every athlete is visible. With login enabled but no user logged in,
	// none is.
	if (!_mFactory.GlobalModel.UserManagement.IsLoginEnabled)
	{
		athletenAufDerOberflaeche = _model!.AthletList;
	}
	else if (_mFactory.GlobalModel.UserManagement.CurrentUser == null)
	{
		athletenAufDerOberflaeche = Array.Empty<AthletPersonDataModel>();
	}
	else if (_mFactory.GlobalModel.UserManagement.CurrentUser.Role == UserRole.Administrator)
	{
		athletenAufDerOberflaeche = _model!.AthletList;
	}
	else if (_mFactory.GlobalModel.UserManagement.CurrentUser.Role == UserRole.Trainer)
	{
		// A trainer sees the union of athletes in linked groups, linked subgroups and directly
		// linked persons. Distinct keeps one copy of an athlete matched by more than one rule,
		// because all three sequences take the same entries from AthletList.
		var allLinkedGroups = _mFactory.GlobalModel.MATDataProvider.GetAllLinkedGroups(_mFactory.GlobalModel.UserManagement.CurrentUser.ID);
		var allLinkedSubGroups = _mFactory.GlobalModel.MATDataProvider.GetAllLinkedSubGroups(_mFactory.GlobalModel.UserManagement.CurrentUser.ID);
		var allLinkedPersons = _mFactory.GlobalModel.MATDataProvider.GetAllLinkedPersons(_mFactory.GlobalModel.UserManagement.CurrentUser.ID);

		athletenAufDerOberflaeche = _model!.AthletList.Where(x => allLinkedGroups.Contains(x.GroupId)).Concat(_model!.AthletList.Where(x => allLinkedSubGroups.Contains(x.SubGroupId))).Concat(_model.AthletList.Where(x => allLinkedPersons.Contains(x.AthleId))).Distinct().ToArray();
	}
	else if (_mFactory.GlobalModel.UserManagement.CurrentUser.PersonID != Guid.Empty)
	{
		// Any other role sees only the athlete whose AthleId equals the user's PersonID, or nobody
		// if that athlete is not loaded.
		var athlete = _model!.AthletList.FirstOrDefault(x => x.AthleId == _mFactory.GlobalModel.UserManagement.CurrentUser.PersonID);
		athletenAufDerOberflaeche = athlete != null ? new[] {athlete} : Array.Empty<AthletPersonDataModel>();
	}
	else
	{
		athletenAufDerOberflaeche = Array.Empty<AthletPersonDataModel>();
	}

	foreach(var entry in athletenAufDerOberflaeche)
	{
		// The model's GroupId and SubGroupId are copied into the GroupID and SubGroupID properties
		// of the display object.
		newOberflaechendaten.Add(
			new AthletPersonData()
			{
				AthleId = entry.AthleId,
				FirstName = entry.FirstName,
				GenderID = entry.GenderID,
				GenderText = entry.GenderText,
				Group = entry.Group,
				Image = entry.Image,
				LastDate = entry.LastDate,
				LastName = entry.LastName,
				LastTestDate = entry.LastTestDate,
				NrTests = entry.NrTests,
				NrTestsText = entry.NrTestsText,
				SubGroup = entry.SubGroup,
				SubGroupID = entry.SubGroupId,
				GroupID = entry.GroupId,
				BirthDay = entry.BirthDay
			});
	}
	
	AthletsList = newOberflaechendaten;
	_staticAthletsList = newOberflaechendaten;
}

public DelegateCommand CreateNewAthleteCommand { get; }

/// <summary>
/// Returns true when login is disabled. With login enabled, it returns false only for the Kunde
/// role; a null CurrentUser gives a null role, which is not Kunde, so the result is true.
/// </summary>
private bool IsNotKunde()
{
	// Der User muss nicht ObraNexAdmin sein. Es darf halt nur nicht Kunde.
	return _mFactory.GlobalModel.UserManagement.IsLoginEnabled ? _mFactory.GlobalModel.UserManagement.CurrentUser?.Role != UserRole.Kunde : true;
}

[Command]
public void DeleteAthletCommand(Guid AthletID)
{
	if(AthletID == Guid.Empty)
	{
		return;
	}
	if(_model == null)
	{
		return;
	}

	var athlete = _model.findModelByAthletID(AthletID);
	if(athlete == null)
	{
		return;
	}
	string? lockedBy = _mFactory.GlobalModel.MATDataProvider.TryLockAthlete(AthletID);
	// Any holder other than this machine, including an unknown holder (null), shows an information
	// message and leaves the athlete untouched.
	if(lockedBy != Environment.MachineName)
	{
		var satz1 = lockedBy == null
			? string.Format(Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Unbekannt, athlete.FirstName, athlete.LastName)
			: string.Format(Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Message_Satz1_Bekannt, athlete.FirstName, athlete.LastName, lockedBy);
		// A GenderID of 2 selects the female wording of the second sentence; any other value
		// selects the male wording.
		var satz2 = athlete.GenderID == 2
			? Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Delete_Message_Satz2_Weiblich
			: Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Delete_Message_Satz2_Männlich;
		MessageBox.Show(satz1 + Environment.NewLine + satz2, Strings.SelectionTableViewModel_AthletBereitsGeöffnet_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
		return;
	}

	// The confirmation shows the last name in upper case, for example "Anna MUSTER".
	var result = MessageBox.Show(string.Format(Strings.SelectionTableViewModel_ConfirmDelete_Message, athlete.FirstName, athlete.LastName.ToUpper()), Strings.SelectionTableViewModel_ConfirmDelete_Caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
	if(result == MessageBoxResult.Yes)
	{
		// The athlete's tab is closed before the model deletes the athlete, and the group tree is
		// rebuilt afterwards.
		_parent?.removeAthletTab(AthletID);
		_model.DeleteAthlet(AthletID, false);
		GruppenbaumAufbauen();
		return;
	}
	// Answering No releases the lock taken above, so the athlete can be opened or deleted again.
	_mFactory.GlobalModel.MATDataProvider.UnlockAthlete(AthletID);
}

public DelegateCommand ImportDataCommand { get; }

/// <summary>
/// Any exception from reading the archive or from refreshing is logged with the file name and
/// swallowed. When several files are selected, a failing file therefore does not stop the others.
/// </summary>
public void ImportData(string fileName)
{
    try
    {
        if (ImportFromCyc(fileName))
        {
            // The refresh runs in this order: cache, base data, athletes from the database, group
            // tree, then each open aspect-selection tab rereads its data model and test list.
            _mFactory.TrTEMCache.initCache();
            var success = _mFactory.TrTCommonData.readBaseData();
        
            _model!.ReadAthletListFromDB();
            GruppenbaumAufbauen();

            // Pro Tab das ATP neu einlesen
            foreach (var tab in ((MainViewModel) ((ISupportParentViewModel) this).ParentViewModel).TabList.Where(x => x.TabContent is AspectSelectionViewModel))
            {
                var content = (AspectSelectionViewModel) tab.TabContent;
                content.readDataModel();
                content.updateTestList(false);
            }
        }
    }
    catch (Exception exception)
    {
        Log.Error(exception, "Error in ImportData() for file {FileName}", fileName);
    }
}

/// <summary>
/// Every selected file is imported on its own, each with its own dialog. Cancelling the file dialog
/// imports nothing.
/// </summary>
private void OnImportData()
{
    var openFileDialogService = new OpenFileDialogService
    {
        Filter = Strings.General_FileFilter_CycExport,
        AddExtension = true,
        CheckFileExists = true,
        Multiselect = true
    };
    if(!openFileDialogService.ShowDialog())
    {
        return;
    }

    foreach (var file in openFileDialogService.Files)
    {
        ImportData(file.GetFullName());
    }
}

private bool ImportFromCyc(string fileName)
{
    // The file is opened read-only with FileShare.ReadWrite, so it can be read while another
    // process has it open. The using declarations keep the archive open until the method returns,
    // which is after the import dialog closes.
    using var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
    using var archive = new ZipArchive(fileStream);
    // The athletes entry is required. Single throws if the entry is missing or duplicated, and
    // ImportData catches that exception.
    var jsonContent = archive.Entries.Single(x => x.Name == Properties.Settings.Default.ExportEntryAthletes).Open();
    using var streamReader = new StreamReader(jsonContent);
    // Missing TestTimes become an empty array and missing TrainingEvents count as 0. The test
    // times are only materialised when the Lazy is read.
    var importPersons = JsonConvert.DeserializeObject<ExportAthlete[]>(streamReader.ReadToEnd()).Select(exportAthlete => new ImportPerson(exportAthlete.FirstName, exportAthlete.LastName, exportAthlete.Group, exportAthlete.SubGroup,
        new Lazy<IReadOnlyCollection<DateTime>>(() => exportAthlete.TestTimes ?? new DateTime[0]), exportAthlete.TrainingEvents?.Count() ?? 0,
        // The exporter writes each athlete's tests into an entry of their own; they are read back
        // when the athlete is imported, while the dialog still holds the archive open.
        () =>
        {
            // The ??= reads each athlete's test entry at most once. The entry name is the format
            // setting filled with the athlete's ID.
            exportAthlete.Tests ??= ReadList<ExportTest>(archive, string.Format(Properties.Settings.Default.ExportEntryTestFormat, exportAthlete.ID));
            return exportAthlete;
        })).ToArray();

    // These entries are optional. A missing, repeated or unreadable entry yields an empty
    // collection instead of aborting the import.
    var trainingAufzeichnung = ReadList<ExportWorkout>(archive, "exported_fac050bc-0edd-4ed1-8246-11076487320f.json");
    var trainingsEinheit = ReadList<ExportExerciseTemplate>(archive, "exported_919d64c4-8667-4a8f-b947-3c880e907241.json");
    var ersatzÜbungBranch = ReadList<ExportReferencedName>(archive, "exported_bf67fa55-3399-4ef7-94c1-87a8ff213557.json");
    var ersatzÜbungQuelle = ReadList<ExportReferencedName>(archive, "exported_bf67fa55-3399-4ef7-94c1-87a8ff213556.json");
    var ersatzÜbungZiel = ReadList<ExportReferencedName>(archive, "exported_bf67fa55-3399-4ef7-94c1-87a8ff213555.json");
    var gewichtsbelastungsParameter = ReadList<ExportWeightBearingRange>(archive, "exported_cb6cbed4-d449-4e97-842a-ae0aff3a3294.json");
    var kategorie = ReadList<ExportCategory>(archive, "exported_962edd14-d7d5-4f5f-8415-953e6769a95f.json");
    var übersetzung = ReadList<ExportTranslation>(archive, "exported_bf67fa55-3399-4ef7-94c1-87a8ff213558.json");
    var zielDefinition = ReadList<ExportTargetDefinition>(archive, "exported_02e5b186-b644-4cbd-9b53-75e0b1421965.json");
    var trainingsKonfigurationen = ReadDictionary<Guid, ExportTrainingConfiguration>(archive, "exported_e8583ce9-d7fd-45f3-94b2-c99757b9d3c5.json");

    var dataToImportIntoDb = new ImportFromCycViewModel(fileName, importPersons, trainingAufzeichnung, trainingsEinheit, ersatzÜbungBranch, ersatzÜbungQuelle, ersatzÜbungZiel,
        gewichtsbelastungsParameter, kategorie, übersetzung, zielDefinition, trainingsKonfigurationen, _mFactory);
    // ShowDialog blocks until the dialog closes and its return value is ignored. Only the view
    // model's DataChanged flag decides whether the caller refreshes.
    _ = new ImportFromCycView {DataContext = dataToImportIntoDb}.ShowDialog();
    return dataToImportIntoDb.DataChanged;
}

[Localizable(false)]
private IReadOnlyList<T> ReadList<T>(ZipArchive archive, string entryName)
{
    // Any failure, such as no entry, two entries with the same name, or invalid JSON, returns an
    // empty array.
    try
    {
        using var jsonContent = archive.Entries.Single(x => x.Name == entryName).Open();
        using var streamReader = new StreamReader(jsonContent);
        var list = JsonConvert.DeserializeObject<T[]>(streamReader.ReadToEnd());
        return list;
    }
    catch
    {
        return Array.Empty<T>();
    }
}

/// <summary>Versucht Inhalt einer Importdatei in eine Wörterbuchdatenstruktur umzuwandeln. Bei Fehlschlag wird ein leeres Wörterbuch zurückgegeben.</summary>
/// <param name="archive">Die Zip-Datei</param>
[Localizable(false)]
private IReadOnlyDictionary<KeyType, ValueType> ReadDictionary<KeyType, ValueType>(ZipArchive archive, string entryName)
{
    // Json.NET reads dictionary keys from the JSON property names, so for Guid keys each name must
    // be a Guid string; otherwise the empty dictionary below is returned.
    try
    {
        using var jsonContent = archive.Entries.Single(x => x.Name == entryName).Open();
        using var streamReader = new StreamReader(jsonContent);
        var deserializeObject = JsonConvert.DeserializeObject<Dictionary<KeyType, ValueType>>(streamReader.ReadToEnd());
        return deserializeObject;
    }
    catch
    {
        return new Dictionary<KeyType, ValueType>();
    }
}

public DelegateCommand ShowFeedbackCommand { get; }

/// <summary>
/// Opening the feedback view is delegated to the parent MainViewModel.
/// </summary>
private void OnShowFeedback()
{
	((MainViewModel)((ISupportParentViewModel) this).ParentViewModel).OpenFeedbackView();
}

public DelegateCommand ReloadTrainingseinheitenCommand { get; }

/// <summary>
/// Only the cache is reloaded; the athlete list and base data stay as they are.
/// </summary>
private void OnReloadTrainingseinheiten()
{
	_mFactory.TrTEMCache.initCache();
}

public DelegateCommand ChangeDatabaseCommand { get; }

private void OnChangeDatabase()
{
	var changeDatabaseModelView = new ChangeDatabaseViewModel(Strings.ChangeDatabaseViewModel_Title_Change, new SimpleDatabaseFactory());
    _ = new ChangeDatabaseDialog {DataContext = changeDatabaseModelView}.ShowDialog();

	// Nur, wenn eine neue Datenbank ausgewählt wurde, muss neu mit der ausgewählten Datenbank initialisiert werden
	if(changeDatabaseModelView.NewDatabase.Item1 == null || changeDatabaseModelView.NewDatabase.Item2 == null)
	{
		return;
	}

    // The cache and base data are reloaded from the new database before any login or initial-user
    // dialog appears.
    _mFactory.GlobalModel.ChangeDatabase(changeDatabaseModelView.NewDatabase.Item1, changeDatabaseModelView.NewDatabase.Item2);

	_mFactory.TrTEMCache.initCache();

	_mFactory.TrTCommonData.readBaseData();

	if(_mFactory.GlobalModel.UserManagement.IsLoginEnabled)
	{
		// A database with no ObraNex admin user goes to initial user creation; otherwise the user
		// must log in again against the new database's users.
		if(!_mFactory.GlobalModel.UserManagement.Users.Any(x => x.Role == UserRole.Administrator))
		{
            var initialUserModelView = new CreateInitialUserViewModel(new DXMessageBoxService(), _mFactory.GlobalModel.SettingsProvider, _mFactory.GlobalModel.UserManagement);
            _ = new CreateInitialUserDialog {DataContext = initialUserModelView}.ShowDialog();
        }
		else
		{
            var loginModelView = new LoginViewModel(new DXMessageBoxService(), _mFactory.GlobalModel.SettingsProvider, _mFactory.GlobalModel.UserManagement);
            _ = new LoginDialog {DataContext = loginModelView}.ShowDialog();
        }
    }

    //read athletes
    _model!.ReadAthletListFromDB();
	GruppenbaumAufbauen();

	// Run receives a no-op progress callback. When it returns true, the cache and base data are
	// loaded a second time so later reads see the updated templates.
	if(new SystemvorlagenUpdater(_mFactory.GlobalModel.TrTDataProvider).Run(_ => { }))
	{
		_mFactory.TrTEMCache.initCache();
		var manualConfigsRereadSuccess = _mFactory.TrTCommonData.readBaseData();
	}
}

public DelegateCommand NeueDatenbankCommand { get; }
/// <summary>
/// Creates a new database file by copying the bundled template, but does not switch to it.
/// </summary>
private void OnNeueDatenbank()
{
	var openFileDialogService = new SaveFileDialogService
	{
		Filter = Strings.General_FileFilter_CyccessDatabase,
		AddExtension = true,
		CheckPathExists = true,
		DefaultExt = ".sqlite"
	};
	if(!openFileDialogService.ShowDialog())
	{
		return;
	}
	var filename = openFileDialogService.GetFullFileName();
	try
	{
		// get Directory where exe resides
		var applicationDir = Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? "";
		// File.Copy without the overwrite flag throws when the target already exists. That
		// failure, like a missing template, is only logged.
		File.Copy(Path.Combine(applicationDir, "InitialMATdatabase.sqlite"), filename);
		MessageBox.Show(string.Format(Strings.ChangeDatabaseViewModel_NeueDatenbankErzeugt_Message, filename), Strings.InitScreen_NewDatabaseCreated_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
	}
	catch(Exception e)
	{
		// The resource text serves as the log message template, with the file name as its
		// argument.
		Log.Error(e, Strings.ChangeDatabaseViewModel_NeueDatenbankNichtErzeugt_Message, filename);
	}
}

public DelegateCommand CleanUpDatabaseCommand { get; }

private void OnCleanUpDatabaseCommand()
{
	// Cleans up the MAT provider first and then the TrT provider. Nothing is reloaded afterwards.
	_mFactory.GlobalModel.MATDataProvider.CleanUp();
	_mFactory.GlobalModel.TrTDataProvider.CleanUp();
}

public DelegateCommand RepairDatabaseCommand { get; }

public DelegateCommand SynchronizeDatabasesCommand { get; }

private void OnSynchronizeDatabases()
{
	var modelView = new SynchronizeDatabasesViewModel(_mFactory.GlobalModel.MATDataProvider, _mFactory.GlobalModel.TrTDataProvider, _mFactory.GlobalModel.UserManagement, new SimpleDatabaseFactory());
    _ = new SynchronizeDatabasesDialog {DataContext = modelView}.ShowDialog();

	// ReloadDatabase runs only when the synchronisation dialog reports changed data.
	if(!modelView.DataChanged)
	{
		return;
	}

	ReloadDatabase();
}

public DelegateCommand ImportMLD5DataCommand { get; }

public DelegateCommand ImportMLD6DataCommand { get; }
}
}
