/*
 * Holds one calendar entry's display flags, its offset and duration in seconds, its colour and an
 * untyped Data payload; copy and the copy constructor duplicate it field by field. Only IsSelected
 * raises property-change notification through BindableBase, so bindings to the other properties do
 * not refresh when those properties change.
 */
using System;
using DevExpress.Mvvm;

namespace ObraNex.MAT.Kalender {
    public class TerminEintrag : BindableBase {
        private string _name;
        private string _beschreibung;
        private bool _showEmpty;
        private bool _isDragable;
        private bool _isSelected;
        private Int32 _terminOrderTime;
        private Int32 _terminDuration;
        private bool _fixeZeit;
        private Int32 _terminColor;
        private object _data;
        public TerminEintrag() {
            _isDragable = true;
            _terminColor = 3;
        }

        public TerminEintrag(TerminEintrag te) {
            _isDragable = true;
            // Colour 2 survives only when te is null; otherwise copy overwrites it with te's
            // colour.
            _terminColor = 2;
            copy(te);
        }

        /// <summary>
        /// Always builds a base TerminEintrag, even when called on a subclass instance.
        /// </summary>
        public TerminEintrag Clone() => new TerminEintrag(this);

        /// <summary>
        /// IsSelected is not copied, and Data is assigned by reference, so both entries share the
        /// same payload object.
        /// </summary>
        public void copy(TerminEintrag te) {
            if (te == null)
                return;
            _showEmpty = te.ShowEmpty;
            _isDragable = te._isDragable;
            _name = te.Name;
            _beschreibung = te.Beschreibung;
            _terminOrderTime = te.TerminOrderTime;
            _terminDuration = te.TerminDuration;
            _fixeZeit = te.FixerZeit;
            _terminColor = te.TerminColor;
            _data = te.Data;
        }

        public string Name {
            get => _name;
            set => _name = value;
        }

        public string Beschreibung {
            get => _beschreibung;
            set => _beschreibung = value;
        }

        public bool ShowEmpty {
            get => _showEmpty;
            set => _showEmpty = value;
        }

        public bool IsDragable {
            get => _isDragable;
            set => _isDragable = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TerminEintrag"/> is selected.
        /// Wird zur Anzeige der Einrahmung verwendet
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected {
            get => _isSelected;
            set {
                SetValue(ref _isSelected, value, nameof(IsSelected));
            }
        }

        /// <summary>
        /// Seconds after the start of the day, as KalenderTermin reads and writes it.
        /// </summary>
        public Int32 TerminOrderTime {
            get => _terminOrderTime;
            set => _terminOrderTime = value;
        }

        public Int32 TerminDuration {
            get => _terminDuration;
            set {
                _terminDuration = value;
                // Zero and negative durations are stored as 0, so −5 becomes 0.
                if (_terminDuration < 1)
                    _terminDuration = 0;
            }
        }

        public bool FixerZeit {
            get => _fixeZeit;
            set => _fixeZeit = value;
        }

        public Int32 TerminColor {
            get => _terminColor;
            set => _terminColor = value;
        }

        public object Data {
            get => _data;
            set => _data = value;
        }
    }
}
