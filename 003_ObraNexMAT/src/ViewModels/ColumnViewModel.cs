using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// One column of the action table; a move of the visible column is reported to the owner so
    /// the order can be stored.
    /// </summary>
    public class ColumnViewModel : BindableBase
    {
        private readonly IColumnOrderStorage _owner;
        private int _visibleIndex;
        private bool _isSelected;

        public ColumnViewModel(int visibleIndex, IColumnOrderStorage owner)
        {
            _visibleIndex = visibleIndex;
            _owner = owner;
        }

        public string FieldName { get; set; }
        public string Header { get; set; }
        public string ProfilHeader { get; set; }
        public SettingsType Settings { get; set; }
        public bool ReadOnly { get; set; } = true;
        public bool CanSelect { get; set; } = true;
        public int ArrayDataIndex { get; set; } = -1;
        public int ClickCount { get; set; }

        /// <summary>
        /// Subtitle of the profile diagram: the profile header where one is given, else the column
        /// header.
        /// </summary>
        public string DiagrammSubTitle => ProfilHeader ?? Header;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetValue(ref _isSelected, value);
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                var oldIndex = _visibleIndex;
                if (SetValue(ref _visibleIndex, value))
                    _owner?.VisibleIndexChanged(oldIndex, value);
            }
        }
    }
}
