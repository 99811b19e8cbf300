/*
 * Holds one week's row of a target-versus-actual comparison: the target and actual WeekStateModel,
 * a header and two side texts, a highlight flag and a color. The properties are plain
 * pass-throughs to the fields, with no change notification.
 */
using DevExpress.Mvvm;
using System;

namespace ObraNex.MAT.Models.Training
{
    public class WeekCompareDataContainer
    {
        public WeekCompareDataContainer()
        {
            // Creates a command whose action is empty. The property is get-only, so this
            // constructor is its only source.
            GoToWeekCommand = new DelegateCommand(() => { });
        }
        public DelegateCommand GoToWeekCommand { get; }
        DateTime _weekStart;
        string _headerText = "";
        string _extraTextLeft = "";
        string _extraTextRigth = "";
        WeekStateModel _sollWerte;
        WeekStateModel _istWerte;
        bool _highLight = false;
        System.Windows.Media.Color _weekColor;
        /// <summary>
        /// Copies the week start, the texts, the highlight flag and the two WeekStateModel
        /// references, which stay shared with wc. WeekColor keeps its default and GoToWeekCommand
        /// stays null, since this constructor does not create one. A null wc leaves every field at
        /// its initializer.
        /// </summary>
        public WeekCompareDataContainer(WeekCompareDataContainer wc)
        {
            if (wc == null)
                return;
            _weekStart = wc.WeekStart;
            _sollWerte = wc.SollWerte;
            _istWerte = wc.IstWerte;
            _headerText = wc.HeaderText;
            _extraTextLeft = wc.ExtraTextLeft;
            _extraTextRigth = wc.ExtraTextRigth;
            _highLight = wc.HighLight;
        }


        public DateTime WeekStart
        {
            get => _weekStart;
            set
            {
                _weekStart = value;
            }
        }
        public WeekStateModel SollWerte
        {
            get => _sollWerte;
            set
            {
                _sollWerte = value;
            }
        }
        public WeekStateModel IstWerte
        {
            get => _istWerte;
            set
            {
                _istWerte = value;
            }
        }
        public string HeaderText
        {
            get => _headerText;
            set
            {
                _headerText = value;
            }
        }
        public string ExtraTextLeft
        {
            get => _extraTextLeft;
            set
            {
                _extraTextLeft = value;
            }
        }
        public string ExtraTextRigth
        {
            get => _extraTextRigth;
            set
            {
                _extraTextRigth = value;
            }
        }
        public bool HighLight
        {
            get => _highLight;
            set
            {
                _highLight = value;
            }
        }
        public System.Windows.Media.Color WeekColor
        {
            get => _weekColor;
            set => _weekColor = value;
        }

    }
}
