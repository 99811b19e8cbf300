/*
 * Lets the user set, show and clear the first picture of a UEbungsVorlageModel, which is either a
 * still image or an MP4 video. An image is stored as bytes in BildImage1. For a video, a thumbnail
 * taken at time zero becomes BildImage1, the video metadata goes into MetaData as JSON, and the
 * file itself is copied under the video folder with the template's ID as its name and no
 * extension. For playback that file is renamed to .mp4, and it is renamed back when the popup is
 * left. Load, paste and remove all use these same file names, and replacing a video calls
 * RemoveVideo to clear MetaData and delete both names.
 */
using System;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MediaToolkit;
using MediaToolkit.Model;
using MediaToolkit.Options;
using Microsoft.Win32;
using Newtonsoft.Json;
using Serilog;
using ObraNex.MAT.Models;
using ObraNex.MAT.ViewModels;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace ObraNex.MAT.Views
{
  public partial class ImageAndVideoEdit : System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Changes to Data go through OnDataChanged, which moves the PropertyChanged subscription from
    /// the old model to the new one.
    /// </summary>
    public static readonly DependencyProperty DataProperty = DependencyProperty.Register(nameof(Data), typeof(UEbungsVorlageModel), typeof(ImageAndVideoEdit), new FrameworkPropertyMetadata(null, OnDataChanged));
    public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(ImageAndVideoEdit), new PropertyMetadata(false));
    public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(nameof(Image), typeof(BitmapImage), typeof(ImageAndVideoEdit), new PropertyMetadata(null));
    public static readonly DependencyProperty IsVideoProperty = DependencyProperty.Register(nameof(IsVideo), typeof(bool), typeof(ImageAndVideoEdit), new PropertyMetadata(false));
    public static readonly DependencyProperty VideoMissingProperty = DependencyProperty.Register(nameof(VideoMissing), typeof(bool), typeof(ImageAndVideoEdit), new PropertyMetadata(false));
    public static readonly DependencyProperty ShowVideoPopupProperty = DependencyProperty.Register(nameof(ShowVideoPopup), typeof(bool), typeof(ImageAndVideoEdit), new PropertyMetadata(false));
    public static readonly DependencyProperty ShowImagePopupProperty = DependencyProperty.Register(nameof(ShowImagePopup), typeof(bool), typeof(ImageAndVideoEdit), new PropertyMetadata(false));
    public static readonly DependencyProperty IsPausedProperty = DependencyProperty.Register(nameof(IsPaused), typeof(bool), typeof(ImageAndVideoEdit), new PropertyMetadata(false));
    /// <summary>
    /// Copy and paste use the same format names, so data copied here can be pasted into another
    /// instance of this control.
    /// </summary>
    private const string IMAGE_CLIPBOARD_NAME = "Bild";
    private const string VIDEO_CLIPBOARD_NAME = "Video";

    public ImageAndVideoEdit()
    {
      InitializeComponent();
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    private void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

    public UEbungsVorlageModel Data
    {
      get => (UEbungsVorlageModel)GetValue(DataProperty);
      set => SetValue(DataProperty, value);
    }

    public bool IsReadOnly
    {
      get => (bool)GetValue(IsReadOnlyProperty);
      set => SetValue(IsReadOnlyProperty, value);
    }

    public BitmapImage Image
    {
      get => (BitmapImage)GetValue(ImageProperty);
      set => SetValue(ImageProperty, value);

    }

    public bool IsVideo
    {
      get => (bool)GetValue(IsVideoProperty);
      set => SetValue(IsVideoProperty, value);
    }

    public bool VideoMissing
    {
      get => (bool)GetValue(VideoMissingProperty);
      set => SetValue(VideoMissingProperty, value);
    }

    public bool ShowVideoPopup
    {
      get => (bool)GetValue(ShowVideoPopupProperty);
      set => SetValue(ShowVideoPopupProperty, value);
    }

    public bool ShowImagePopup
    {
      get => (bool)GetValue(ShowImagePopupProperty);
      set => SetValue(ShowImagePopupProperty, value);
    }

    public bool IsPaused
    {
      get => (bool)GetValue(IsPausedProperty);
      set => SetValue(IsPausedProperty, value);
    }

    /// <summary>
    /// Besides a real Data change, this is also called from OnMissingVideoWarningClicked with
    /// default arguments. In that case both values are null, so only the Image notification fires.
    /// </summary>
    private static void OnDataChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      var imageAndVideoEdit = (ImageAndVideoEdit)dependencyObject;

      if (dependencyPropertyChangedEventArgs.OldValue is UEbungsVorlageModel oldVal)
      {
        // This removes the same instance handler that was added earlier, so the old model lets go
        // of this control.
        oldVal.PropertyChanged -= imageAndVideoEdit.OnDataPropertyChanged;
      }

      if (dependencyPropertyChangedEventArgs.NewValue is UEbungsVorlageModel newVal)
      {
        newVal.PropertyChanged += imageAndVideoEdit.OnDataPropertyChanged;
      }

      // Raised even when the new value is null, so bindings on Image update when the model is
      // removed.
      imageAndVideoEdit.RaisePropertyChanged(nameof(Image));
    }

    /// <summary>
    /// Every change on the model, whatever property it names, is passed on as an Image change.
    /// </summary>
    private void OnDataPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      RaisePropertyChanged(nameof(Image));
    }

    

    private void OnRemove(object sender, RoutedEventArgs e)
    {
      // The answer is taken before BildImage1 is cleared, so it describes the content being
      // removed.
      var wasVideo = Data.QueryIfBild1IsVideo();

      Data.BildImage1 = null;
      Image = null;

      if (wasVideo)
      {
        RemoveVideo();
      }

      IsVideo = false;
    }

    private void OnLoad(object sender, RoutedEventArgs e)
    {
      var dialog = new OpenFileDialog
      {
        Filter = $"{Strings.General_FileFilter_BilderUndVideosFürÜbung}|{Strings.ImageAndVideoEdit_AlleDateien}",
        CheckFileExists = true
      };
      if (dialog.ShowDialog() == true)
      {
        LoadFromFile(dialog.FileName);
      }
    }

    /// <summary>
    /// Picks a branch from the file extension, ignoring case: .mp4 is loaded as a video and .png or
    /// .jpg as an image. Any other extension, for example .gif, changes nothing.
    /// </summary>
    private void LoadFromFile(string fileName)
    {
      if (Path.GetExtension(fileName).Equals(".mp4", StringComparison.OrdinalIgnoreCase))
      {
        var fileInfo = new VideoMetaData
        {
          FileName = fileName
        };
        var inputFile = new MediaFile
        {
          Filename = fileName
        };
        (string path, TimeSpan time)[] thumbnails;
        using (var engine = new Engine())
        {
          engine.GetMetadata(inputFile);

          // There is a single frame time, zero, so exactly one thumbnail, videothumb0.jpg, is made
          // in the temp folder.
          fileInfo.FrameTimes = new[] { TimeSpan.Zero };
          thumbnails = fileInfo.FrameTimes
            .Select((x, i) => (Path.Combine(Path.GetTempPath(), $"videothumb{i}.jpg"), x))
            .ToArray();
          // Leftover files from an earlier run are deleted first, so the bytes read below come
          // from this extraction.
          foreach ((string path, TimeSpan _) in thumbnails)
          {
            File.Delete(path);
          }

          foreach ((string path, TimeSpan seekTime) in thumbnails)
          {
            var outputFile = new MediaFile { Filename = path };
            var options = new ConversionOptions { Seek = seekTime };
            engine.GetThumbnail(inputFile, outputFile, options);
          }
        }

        // The thumbnail is read before the temp files are deleted. If extraction produced no file,
        // this read throws.
        Data.BildImage1 = File.ReadAllBytes(thumbnails[0].path);
        Data.MetaData = JsonConvert.SerializeObject(fileInfo);
        foreach ((string path, TimeSpan _) in thumbnails)
        {
          File.Delete(path);
        }

        // Overwrites any video already stored for this template.
        File.Copy(fileName, GetDataPath(), true);
        // A stale .mp4 copy must go. OnPlay only renames when no .mp4 exists, so it would
        // otherwise play the old video.
        var flv = Path.ChangeExtension(GetDataPath(), ".mp4");
        try
        {
          File.Delete(flv);
        }
        catch (Exception ex)
        {
          Log.Debug(ex, "Löschen von {Path} fehlgeschlagen.", flv);
        }

        IsVideo = true;
      }
      else if (Path.GetExtension(fileName).Equals(".png", StringComparison.OrdinalIgnoreCase)
               || Path.GetExtension(fileName).Equals(".jpg", StringComparison.OrdinalIgnoreCase))
      {
        // Replacing a video with an image also removes the video's metadata and files.
        var wasVideo = Data.QueryIfBild1IsVideo();

        Data.BildImage1 = File.ReadAllBytes(fileName);

        if (wasVideo)
        {
          RemoveVideo();
        }
        IsVideo = false;
      }
    }

    /// <summary>
    /// Builds the video folder path plus the upper-case text of the Guid, with no extension. When
    /// no Guid is given, it uses the current template's VorlageID.
    /// </summary>
    private string GetDataPath(Guid? guid = null)
    {
      return Path.Combine(App.GlobalModel.GetVideoPath(), (guid ?? Data.VorlageID).ToString().ToUpper());
    }

    /// <summary>
    /// MetaData decides the format. With no metadata, the image bytes are copied under the image
    /// name. With metadata, only the metadata, the thumbnail and the source template's ID are
    /// copied, and paste finds the video file on disk through that ID.
    /// </summary>
    private void OnCopy(object sender, RoutedEventArgs e)
    {
      try
      {
        if (Data?.MetaData == null)
        {
          if (Data?.BildImage1 != null)
          {
            System.Windows.Clipboard.SetData(IMAGE_CLIPBOARD_NAME, Data.BildImage1);
          }
        }
        else if (Data?.MetaData != null)
        {
          System.Windows.Clipboard.SetData(VIDEO_CLIPBOARD_NAME, new VideoInClipboard(Data.MetaData, Data.BildImage1, null, Data.VorlageID));
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Copy failed");
      }
    }

    /// <summary>
    /// Checked in this order: file drop list, then image data, then video data. Only the first
    /// dropped file is loaded.
    /// </summary>
    private void OnPaste(object sender, RoutedEventArgs e)
    {
      try
      {
        if (System.Windows.Clipboard.ContainsFileDropList())
        {
          var fileDropList = System.Windows.Clipboard.GetFileDropList();
          if (fileDropList.Count > 0)
          {
            LoadFromFile(fileDropList[0]);
          }
        }
        else if (System.Windows.Clipboard.ContainsData(IMAGE_CLIPBOARD_NAME))
        {
          var wasVideo = Data.QueryIfBild1IsVideo();

          // If the clipboard data is not a byte array, BildImage1 becomes null.
          Data.BildImage1 = System.Windows.Clipboard.GetData(IMAGE_CLIPBOARD_NAME) as byte[];

          if (wasVideo)
          {
            RemoveVideo();
          }
          IsVideo = false;
        }
        else if (System.Windows.Clipboard.ContainsData(VIDEO_CLIPBOARD_NAME))
        {
          if (System.Windows.Clipboard.GetData(VIDEO_CLIPBOARD_NAME) is VideoInClipboard o)
          {
            try
            {
              // The .mp4 name is tried first, because the source file carries that extension while
              // it is being played.
              var fileName = Path.ChangeExtension(GetDataPath(o.Guid), ".mp4");
              if (o.Guid != Data.VorlageID && File.Exists(fileName))
              {
                // An existing stored video of this template is overwritten; pasting into the same
                // template copies nothing.
                File.Copy(fileName, GetDataPath(), true);
              }
              else if (o.Guid != Data.VorlageID)
              {
                File.Copy(GetDataPath(o.Guid), GetDataPath(), true);
              }
              // The model is only updated after the file copy succeeds. If the copy throws,
              // BildImage1 and MetaData keep their old values.
              Data.BildImage1 = o.BildImage1;
              Data.MetaData = o.MetaData;
              IsVideo = true;
            }
            catch (Exception ex)
            {
              Log.Warning(ex, "Paste video failed");
              IsVideo = false;
            }
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "Paste failed");
      }
    }

    /// <summary>
    /// Renames the stored file to .mp4 so the media element gets an .mp4 source. If an .mp4 already
    /// exists, it is used as it is. A failed rename is logged and playback is still tried.
    /// </summary>
    private void OnPlay(object sender, RoutedEventArgs e)
    {
      var flv = Path.ChangeExtension(GetDataPath(), ".mp4");
      if (!File.Exists(flv))
      {
        try
        {
          File.Move(GetDataPath(), flv);
        }
        catch (Exception ex)
        {
          Log.Warning(ex, "Umbenennen von {GetDataPath} in {Path} fehlgeschlagen.", flv);
        }
      }
      _mediaElement.Source = new Uri(flv);

      // https://stackoverflow.com/questions/14749099/how-to-locate-the-screen-with-the-application-started
      var window = App.GlobalModel.MainWindow
                   ?? System.Windows.Application.Current.MainWindow
                   ?? System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault();
      // Without a window the popup keeps its previous placement and size.
      if (window == null)
      {
        Log.Warning("Target window not found");
      }
      else
      {
        // The popup covers the middle 80% of the screen holding the main window. Screen bounds are
        // in device pixels, so the corner and size are converted to WPF units. Example: a 1920x1080
        // screen gives offsets of 192 and 108 and a size of 1536x864.
        var screen = Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(window).Handle);
        var desktopBoundLocation = new System.Windows.Point(screen.Bounds.Left, screen.Bounds.Top);
        var source = System.Windows.PresentationSource.FromVisual(window);
        System.Windows.Media.Matrix m = source.CompositionTarget.TransformFromDevice;
        var transformedLocation = m.Transform(desktopBoundLocation);
        var transformedSize = m.Transform(new System.Windows.Vector(screen.Bounds.Width, screen.Bounds.Height));

        _videoPopup.HorizontalOffset = transformedLocation.X + transformedSize.X / 10;
        _videoPopup.VerticalOffset = transformedLocation.Y + transformedSize.Y / 10;
        _videoPopup.Width = transformedSize.X * 8 / 10;
        _videoPopup.Height = transformedSize.Y * 8 / 10;
      }

      ShowVideoPopup = true;
      _mediaElement.Play();
      IsPaused = false;
    }

    /// <summary>
    /// The media element is closed before renaming the file back to its extensionless name, undoing
    /// OnPlay's rename.
    /// </summary>
    private void OnVideoPopupMouseLeave(object sender, MouseEventArgs e)
    {
      _mediaElement.Close();
      ShowVideoPopup = false;
      var path = Path.ChangeExtension(GetDataPath(), ".mp4");
      try
      {
        File.Move(path, GetDataPath());
      }
      catch (Exception ex)
      {
        Log.Warning(ex, "Umbenennen von {Path} zurück fehlgeschlagen", path);
      }
    }

    /// <summary>
    /// Rewinds and plays again, so the video loops until the popup is left.
    /// </summary>
    private void OnVideoPopupMediaEnded(object sender, RoutedEventArgs e)
    {
      _mediaElement.Position = TimeSpan.Zero;
      _mediaElement.Play();
    }

    private void OnImagePopupMouseLeave(object sender, MouseEventArgs e)
    {
      ShowImagePopup = false;
    }

    /// <summary>
    /// A double-click plays a video, or shows a loaded image in its popup. With no image, nothing
    /// happens.
    /// </summary>
    private void OnImageDoubleClick(object sender, MouseButtonEventArgs e)
    {
      if (IsVideo)
      {
        OnPlay(null, null);
        return;
      }
      if (Image != null)
      {
        var window = App.GlobalModel.MainWindow
                     ?? System.Windows.Application.Current.MainWindow
                     ?? System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault();
        if (window == null)
        {
          Log.Warning("Target window not found");
        }
        else
        {
          var screen = Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(window).Handle);
          var desktopBoundLocation = new System.Windows.Point(screen.Bounds.Left, screen.Bounds.Top);
          var source = System.Windows.PresentationSource.FromVisual(window);
          System.Windows.Media.Matrix m = source.CompositionTarget.TransformFromDevice;
          var transformedLocation = m.Transform(desktopBoundLocation);
          var transformedSize = m.Transform(new System.Windows.Vector(screen.Bounds.Width, screen.Bounds.Height));

          // Same centred 80% placement as the video popup in OnPlay.
          _imagePopup.HorizontalOffset = transformedLocation.X + transformedSize.X / 10;
          _imagePopup.VerticalOffset = transformedLocation.Y + transformedSize.Y / 10;
          _imagePopup.Width = transformedSize.X * 8 / 10;
          _imagePopup.Height = transformedSize.Y * 8 / 10;
        }
        ShowImagePopup = true;
      }
    }

    private void OnPause(object sender, RoutedEventArgs e)
    {
      _mediaElement.Pause();
      // IsPaused tracks the player state, and OnContinue resets it.
      IsPaused = true;
    }

    private void OnContinue(object sender, RoutedEventArgs e)
    {
      _mediaElement.Play();
      IsPaused = false;
    }

    private void OnMissingVideoWarningClicked(object sender, RoutedEventArgs e)
    {
      var dialog = new VideoDownloadHintDialog
      {
        DataContext = new VideoDownloadHintViewModel(null)
      };
      dialog.ShowDialog();
      // Refreshes the Image binding after the dialog closes, without changing the model
      // subscription.
      OnDataChanged(this, default);
    }

    /// <summary>
    /// Clears MetaData and deletes both the extensionless and the .mp4 video file. Delete errors
    /// are only logged, so removal still finishes.
    /// </summary>
    private void RemoveVideo()
    {
      Data.MetaData = null;
      var fileName = GetDataPath();
      try
      {
        File.Delete(fileName);
      }
      catch (Exception ex)
      {
        Log.Debug(ex, "Löschen von {Path} fehlgeschlagen.", fileName);
      }
      var fileName2 = Path.ChangeExtension(fileName, ".mp4");
      try
      {
        File.Delete(fileName2);
      }
      catch (Exception ex)
      {
        Log.Debug(ex, "Löschen von {Path} fehlgeschlagen.", fileName2);
      }
    }

    /// <summary>
    /// Marked serializable so the clipboard can carry it. It holds the metadata, the thumbnail and
    /// the ID of the template the video came from.
    /// </summary>
    [Serializable] 
    private class VideoInClipboard
    {
      public VideoInClipboard(string metaData, byte[] bildImage1, byte[] bildImage2, Guid guid)
      {
        MetaData = metaData;
        BildImage1 = bildImage1;
        Guid = guid;
      }

      public string MetaData { get; }
      public byte[] BildImage1 { get; }
      public Guid Guid { get; }
    }
  }

}
