/*
 * Offers to fetch tutorial videos that are missing or changed in the local video folder, and
 * drives a dialog's commands and progress display while it does so. The constructor starts an MD5
 * scan of the local .mp4 files at once. The download command compares that scan with a
 * name-and-checksum list from the server and downloads each server entry that has no exact local
 * match. FileEntry's equality (name ignoring case, checksum exact) is what lets Enumerable.Except
 * find those entries. The Downloading and DownloadCompleted setters re-query the commands'
 * CanExecute, so the dialog's buttons follow the download state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Serilog;
using ObraNex.Data.DBInterface;

namespace ObraNex.MAT.ViewModels
{
    internal class VideoDownloadHintViewModel : BindableBase
    {
        private int _filesToDownload;
        private int _filesDownloaded;
        /// <summary>
        /// Together with _downloadCompleted this gates the commands. While a run is active, only
        /// Cancel is enabled. Once a run has finished, NotNow, Never, Download, Ok and Cancel are
        /// all enabled.
        /// </summary>
        private bool _downloading;
        private double _megaBytesDownloaded;
        private bool _downloadCompleted;
        private string _downloadResult;

        public VideoDownloadHintViewModel(ISettingsProvider settingsProvider)
        {
            // Shared by the download and cancel lambdas. It stays null until the first download
            // starts, so CancelCommand uses ?. to do nothing before then.
            CancellationTokenSource cancelDownload = null;
            // The scan starts in the background at construction, so its result is usually ready
            // when Download is clicked. Any exception it throws surfaces only when the task is
            // awaited.
            Task<IReadOnlyCollection<FileEntry>> scanLocallyTask = Task.Run(() => GetLocalFiles(App.GlobalModel.GetVideoPath()));

            NotNowCommand = new DelegateCommand<IClosable>(x => x.Close(), x => !_downloading || _downloadCompleted);
            // Stores the hide flag before closing. The command is disabled when no settings
            // provider was given.
            NeverCommand = new DelegateCommand<IClosable>(
                x =>
                {
                    settingsProvider.SetSettingsValue(App.HIDEVIDEOHINT, App.TRUE);
                    x.Close();
                }
            ,
                x => settingsProvider != null && (!_downloading || _downloadCompleted));
            DownloadCommand = new DelegateCommand<IClosable>(async x =>
            {
                // A fresh token for each run, so cancelling one run does not carry over into the
                // next.
                cancelDownload = new CancellationTokenSource();
                Downloading = true;
                DownloadCompleted = false;
                DownloadResult = null;

                try
                {
                    var filesOnServer = GetServerFiles();
                    // The first run reuses the constructor's scan. After that, scanLocallyTask is
                    // null and each run rescans, so files fetched by an earlier run count as
                    // present.
                    var filesOnClient = scanLocallyTask == null ? await Task.Run(() => GetLocalFiles(App.GlobalModel.GetVideoPath())) : await scanLocallyTask;
                    // Except keeps server entries with no local entry of equal name and checksum,
                    // so a local file whose content differs is fetched again to the same path.
                    // Local checksums are uppercase hex compared exactly, so server checksums only
                    // match when they are uppercase too.
                    var filesToDownload = filesOnServer.Except(filesOnClient).ToArray();
                    FilesToDownload = filesToDownload.Length;
                    foreach (FileEntry fileEntry in filesToDownload)
                    {
                        // Cancellation is checked only between files, so the file in progress
                        // finishes first.
                        if(cancelDownload.IsCancellationRequested) break; //Cancel Download

                        // A failure on one file, including a name rejected by GetTargetPath, is
                        // logged and the loop moves on. FilesDownloaded then ends below
                        // FilesToDownload.
                        try
                        {
                            await Download(fileEntry.Name);
                            FilesDownloaded++;
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "Downloading of \"{0}\" failed.", fileEntry);
                        }
                    }

                    // The many-videos message reports FilesDownloaded, the number that succeeded:
                    // 5 planned with 2 failures gives 3. The single-video message is chosen from
                    // the planned count alone.
                    if (FilesToDownload > 1)
                            DownloadResult = string.Format(Strings.VideoDownloadHintViewModel_ResultMessage_ManyVideosDownloaded, FilesDownloaded);
                    else if(FilesToDownload == 1)
                        DownloadResult = Strings.VideoDownloadHintViewModel_ResultMessage_SingleVideoDownloaded;
                    else
                        DownloadResult = Strings.VideoDownloadHintViewModel_ResultMessage_NoVideosDownloaded;

                }
                catch (DirectoryNotFoundException ex)
                {
                    // Enumerating a missing video folder throws this, whether during the
                    // constructor's scan or a rescan.
                    Log.Error(ex, "Directory was not found.");
                    DownloadResult = Strings.VideoDownloadHintViewModel_ResultError_VideoFolderNotFound;
                }
                catch (Exception ex)
                {
                    // Any other failure outside the per-file loop lands here, such as the list
                    // request failing or a list line without a space.
                    Log.Error(ex, "Server could not be reached.");
                    DownloadResult = Strings.VideoDownloadHintViewModel_ResultError_ServerUnreachable;
                }

                // Runs after either outcome. The counters are reset so that the next run starts
                // from zero.
                scanLocallyTask = null;
                DownloadCompleted = true;
                Downloading = false;
                FilesDownloaded = 0;
                MegaBytesDownloaded = 0;
            }, x => !_downloading);

            OkCommand = new DelegateCommand<IClosable>(x => x.Close(), x => _downloadCompleted);
            CancelCommand = new DelegateCommand<IClosable>(x => cancelDownload?.Cancel(), x => _downloading || _downloadCompleted);
        }

        /// <summary>
        /// Has no setter of its own, so the FilesToDownload and FilesDownloaded setters raise its
        /// change notification.
        /// </summary>
        public string ProgressBarContent => string.Format(Strings.VideoDownloadHintViewModel_Progress_Text, _filesDownloaded, _filesToDownload);

        public int FilesToDownload
        {
            get => _filesToDownload;
            private set
            {
                SetValue(ref _filesToDownload, value);
                
                RaisePropertyChanged(nameof(ProgressBarContent));
            }
        }

        public int FilesDownloaded
        {
            get => _filesDownloaded;
            private set
            {
                SetValue(ref _filesDownloaded, value);

                RaisePropertyChanged(nameof(ProgressBarContent));
            }
        }

        public bool Downloading
        {
            get => _downloading;
            private set
            {
                SetValue(ref _downloading, value);

                NotNowCommand.RaiseCanExecuteChanged();
                NeverCommand.RaiseCanExecuteChanged();
                DownloadCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        public bool DownloadCompleted
        {
            get => _downloadCompleted;
            private set
            {
                SetValue(ref _downloadCompleted, value);

                CancelCommand.RaiseCanExecuteChanged();
                OkCommand.RaiseCanExecuteChanged();
                NotNowCommand.RaiseCanExecuteChanged();
                NeverCommand.RaiseCanExecuteChanged();
            }
        }

        public double MegaBytesDownloaded
        {
            get => _megaBytesDownloaded;
            private set
            {
                // The formatted text is re-notified only when the value actually changed.
                if (SetValue(ref _megaBytesDownloaded, value)) 
                    RaisePropertiesChanged(nameof(MegaBytesDownloadedText));
            }
        }

        public string MegaBytesDownloadedText => string.Format(Strings.VideoDownloadHintViewModel_MegaBytesDownloadedText, MegaBytesDownloaded);

        public string DownloadResult
        {
            get => _downloadResult;
            private set => SetValue(ref _downloadResult, value);
        }

        public DelegateCommand<IClosable> NotNowCommand { get; }
        public DelegateCommand<IClosable> NeverCommand { get; }

        public DelegateCommand<IClosable> DownloadCommand { get; }
        public DelegateCommand<IClosable> OkCommand { get; }
        public DelegateCommand<IClosable> CancelCommand { get; }

        /// <summary>
        /// Fetches the server's list as text, one entry per line. Empty lines, including those left
        /// between CR and LF, are dropped before parsing.
        /// </summary>
        public IReadOnlyCollection<FileEntry> GetServerFiles()
        {
            using (WebClient client = new WebClient { Credentials = new NetworkCredential("Videos", "PASSWORD_PLACEHOLDER") })
            {
                string serverResult = client.DownloadString("https://videos.example/tutorials");
                return serverResult.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => new FileEntry(line)).ToArray();
            }
        }

        /// <summary>
        /// Hashes each .mp4 directly in path (not in subfolders) with one shared MD5 instance. It
        /// records the name without its extension, the same form used by the server list and by
        /// Download. A missing folder throws DirectoryNotFoundException, and an empty folder yields
        /// an empty list.
        /// </summary>
        public IReadOnlyCollection<FileEntry> GetLocalFiles(string path)
        {
            List<FileEntry> fileEntries = new List<FileEntry>();
            using (MD5 md5 = MD5.Create())
            {
                foreach (string filePath in System.IO.Directory.EnumerateFiles(path, "*.mp4"))
                {
                    using (System.IO.FileStream stream = System.IO.File.OpenRead(filePath))
                    {
                        string checkSum = string.Join("", md5.ComputeHash(stream).Select(x => x.ToString("X2")));
                        fileEntries.Add(new FileEntry(System.IO.Path.GetFileNameWithoutExtension(filePath), checkSum));
                    }
                }

                return fileEntries;
            }
        }

        /// <summary>
        /// Saves the server file into the video folder as the name plus .mp4, so a later local scan
        /// yields the same name. Each call uses its own WebClient, so the progress byte count
        /// restarts with every file.
        /// </summary>
        private async Task Download(string fileName)
        {
            using (WebClient client = new WebClient {Credentials = new NetworkCredential("Videos", "PASSWORD_PLACEHOLDER")})
            {
                client.DownloadProgressChanged += ClientOnDownloadProgressChanged;
                await client.DownloadFileTaskAsync(new Uri("https://videos.example/tutorials/" + fileName),  GetTargetPath(App.GlobalModel.GetVideoPath(), fileName + ".mp4"));
                Log.Debug("Downloaded: {0}", fileName);
            }
        }

        /// <summary>
        /// Rejects names that resolve outside videoPath. For example, videoPath C:\Videos with
        /// fileName ..\x.mp4 resolves to C:\x.mp4, which lacks the prefix C:\Videos\, so it throws.
        /// The added trailing separator keeps a sibling such as C:\VideosOld from passing the
        /// prefix test. An empty videoPath means the current directory.
        /// </summary>
        private static string GetTargetPath(string videoPath, string fileName)
        {
            string targetPath = System.IO.Path.Combine(videoPath, fileName);
            string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(videoPath) ? "." : videoPath);
            if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                basePath += System.IO.Path.DirectorySeparatorChar;
            if (!System.IO.Path.GetFullPath(targetPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException($"File name \"{fileName}\" points outside of the video folder.");
            return targetPath;
        }

        private void ClientOnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs args)
        {
            // Converts the bytes received for the current file to mebibytes; for example,
            // 5,242,880 bytes gives 5.0.
            MegaBytesDownloaded = args.BytesReceived / 1048576f;
        }
    }

    /// <summary>
    /// Identifies a video by name and content checksum. Equality and hashing are defined so that
    /// Except treats entries parsed from the server and entries scanned from disk alike.
    /// </summary>
    internal class FileEntry
    {
        /// <summary>
        /// Parses a server line of the form name, space, checksum. Fields after the second are
        /// ignored, and a line without a space makes fields[1] throw.
        /// </summary>
        public FileEntry(string line)
        {
            var fields = line.Split(' ');
            Name = fields[0];
            Checksum = fields[1];
        }

        public FileEntry(string name, string checksum)
        {
            Name = name;
            Checksum = checksum;
        }

        public string Name { get; }
        public string Checksum { get; }

        /// <summary>
        /// Assumes other is not null; the public Equals checks that before calling it.
        /// </summary>
        protected bool Equals(FileEntry other)
        {
            return string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase) && string.Equals(Checksum, other.Checksum);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FileEntry)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Name is uppercased before hashing to match its case-insensitive comparison, so
                // entries that compare equal also hash alike.
                return ((Name != null ? Name.ToUpperInvariant().GetHashCode() : 0) * 397) ^ (Checksum != null ? Checksum.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Resolves to the static object.Equals, which handles null on either side before calling
        /// the overridden Equals.
        /// </summary>
        public static bool operator ==(FileEntry left, FileEntry right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(FileEntry left, FileEntry right)
        {
            return !Equals(left, right);
        }
    }
}
