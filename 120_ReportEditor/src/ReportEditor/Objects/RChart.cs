/*
 * Defines a report chart element whose size, title, name and chart configuration are stored
 * through data contracts and edited in a property grid. Construction fills the chart-type options,
 * subscribes this element to change events of its member objects, and then applies a default size
 * and chart type. The handlers pass member changes on to the base container's change notification,
 * mostly under the member's own property name. Clone, deserialization and disposal rebuild, repair
 * or tear down this member set, and Clone unhooks handlers before swapping members and rehooks
 * them after.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Editors;
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using WPFHelpers.Collections;

namespace ReportEditor.Objects
{
    /// <summary>
    /// Lists the brush types the data contract serializer may meet in this object's graph, so they
    /// can be written and read back as their concrete types.
    /// </summary>
    [DataContract(Name = "RChart", Namespace = "ReportEditor")]
    [KnownType(typeof(System.Windows.Media.LinearGradientBrush))]
    [KnownType(typeof(System.Windows.Media.RadialGradientBrush))]
    [KnownType(typeof(System.Windows.Media.SolidColorBrush))]
    public class RChart : AbstractPropertyContainer, ICloneable
    {
        /// <summary>
        /// Only the four fields marked as data members are stored; the chart instance and the
        /// dispose flag are not.
        /// </summary>
        [DataMember(Name = "Size")]
        private GSize size = new GSize();
        [DataMember(Name = "Title", IsRequired = false)]
        private PropEdit title = new PropEdit();
        [DataMember(Name = "Name", IsRequired = false)]
        private string name = "";
        [DataMember(Name = "Config")]
        private PropChartConfig config = new PropChartConfig();

        /// <summary>
        /// Runtime chart object, neither serialized nor shown in the property grid; nothing in this
        /// class creates or disposes it.
        /// </summary>
        private MyChart chart;
        private bool bWasDisposed = false;
        [System.ComponentModel.Browsable(false)]
        public MyChart Chart { 
            get {return chart;}
            set {chart = value;}
        }
        
        public RChart()
            : base()
        {
            // The order of this list matters, because SetDefaultParameter selects by position, so
            // index 1 picks Line here.
            List<string> chartTypes = new List<string>();
            chartTypes.Add(Kernel.Helpers.ChartTypes.ScatterArea.ToString());
            chartTypes.Add(Kernel.Helpers.ChartTypes.Line.ToString());
            chartTypes.Add(Kernel.Helpers.ChartTypes.Bar.ToString());
            chartTypes.Add(Kernel.Helpers.ChartTypes.Column.ToString());
            chartTypes.Add(Kernel.Helpers.ChartTypes.Pie.ToString());
            chartTypes.Add(Kernel.Helpers.ChartTypes.Bubble.ToString());
            Config.ChartType.Options = chartTypes;
            Config.ShowChartType = System.Windows.Visibility.Visible;
            this.SetNotificationChanges();
            this.SetDefaultParameter();
        }

        public RChart(string name)
            : this()
        {
            // Name and title text start out equal; a later edit to either leaves the other
            // unchanged.
            this.Name = name;
            this.Title.Text = name;
        }
        
        /// <summary>
        /// Sets the numeric size and its expression tags to the same figures, 250 high by 300 wide,
        /// and selects the second entry of the chart-type options.
        /// </summary>
        private void SetDefaultParameter()
        {
            Size._Height = 250d;
            Size._Width = 300d;
            Size._HeightTag.Expression = "250";
            Size._WidthTag.Expression = "300";
            Config.ChartType.SelectedIndex = 1;
        }

        public override string getIndex()
        {
            // Returns the same fixed key for every instance, whatever its name or configuration.
            return "report-chart";
        }

        public void SetNotificationChanges()
        {
            // Config and size first set up their own inner notifications, then this element
            // subscribes to them; title is subscribed to directly.
            this.Config.SetNotificationChanges();
            config.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.ProcessPropertyChanged));
            config.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.ProcessPropertyChanging));
            size.SetNotificationChange();
            size.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.ProcessPropertyChanged));
            size.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.ProcessPropertyChanging));
            title.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.ProcessPropertyChanged));
            title.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.ProcessPropertyChanging));
        }

        public void UnsetNotificationChanges()
        {
            // Mirrors SetNotificationChanges. Clone calls it on a fresh instance before replacing
            // that instance's members, so its handlers do not stay attached to the members it
            // drops.
            this.Config.UnsetNotificationChanges();
            config.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.ProcessPropertyChanging));
            config.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.ProcessPropertyChanged));
            size.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.ProcessPropertyChanged));
            size.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.ProcessPropertyChanging));
            title.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(this.ProcessPropertyChanged));
            title.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(this.ProcessPropertyChanging));
        }

        #region Properties

        [AttributeTooltip("PropertyGrid_Config_ChartConfiguration")]
        [AttributeDescription("Description_GChartConfig")]
        [AttributeDisplayName("DisplayName_GChartConfig")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory(CategoryIndex.Formatting)]
        public PropChartConfig Config
        {
            get { return config; }
            // The setter only swaps the reference; handlers stay on the old object until
            // SetNotificationChanges runs again, as Clone does.
            set { config = value; }
        }

        [AttributeTooltip("PropertyGrid_Info_Size")]
        [AttributeDescription("Description_Size")]
        [AttributeDisplayName("DisplayName_Size")]
        [AttributeCategory("Category_Info")]
        [OrderCategory(CategoryIndex.Data)]
        [Order(7)]
        [ExpandableObject]
        [IsChildCategorized(false)]
        public GSize Size
        {
            get { return size; }
            set { size = value; }
        }

        [AttributeTooltip("PropertyGrid_Config_ChartTitle")]
        [AttributeDescription("Description_Title")]
        [AttributeDisplayName("DisplayName_Title")]
        [AttributeCategory("Category_Info")]
        [OrderCategory(CategoryIndex.Data)]
        [Order(0)]
        public PropEdit Title
        {
            get { return title; }
            set { title = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion

        #region EventHandler
        public void ProcessPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any event from the title object is reported as "Title", whatever changed inside it;
            // events from config and size keep their own property name, so a size edit reports
            // Height, Width or Expression.
            if (sender == this.Title)
            {
                base.SetChanged("Title");
            }
            else if (e.PropertyName == "Height" || e.PropertyName == "Expression" || e.PropertyName == "Width")
            {
                base.SetChanged(e.PropertyName);
            }
            else
            {
                base.SetChanged(e.PropertyName);
            }
        }

        public void ProcessPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Follows the same rule as ProcessPropertyChanged: title events collapse to "Title",
            // and all others keep their name.
            if (sender == this.Title)
            {
                base.SetChanging("Title");
                return;
            }
            base.SetChanging(e.PropertyName);
        }

        /// <summary>
        /// The clone is built through the parameterless constructor of the runtime type, so derived
        /// types need one. The clone's own handlers are removed from its original members and
        /// wired to the assigned copies.
        /// </summary>
        public virtual object Clone()
        {
            RChart RChart = (RChart)System.Activator.CreateInstance(this.GetType());
            RChart.UnsetNotificationChanges();
            // The 'as' casts yield null if a member's Clone returns an object of another type.
            RChart.Config = (Config.Clone() as PropChartConfig);
            RChart.Title = (Title.Clone() as Editors.PropertyObjects.PropEdit);
            RChart.Size = (Size.Clone() as Graphics.Objects.Properties.GSize);
            RChart.SetNotificationChanges();
            // string.Clone returns the same instance, so Name is shared, which is harmless for an
            // immutable string. A null Name is copied as null.
            RChart.Name = (Name == null ? null : Name.Clone() as string);
            return RChart;
        }
        #endregion

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            // The data contract serializer runs no constructors or field initializers, so a member
            // absent from the stored data is null here; config and its series list are rebuilt
            // empty.
            if (this.Config == null) { this.Config = new PropChartConfig(); }
            if (this.Config.Series == null) { this.Config.Series = new PHIObservableCollectionWpf<Serie>(); }
            // Size is used without a null check, and its display tags are enabled again after
            // every load.
            Size.DisplayWidthTag.IsEnabled = true;
            Size.DisplayHeightTag.IsEnabled = true;
        }

        #region IDisposable Membres
        protected override void Dispose(bool disposing)
        {
            // A second call does nothing; the flag is set only after base.Dispose returns.
            if (bWasDisposed) { return; }
            if (disposing)
            {
                // Members are disposed and cleared only on an explicit dispose; with disposing
                // false only the base runs. The chart reference is left as it is.
                if (this.Config != null) { this.Config.Dispose(); this.Config = null; }
                if (this.Size != null) {this.Size.Dispose(); this.Size = null; }
                if (this.Title != null) { this.Title.Dispose(); this.Title = null; }
                if (this.Name != null) { this.Name = null; }
            }
            base.Dispose(disposing);
            bWasDisposed = true;
        }
        #endregion
    }
}
