/*
 * A WPF user control that shows one image belonging to a bound UEbungsVorlageModel and, on
 * double-click, enlarges it in a popup. Its state lives in dependency properties, so the XAML and
 * the owning view exchange values through bindings. When Data is replaced, the control moves its
 * PropertyChanged subscription from the old model to the new one. The double-click handler finds a
 * window, picks the screen that window is on, and sizes and places the popup on that screen before
 * raising ShowImagePopup, which the mouse-leave handler clears again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using Serilog;
using ObraNex.MAT.Models;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using MessageBox = System.Windows.MessageBox;
using Screen = System.Windows.Forms.Screen;
using UserControl = System.Windows.Controls.UserControl;

namespace ObraNex.MAT.Views
{
	/// <summary>
	/// Interaction logic for ImageAndNoVideoEdit.xaml
	/// </summary>
	public partial class ImageAndNoVideoEdit : UserControl
	{
		/// <summary>
		/// OnDataChanged runs on every change of Data, including the first assignment (old value
		/// null) and clearing it (new value null).
		/// </summary>
		public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(UEbungsVorlageModel), typeof(ImageAndNoVideoEdit), new FrameworkPropertyMetadata(null, OnDataChanged));
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ImageAndNoVideoEdit), new PropertyMetadata(false));
		/// <summary>
		/// Binds two-way by default, so a binding on IsActive without an explicit mode also writes
		/// changes back to its source.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(ImageAndNoVideoEdit), new FrameworkPropertyMetadata(false){BindsTwoWayByDefault = true});
        /// <summary>
        /// The double-click handler only opens the popup while this is non-null.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(BitmapImage), typeof(ImageAndNoVideoEdit), new PropertyMetadata(null));

		/// <summary>
		/// Setting this to true is what makes the image popup appear; the double-click handler sets
		/// it last, after placement and size are set.
		/// </summary>
		public static readonly DependencyProperty ShowImagePopupProperty = DependencyProperty.Register("ShowImagePopup", typeof(bool), typeof(ImageAndNoVideoEdit), new PropertyMetadata(false));
		private const string IMAGE_CLIPBOARD_NAME = "Bild";

        public UEbungsVorlageModel Data

        {
            get { return (UEbungsVorlageModel)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }
        

        public BitmapImage Image
        {
            get { return (BitmapImage)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }


        public bool ShowImagePopup
		{
			get { return (bool)GetValue(ShowImagePopupProperty); }
			set { SetValue(ShowImagePopupProperty, value); }
		}

		public ImageAndNoVideoEdit()
		{
			InitializeComponent();
		}

		private static void OnDataChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
		{
			ImageAndNoVideoEdit view = (ImageAndNoVideoEdit)dependencyObject;

			void HandleDataChanged(object sender, PropertyChangedEventArgs args)
			{
			}

			// The type checks skip the null side, so a first assignment only subscribes and
			// clearing Data only unsubscribes.
			if (dependencyPropertyChangedEventArgs.OldValue is UEbungsVorlageModel oldValue)
			{
				oldValue.PropertyChanged -= HandleDataChanged;
			}

			if (dependencyPropertyChangedEventArgs.NewValue is UEbungsVorlageModel newValue)
			{
				newValue.PropertyChanged += HandleDataChanged;
			}
		}

		private void OnRemove(object sender, RoutedEventArgs e)
		{

		}

		private void OnLoad(object sender, RoutedEventArgs e)
		{
			
		}

		private void OnCopy(object sender, RoutedEventArgs e)
		{
		}

		private void OnPaste(object sender, RoutedEventArgs e)
		{
			// Pasting is ignored unless the control is active.
			if (!IsActive)
				return;
		}

		private void OnImagePopupMouseLeave(object sender, MouseEventArgs e)
		{
			// Closes the enlarged view as soon as the pointer leaves the popup.
			ShowImagePopup = false;
		}

		private void OnImageDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (IsActive)
			{
				if (Image != null)
				{
					// Prefers the application's own main window, then WPF's main window, then the
					// first open window.
					Window window = App.GlobalModel.MainWindow ?? Application.Current.MainWindow;
					if (window == null)
						foreach (Window w in Application.Current.Windows)
						{
							window = w;
							break;
						}

					// Without a window there is no screen to measure, so the popup stays closed
					// and only a warning is logged.
					if (window == null)
					{
						Log.Warning("Could not find an active window that is used to determine the display to show the image.");
						return;
					}
					var screen = Screen.FromHandle(new WindowInteropHelper(window).Handle);
					Point dest;
					// Screen bounds are in physical pixels, while absolute popup placement uses
					// device-independent units. This matrix converts the screen's top-left corner
					// and size into those units.
					Matrix m = PresentationSource.FromVisual((Visual)window).CompositionTarget.TransformFromDevice;
					dest = m.Transform(new Point(screen.Bounds.Left, screen.Bounds.Top));
					Vector size = m.Transform(new Vector(screen.Bounds.Width, screen.Bounds.Height));
					// The popup starts one fifth in from the left and top edges, and its width and
					// height are four fifths of the screen's. For example, with a 1920x1080 screen
					// at origin (0,0) and 150% scaling, size becomes 1280x720, so the offsets are
					// 256 and 144 and the popup is 1024x576. Its right and bottom edges therefore
					// sit exactly on the screen edges.
					_imagePopup.HorizontalOffset = dest.X + size.X / 5;
					_imagePopup.VerticalOffset = dest.Y + size.Y / 5;
					_imagePopup.Width = size.X * 4 / 5;
					_imagePopup.Height = size.Y * 4 / 5;
					ShowImagePopup = true;
				}
			}
		}

	}
}
