using System.Collections.Generic;
using System.Collections.Specialized;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig
    {
        /// <summary>
        /// Kinds of series an XY scatter chart draws (the chart's subtype index).
        /// </summary>
        public enum E_SubtypeChart
        {
            Scatter,
            Line
        }

        private int m_iSeriesIndex = -1;
        private List<object> m_toLog = new List<object>();
        private Serie m_selectedSerie;
        // False while the chart resets its selected series in code, so that reset records no change.
        private bool m_bCanChanging = true;
        private bool m_bRemovingChangingCategory;
        private bool categoriesUpdated;

        void CategoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("Categories");
            if (e.NewItems != null)
            {
                foreach (object obj in e.NewItems)
                {
                    if (obj is ChartValue category)
                    {
                        category.RegisterOnPropertyChanged(Series_PropertyChanged);
                        category.RegisterOnPropertyChanging(Categories_PropertyChanging);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (object obj in e.OldItems)
                {
                    if (obj is ChartValue category)
                    {
                        category.UnregisterOnPropertyChanged(Series_PropertyChanged);
                        category.UnregisterOnPropertyChanging(Categories_PropertyChanging);
                    }
                }
            }
        }
    }
}
