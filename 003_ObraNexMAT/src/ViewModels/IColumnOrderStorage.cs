namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// Receives visible column moves so the column order can be stored.
    /// </summary>
    public interface IColumnOrderStorage
    {
        /// <param name="oldIndex">The previous position of the visible column.</param>
        /// <param name="newIndex">The visible columns new position.</param>
        void VisibleIndexChanged(int oldIndex, int newIndex);
    }
}
