namespace ObraNex.MAT.Workspaces
{
    /// <summary>The one workspace that opens and closes the tabs.</summary>
    public interface IWorkspace
    {
        void OpenOnly(IWorkspaceViewModel workspaceViewModel);
        void SafeCloseOnly(IWorkspaceViewModel workspaceViewModel);
    }

    public interface IWorkspaceViewModel
    {
        bool IsOpened { get; set; }
        bool IsOpen { get; set; }
        void CloseWorkspace();
        IWorkspace TheWorkspace { get; set; }
    }
}
