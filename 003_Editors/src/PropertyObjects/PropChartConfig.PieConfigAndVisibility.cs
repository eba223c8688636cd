using System;
using System.ComponentModel;
using System.Windows;

using WPFHelpers.Collections;

namespace Editors.PropertyObjects
{
	/// <summary>
	/// Chart Configuraiton
	/// </summary>
	public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, IDataErrorInfo, Kernel.Helpers.IScreenTagProperty
	{
		#region Class Methods

		/// <summary>
		/// Relays changes of the pie configuration other than the tag picker display
		/// </summary>
		/// <param name="sender">sender of the event</param>
		/// <param name="e">event arguments</param>
		void PieConfig_PropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			// Toggling the tag picker display is not an edit of the chart, so it is not reported.
			if (e.PropertyName != "ShowTagPicker")
			{
				// Inform the program that we're changing
				SetChanging("PieConfig");
			}
		}

		/// <summary>
		/// Relays changes of the pie configuration other than the tag picker display
		/// </summary>
		/// <param name="sender">sender of the event</param>
		/// <param name="e">event arguments</param>
		void PieConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName != "ShowTagPicker")
			{
				SetChanged("PieConfig");
			}
		}


		/// <summary>
		/// Updates the visibility of the color options
		/// </summary>
		public void UpdateColorVisibility()
		{
			// These getters have no notifying setters, so bindings only refresh when these methods
			// raise the change by name.
			SetChanged("PieVisibility");
			SetChanged("NotPieGraphicsVisibility");
		}

		/// <summary>
		/// Updates the visibility of the show line check box
		/// </summary>
		public void UpdateShowLineVisibility()
		{
			// ScatterVisibility is raised here too, so bindings to both values refresh after a
			// chart type change.
			SetChanged("ShowLineVisibility");
			SetChanged("ScatterVisibility");
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Obtains the pie visibility
		/// </summary>
		public Visibility PieVisibility
		{
			get
			{
				// Index 1 of the chart type list is the only one that shows the pie colour
				// options; reordering the list means changing this number.
				if (_chartType.SelectedIndex == 1)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
		}


        /// <summary>
        /// Obtains the scatter visibility
        /// </summary>
        public virtual Visibility ScatterVisibility
        {
            get
            {
				// Indexes 2 and 5 both show the scatter settings, so two chart types share them.
				if (_chartType.SelectedIndex == 2)
					return Visibility.Visible;

				if (_chartType.SelectedIndex == 5)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Obtains the visibility for items that don't describe the pie data point
		/// </summary>
		public Visibility NotPieGraphicsVisibility
		{
			get
			{
				// Visible only when both the chart type selector and the pie options are
				// collapsed, so this depends on ShowChartType as well as the selected index.
				if (ShowChartType == Visibility.Collapsed && PieVisibility == Visibility.Collapsed)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Obtains the visibility of the show line check box
		/// </summary>
		public Visibility ShowLineVisibility
		{
			get
			{
				// While the chart type selector is shown, the check box stays hidden even if index
				// 4 is selected.
				if (ShowChartType == Visibility.Visible)
					return Visibility.Collapsed;

				if (_chartType.SelectedIndex == 4)
					return Visibility.Visible;

				return Visibility.Collapsed;
 			}
		} // ShowLineVisibility

		/// <summary>
		/// Determines if the chart type should be visible
		/// </summary>
		public Visibility ShowChartType
		{
			get { return m_vShowChartType; }
			set
			{
				// Setting the same value raises no change notification.
				if (m_vShowChartType != value)
				{
					m_vShowChartType = value;

	                SetChanged("ShowChartType");
				}
            }
		}

        #endregion
	}
}
