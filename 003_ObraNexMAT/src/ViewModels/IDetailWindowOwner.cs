/*
 * Pairs a manager that shows detail-window content and reports open or active state with an owner
 * known only by Name.
 */
namespace ObraNex.MAT.ViewModels
{
    internal interface IDetailWindowManager
    {
        void ShowDetailWindow(object content);
        object DetailWindowContent { get; }
        bool IsDetailWindowActive { get; }
        bool IsDetailWindowOpen { get; }
    }
    internal interface IDetailWindowOwner
    {
        string Name { get; }
    }
}
