/*
 * Holds a summary of an exercise entry: up to two value units, an extra number and an extra text,
 * each with a display name. It turns them into either a one-line text or a list of labeled
 * columns. getShortText and GetSpalten read the same fields but rename and scale entries
 * differently, and add sums the numbers of another container of the same category into this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Models
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class UebungShortInfoContainer
    {
        private Guid _katID = Guid.Empty;
        private Belastungsbereich _usedBelastungsbereich;
        private string _nameWE1 = string.Empty;
        private string _nameWE2 = string.Empty;
        private string _nameZusNr = string.Empty;
        private string _nameZusText = string.Empty;
        private string _name = string.Empty;
        private int _weType;
        private int _darstellung;
        private int _tEDarstellung;
        private double _werteinheiten;
        private double _we1;
        private double _we2;
        private double _zusNr;
        private string _zusTxt = string.Empty;
        private string _shortText = string.Empty;

        #region Properties

        public Guid KatID
        {
            get => _katID;
            set => _katID = value;
        }

        public Belastungsbereich UsedBelastungsbereich
        {
            get => _usedBelastungsbereich;
            set => _usedBelastungsbereich = value;
        }

        public int WeType
        {
            get => _weType;
            set => _weType = value;
        }

        public int Darstellung
        {
            get => _darstellung;
            set => _darstellung = value;
        }

        public int TEDarstellung
        {
            get => _tEDarstellung;
            set => _tEDarstellung = value;
        }

        public double Werteinheiten
        {
            get => _werteinheiten;
            set => _werteinheiten = value;
        }

        public string NameWE1
        {
            get => _nameWE1;
            set => _nameWE1 = value;
        }

        public string NameWE2
        {
            get => _nameWE2;
            set => _nameWE2 = value;
        }

        public string NameZusNr
        {
            get => _nameZusNr;
            set => _nameZusNr = value;
        }

        public string NameZusText
        {
            get => _nameZusText;
            set => _nameZusText = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public double We1
        {
            get => _we1;
            set => _we1 = value;
        }

        public double We2
        {
            get => _we2;
            set => _we2 = value;
        }

        public double ZusNr
        {
            get => _zusNr;
            set => _zusNr = value;
        }

        public string ZusTxt
        {
            get => _zusTxt;
            set => _zusTxt = value;
        }

        public string ShortText
        {
            get => _shortText;
            set => _shortText = value;
        }

        public IReadOnlyList<(string, double)> Spalten { get; set; }

        public int Maximalpuls { get; set; }

        #endregion

        /// <summary>
        /// Builds the text in three appending steps: the value units, then the extra number, then
        /// the extra text; sel 0 selects the plain form and any other value selects the pulse-aware
        /// form.
        /// </summary>
        public string getShortText(int sel = 0)
        {
            var ret = string.Empty;

            #region Concat with WE info

            if (!string.IsNullOrEmpty(_nameWE1))
            {
                ret += string.Format(Strings.UebungShortInfoContainer_getShortText_ValueAndName, _we1, _nameWE1);
            }
            if (!string.IsNullOrEmpty(_nameWE2))
            {
                ret += string.Format(Strings.UebungShortInfoContainer_getShortText_ValueAndName, _we2, _nameWE2);
            }

            #endregion

            #region Concat with name and number of zusNr

            if (sel == 0)
            {
                // The extra number is left out entirely in HohleNurNameUndZusTxt mode, where the
                // text step below shows name and text instead.
                if (!string.IsNullOrEmpty(_nameZusNr) && _darstellung != (int)tabData.TEDarstellung.HohleNurNameUndZusTxt)
                {
                    // For Strings.Ausdauer or Strings.Ausrüstung, values above zero are divided by
                    // 60 and shown with the minutes label, so 900 gives 15; zero or negative
                    // values print unchanged with their own name.
                    ret = _zusNr > 0 && (_nameZusNr == Strings.Ausdauer || _nameZusNr == Strings.Ausrüstung) ? ret + string.Format(Strings.UebungShortInfoContainer_getShortText_ValueAndName, _zusNr / 60, Strings.UebungShortInfoContainer_getShortText_Minuten) : ret + string.Format(Strings.UebungShortInfoContainer_getShortText_ValueAndName, _zusNr, _nameZusNr);
                }
            }
            else
            {
                // Any non-zero sel lands here; a name containing Strings.Puls turns the entry into
                // a pulse range and requires UsedBelastungsbereich to be set, since its bounds are
                // read without a null check.
                if (_nameZusNr != null && _nameZusNr.Contains(Strings.Puls))
                {
                    if (Maximalpuls != 0)
                    {
                        // With a maximum given, the bounds are taken as percentages of it: min 60,
                        // max 80 and Maximalpuls 200 give 120 and 160.
                        ret += string.Format(Strings.UebungShortInfoContainer_getShortText_PulsAbsolut, _usedBelastungsbereich.ZusatzEingabeNumMin * Maximalpuls / 100, _usedBelastungsbereich.ZusatzEingabeNumMax * Maximalpuls / 100);
                    }
                    else
                    {
                        // With Maximalpuls 0 the stored percentage bounds are shown as they are
                        // through the relative format.
                        ret += string.Format(Strings.UebungShortInfoContainer_getShortText_PulsRelativ, _usedBelastungsbereich.ZusatzEingabeNumMin, _usedBelastungsbereich.ZusatzEingabeNumMax);
                    }

                }
                else
                {
                    // Unlike the plain form, this branch appends the number whatever the display
                    // mode.
                    if (_nameZusNr != null && _nameZusNr != string.Empty)
                    {
                        ret += string.Format(Strings.UebungShortInfoContainer_getShortText_ValueAndName, _zusNr, _nameZusNr);
                    }
                }
            }

            #endregion

            #region Concat with name and text of zusText

            // Name and extra text are added only when the display mode is HohleNurNameUndZusTxt.
            if (_darstellung == (int)tabData.TEDarstellung.HohleNurNameUndZusTxt)
            {
                if (!string.IsNullOrEmpty(_nameZusText))
                {
                    if (!string.IsNullOrEmpty(_zusTxt))
                    {
                        ret += string.Format(Strings.UebungShortInfoContainer_getShortText_ZusatzNameUndText, _nameZusText, _zusTxt);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(_zusTxt))
                    {
                        // A text without its own name is dropped for pulse entries and otherwise
                        // appended with a trailing space.
                        if (_nameZusNr == null || !_nameZusNr.Contains(Strings.Puls))
                        {
                            ret += _zusTxt + " ";
                        }
                    }
                }
            }

            #endregion

            return ret;
        }

        /// <summary>
        /// Returns (label, value) pairs for table columns; unlike getShortText it ignores the
        /// display mode and the extra text.
        /// </summary>
        public IReadOnlyList<(string, double)> GetSpalten()
        {
            var ret = new List<(string, double)>();

            if (!string.IsNullOrEmpty(_nameWE1))
            {
                var nameWe1 = _nameWE1;
                // Two unit names are swapped for their column labels: Strings.Übungsreihe becomes
                // Strings.Wiederholungen and Strings.Eindrücke becomes Strings.Eindruck.
                if (nameWe1 == Strings.Übungsreihe)
                {
                    nameWe1 = Strings.Wiederholungen;
                }
                if (nameWe1 == Strings.Eindrücke)
                {
                    nameWe1 = Strings.Eindruck;
                }

                ret.Add((nameWe1, _we1));
            }

            if (!string.IsNullOrEmpty(_nameWE2))
            {
                ret.Add((_nameWE2, _we2));
            }

            // Whitespace-only names count as empty here, and pulse entries get no column.
            if (!string.IsNullOrWhiteSpace(_nameZusNr))
            {
                if (!_nameZusNr.Contains(Strings.Puls))
                {
                    if (_nameZusNr == Strings.Ausdauer || _nameZusNr == Strings.Ausrüstung)
                    {
                        // Divided by 60 without the positive check that getShortText applies, and
                        // labeled Strings.Eindruck instead of the original name.
                        ret.Add((Strings.Eindruck, _zusNr / 60));
                    }
                    else
                    {
                        ret.Add((_nameZusNr, _zusNr));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Merges another entry of the same category into this one and returns this, so calls can
        /// chain; a null or different-category argument leaves it unchanged.
        /// </summary>
        public UebungShortInfoContainer add(UebungShortInfoContainer cont)
        {
            if (cont == null)
            {
                return this;
            }

            if (cont.KatID != _katID)
            {
                return this;
            }

            // Names are joined with a comma, so an empty name gives ", B"; We1, We2, ZusNr and
            // Werteinheiten are summed (We1 3 plus 2 gives 5), while every other field keeps this
            // instance's value.
            _name = _name + ", " + cont.Name;
            _we1 = _we1 + cont.We1;
            _we2 = _we2 + cont.We2;
            _zusNr = _zusNr + cont.ZusNr;
            _werteinheiten = _werteinheiten + cont.Werteinheiten;

            return this;
        }
    }

    internal static class tabData
    {
        /// <summary>Kategorien.Darstellung and getShortText selections; HohleNurNameUndZusTxt shows only name and extra text.</summary>
        internal enum TEDarstellung
        {
            HohleNurNameUndZusTxt = 2
        }
    }
}
