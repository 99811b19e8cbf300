/*
 * Holds the content and owner shown in a detail window, with a title that changes depending on
 * whether an owner is set. Changing Owner also announces Title, so a bound title follows the
 * owner.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    class DetailWindowViewModel : BindableBase
    {
        private object _content;
        private IDetailWindowOwner _owner;

        public DetailWindowViewModel(IDetailWindowOwner owner)
        {
            _owner = owner;
            // Closing is routed to the static AspectSelectionViewModel.DetailWindowClosed, not to
            // this instance.
            ClosedCommand = new DelegateCommand(AspectSelectionViewModel.DetailWindowClosed);
        }

        public DelegateCommand ClosedCommand { get; }

        [SuppressMessage("ReSharper", "NonLocalizedString")]
        public string Title => Owner == null
            ? Strings.DetailWindowViewModel_Title_OhneOwner
            : string.Format(Strings.DetailWindowViewModel_Title_MitOwner, _owner.Name);

        public object Content
        {
            get { return _content; }
            set { SetValue(ref _content, value); }
        }

        public IDetailWindowOwner Owner
        {
            get { return _owner; }
            set
            {
                // Title is re-announced only when SetValue reports an actual change of owner.
                if (SetValue(ref _owner, value))
                {
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }
    }
}
