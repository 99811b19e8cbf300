/*
 * Lets the user pick the database the application connects to: either a SQL CE file chosen in a
 * file dialog, or a SQL Server connection string that is typed in or taken from the factory's
 * preconfigured list. The bound properties feed CreateDatabase, and the OK command hands its
 * result to the factory's ConnectAsync. The resulting pair of data providers is exposed through
 * NewDatabase for whoever opened the dialog, and is (null, null) after a cancel or a failed
 * connection. A separate command copies an empty template database to a new file.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using Serilog;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.DTO;
using ObraNex.Data.Interfaces;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    internal class ChangeDatabaseViewModel : BindableBase
    {
        private bool _useSqlCe;
        private bool _useSqlServer;
        private string _sqlCePath;
        private string _sqlServerConnectionString;
        private NamedConnectionString _selectedPreconfiguredConnectionString;
        private TextAndName _selectedServerType;
        private bool _showWaitIndicator;
        private readonly IDatabaseFactory _databaseFactory;


        public ChangeDatabaseViewModel(string title, IDatabaseFactory databaseFactory)
        {
            // ServerTypes holds exactly one entry, so a preconfigured connection whose ServerType
            // text differs from it leaves SelectedServerType null.
            ServerTypes = new[] { new TextAndName(Strings.Demo_Text, Strings.Sam_DBName) };
            Title = title;
            if(databaseFactory == null)
                throw new ArgumentNullException(nameof(databaseFactory));
            _databaseFactory = databaseFactory;
            ConnectionStrings = databaseFactory.GetPreconfiguredConnectionStrings();
            BrowseCommand = new DelegateCommand(Browse);
            CancelCommand = new DelegateCommand<IClosable>(x =>
            {
                // Clearing the pair tells the caller that no database was chosen.
                NewDatabase = (null, null);
                x.Close();
            });
            OkCommand = new DelegateCommand<IClosable>(async x =>
            {
                ShowWaitIndicator = true;
                NewDatabase = CreateDatabase();
                // On success the dialog closes with NewDatabase still holding the connected
                // providers, which the caller then takes over.
                if(await databaseFactory.ConnectAsync(NewDatabase.MATDataProvider, NewDatabase.TrTDataProvider))
                    x.Close();
                else
                {
                    // A failed connection disposes both providers and resets the pair, and the
                    // dialog stays open for another attempt.
                    NewDatabase.MATDataProvider?.Dispose();
                    NewDatabase.TrTDataProvider?.Dispose();
                    NewDatabase = (null, null);
                    ShowWaitIndicator = false;
                }
            }, x => true);
            NeueDatenbankCommand = new DelegateCommand(OnNeueDatenbank);
        }

        public (IDBMATInterface MATDataProvider, IDBTrTInterface TrTDataProvider) NewDatabase { get; private set; }

        public string Title { get; }

        public bool ShowWaitIndicator
        {
            get => _showWaitIndicator;
            set => SetValue(ref _showWaitIndicator, value);
        }

        public DelegateCommand<IClosable> OkCommand { get; }

        public DelegateCommand<IClosable> CancelCommand { get; }

        public bool UseSqlCe
        {
            get => _useSqlCe;
            set
            {
                SetValue(ref _useSqlCe, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string SqlCePath
        {
            get => _sqlCePath;
            set
            {
                SetValue(ref _sqlCePath, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public bool UseSqlServer
        {
            get => _useSqlServer;
            set
            {
                SetValue(ref _useSqlServer, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public string SqlServerConnectionString
        {
            get => _sqlServerConnectionString;
            set
            {
                SetValue(ref _sqlServerConnectionString, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand BrowseCommand { get; }

        public TextAndName SelectedServerType
        {
            get => _selectedServerType;
            set
            {
                SetValue(ref _selectedServerType, value);
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public IReadOnlyCollection<TextAndName> ServerTypes { get; }

        public IReadOnlyCollection<NamedConnectionString> ConnectionStrings { get; }

        public NamedConnectionString SelectedPreconfiguredConnectionString
        {
            get => _selectedPreconfiguredConnectionString;
            set
            {
                SetValue(ref _selectedPreconfiguredConnectionString, value);
                // A null selection leaves the connection string and server type as they were.
                if(value != null)
                {
                    SqlServerConnectionString = value.ConnectionString;
                    // Matching is by display Text; with no match SelectedServerType becomes null,
                    // and CreateDatabase then passes null as the server type.
                    SelectedServerType = ServerTypes.FirstOrDefault(x => x.Text == value.ServerType);
                }
            }
        }

        public DelegateCommand NeueDatenbankCommand { get; }

        private void Browse()
        {
            var dialogService = new OpenFileDialogService
            {
                Filter = Strings.General_FileFilter_CyccessDatabase,
                AddExtension = true,
                CheckFileExists = true
            };
            // Cancelling the dialog keeps the previous path and mode.
            if(!dialogService.ShowDialog())
                return;
            SqlCePath = dialogService.GetFullFileName();
            // Picking a file switches to SQL CE mode, because CreateDatabase uses the path only
            // when _useSqlCe is set.
            UseSqlCe = true;
        }

        private (IDBMATInterface matDbFormatA, IDBTrTInterface trtDbFormatA) CreateDatabase()
        {
            // Only _useSqlCe decides the mode, and UseSqlServer is not read here. In SQL CE mode
            // the server type is null and the file path is passed; otherwise the selected server
            // type text (null if none) and the connection string are passed.
            return _databaseFactory.CreateDatabase(_useSqlCe ? null : _selectedServerType?.Text,_useSqlCe ? _sqlCePath : _sqlServerConnectionString);
        }

        private void OnNeueDatenbank()
        {
            var dialogService = new SaveFileDialogService
            {
                Filter = Strings.General_FileFilter_CyccessDatabase,
                AddExtension = true,
                CheckPathExists = true,
                DefaultExt = ".sdf"
            };

            if (!dialogService.ShowDialog())
                return;

            var fileName = dialogService.GetFullFileName();

            try
            {
                // The template Datenbank_Leer.sdf is read from the entry assembly's folder;
                // without an entry assembly the empty directory makes it a path relative to the
                // working directory. File.Copy does not overwrite, so choosing an existing file
                // throws and ends in the catch below.
                File.Copy(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()?.Location) ?? string.Empty, "Datenbank_Leer.sdf"), fileName);
                MessageBox.Show(string.Format(Strings.ChangeDatabaseViewModel_NeueDatenbankErzeugt_Message, fileName),Strings.ChangeDatabaseViewModel_NeueDatenbankErzeugt_Caption, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch(Exception e)
            {
                // Failures are only logged and the user sees no message; in either outcome
                // SqlCePath is left unchanged by this command.
                Log.Error(e, "Fehler beim Erzeugen einer neuen Datenbank von der Vorlage (Datenbank_Leer.sdf) nach {Datenbank}", fileName);
            }
        }
    }
}
