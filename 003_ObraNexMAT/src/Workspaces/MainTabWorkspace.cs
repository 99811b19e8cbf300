/*
 * View model for one tab of a workspace. It carries the tab's title, tooltip, icon, column span
 * and the view model shown inside the tab, and it raises PropertyChanged when a display property
 * changes through its setter. Opening and closing go through the IWorkspace in TheWorkspace, which
 * must be set before IsOpen is set to true or CloseWorkspace is called. Setting IsOpen to true
 * asks the workspace to open only this tab, and CloseWorkspace asks it to close this tab. Setting
 * IsOpen to false only clears the local flag.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.ViewModels;
using System.Windows.Media;

namespace ObraNex.MAT.Workspaces
{
    // Lösung aus:
    // www.codeproject.com/Articles/428697/A-Simple-MVVM-Example-with-WPF-TabControl
    // Konzept:
    // - jede Ansicht ist per checkbox ein-/ausblendbar
    // - ausgeblendete Ansicht wird in ihrem Zustand gesichert
    // - eingeblendete Ansicht wird in ihrem vorherigen Zustand dargestellt
    //-----------------------------------------------------------------
    public class MainTabWorkspace : ViewModelBase, IWorkspaceViewModel
    { // herleitung aus ViewModelBase implementiert das Interface PropertyChanged

        private int _columnSpan;
        /// <summary>
        /// Every display property is set here and nowhere else, because their setters are private,
        /// so a tab's title, tooltip, icon and span stay fixed after construction.
        /// </summary>
        public MainTabWorkspace(
            string tabTitle,
            string tabToolTip,
            ImageSource tabIcon,
            int columnSpan,
            ViewModelBase viewViewModel)
        {
            TabTitle = tabTitle;
            TabToolTip = tabToolTip;
            if (tabIcon != null)
            { TabIcon = tabIcon; }
            else
            { TabIcon = null; }
            // Written straight to the field, so no ColumnSpan change notification is raised during
            // construction.
            _columnSpan = columnSpan;
            TabViewModel = viewViewModel;
        }

        private string _tabTitle;
        /// <summary>
        /// Returns the tab's title
        /// </summary>
        //------------------------
        public string TabTitle
        {
            get { return _tabTitle; }
            private set
            {
                // Strings are compared by value, so assigning an equal title raises no
                // notification.
                if (value != _tabTitle)
                {
                    _tabTitle = value;
                    RaisePropertyChanged("TabTitle");
                }
            }
        }

        private string _tabToolTip;
        /// <summary>
        /// Returns the tab's tool tip
        /// </summary>
        //------------------------
        public string TabToolTip
        {
            get { return _tabToolTip; }
            private set
            {
                if (value != _tabToolTip)
                {
                    _tabToolTip = value;
                    RaisePropertyChanged("TabToolTip");
                }
            }
        }

        private ImageSource _tabIcon;
        /// <summary>
        /// Returns the tab's icon
        /// </summary>
        //------------------------
        public ImageSource TabIcon
        {
            get { return _tabIcon; }
            private set
            {
                // ImageSource is compared by reference, so an equal but distinct image object
                // still raises a notification.
                if (value != _tabIcon)
                {
                    _tabIcon = value;
                    RaisePropertyChanged("TabIcon");
                }
            }
        }

        public int ColumnSpan
        {
            get { return _columnSpan; }
            private set
            {
                if (value != _columnSpan)
                {
                    _columnSpan = value;
                    RaisePropertyChanged("ColumnSpan");
                }
            }
        }

        // wer ist der jeweilige Ansprechpartner für die einzelnen Ansichten?
        //-------------------------------------------------------------------
        public ViewModelBase TabViewModel { get; set; }

        #region IWorkspaceViewModel Members
        // Spezifische Eigeinschaften 
        //==========================
        private bool _isOpened;
        /// <summary>
        /// Backing flag that IsOpen reads; changing it raises no PropertyChanged event.
        /// </summary>
        public bool IsOpened
        {
            get { return _isOpened; }
            set
            {
                if (_isOpened != value)
                { _isOpened = value; }
            }
        }

        /// <summary>
        /// Setting this to true does not set IsOpened here; the flag changes only if OpenOnly
        /// changes it.
        /// </summary>
        public bool IsOpen
        {
            get { return IsOpened; }
            set
            {
                if (value)
                { TheWorkspace.OpenOnly(this); }
                else
                { IsOpened = value; }
            }
        }

        /// <summary>
        /// Delegates to the workspace's SafeCloseOnly for this tab; TheWorkspace must already be
        /// assigned.
        /// </summary>
        public void CloseWorkspace()
        { TheWorkspace.SafeCloseOnly(this); }

        // es gibt nur einen einzigen Workspace
        //=====================================
        public IWorkspace TheWorkspace { get; set; }
        #endregion IWorkspaceViewModel Members
    }
}
