// Stand-in for GongSolutions.Wpf.DragDrop: the drag/drop handler contracts and default handlers that move items inside a bound list, written from the project's callers.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        object DataObject { get; set; }
        DragDropEffects Effects { get; set; }
        object SourceItem { get; }
        IEnumerable SourceCollection { get; }
    }

    public interface IDropInfo
    {
        object Data { get; }
        IDragInfo DragInfo { get; }
        IEnumerable TargetCollection { get; }
        int InsertIndex { get; }
        DragDropEffects Effects { get; set; }
    }

    public interface IDragSource
    {
        void StartDrag(IDragInfo dragInfo);
        bool CanStartDrag(IDragInfo dragInfo);
    }

    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    public class DefaultDragHandler : IDragSource
    {
        public virtual bool CanStartDrag(IDragInfo dragInfo) => dragInfo.SourceItem != null;

        public virtual void StartDrag(IDragInfo dragInfo)
        {
            dragInfo.DataObject = dragInfo.SourceItem;
            dragInfo.Effects = dragInfo.SourceItem != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
        }
    }

    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
            if (!(dropInfo.TargetCollection is IList target) || target.IsReadOnly || dropInfo.Data == null)
                dropInfo.Effects = DragDropEffects.None;
            else
                dropInfo.Effects = ReferenceEquals(dropInfo.DragInfo?.SourceCollection, target) ? DragDropEffects.Move : DragDropEffects.Copy;
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
            if (!(dropInfo.TargetCollection is IList target) || dropInfo.Data == null)
                return;
            int index = dropInfo.InsertIndex;
            if (ReferenceEquals(dropInfo.DragInfo?.SourceCollection, target))
            {
                int oldIndex = target.IndexOf(dropInfo.Data);
                if (oldIndex >= 0)
                {
                    target.RemoveAt(oldIndex);
                    if (oldIndex < index)
                        index--;
                }
            }
            target.Insert(System.Math.Max(0, System.Math.Min(index, target.Count)), dropInfo.Data);
        }
    }
}

namespace GongSolutions.Wpf.DragDrop.Utilities
{
    internal static class NamespaceAnchor { }
}
