/*
 * Base for diagrams that keep two point lists, IstPoints and SollPoints, and derive a legend from
 * them. LegendItems is rebuilt on each read from IstPoints if it has any entries, otherwise from
 * SollPoints. Each point becomes one legend entry carrying its formatted share and name, a brush
 * of its colour, and its info.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    public abstract class KategorieverteilungBaseViewModel : DiagramWithHeaderViewModel
    {
        #region Properties

        /// <summary>
        /// Both lists are created with the object and cannot be reassigned, so callers fill them in
        /// place and the derived properties read what was added.
        /// </summary>
        public List<KategorieverteilungDataPoint> IstPoints { get; } = new List<KategorieverteilungDataPoint>();
        public List<KategorieverteilungDataPoint> SollPoints { get; } = new List<KategorieverteilungDataPoint>();

        public bool HasIstPoints => IstPoints?.Any() ?? false;
        public bool HasSollPoints => SollPoints?.Any() ?? false;

        /// <summary>
        /// Each read builds a new collection with new brushes. The result is null when both lists
        /// are empty.
        /// </summary>
        public ObservableCollection<KategorieVerteilungLegendItemViewModel> LegendItems => CreateLegendItems();

        #endregion

        #region Methods

        protected KategorieverteilungBaseViewModel()
        {
        }

        ObservableCollection<KategorieVerteilungLegendItemViewModel> CreateLegendItems()
        {
            if (HasIstPoints)
                return CreateLegendItemsForPoints(IstPoints);
            else if (HasSollPoints)
                return CreateLegendItemsForPoints(SollPoints);
            return null;
        }

        #endregion

        #region Static Methods

        static ObservableCollection<KategorieVerteilungLegendItemViewModel> CreateLegendItemsForPoints(List<KategorieverteilungDataPoint> points)
        {
            ObservableCollection<KategorieVerteilungLegendItemViewModel> legendItems = new ObservableCollection<KategorieVerteilungLegendItemViewModel>();
            foreach (KategorieverteilungDataPoint point in points)
            {
                KategorieVerteilungLegendItemViewModel legendItem = new KategorieVerteilungLegendItemViewModel
                {
                    TitleText = String.Format(Strings.KategorieverteilungBaseViewModel_Legende, point.Anteil.ToString("0.0").PadLeft(4), point.Name),
                    TitleTextBrush = new SolidColorBrush(point.Farbe),
                    Info = point.Info
                };
                legendItems.Add(legendItem);
            }
            return legendItems;
        }

        #endregion
    }
}
