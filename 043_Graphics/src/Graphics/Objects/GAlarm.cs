/*
 * GAlarm is a graphic object for showing alarm and event lists. It holds the colours, font,
 * ordering, filter, date and e-signature settings that are saved with a display, and exposes them
 * to a property grid. The settings in DataMember fields are written and read by the data contract
 * serializer under fixed names. The public properties mostly pass straight through to those
 * fields, and the attributes on them set each property's category, order, label and tooltip. The
 * runtime fields in the Variables region are not saved. The constructor gives each new instance a
 * 200 by 200 size.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Tag;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers.Controls;

namespace Graphics.Objects
{


    [DataContract(Name = "GAlarm", Namespace = "Graphics.Objects")]
    [KnownType(typeof(SolidColorBrush))]
    [KnownType(typeof(MatrixTransform))]
    [AttributeDisplayName("DisplayName_GAlarm")]
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {

        #region Variables

        /// <summary>
        /// None of the fields in this region carries DataMember, so under the class's DataContract
        /// they are not saved, and after deserialization they start out as null, false or zero.
        /// </summary>
        private DataGridFix alarmGrid;

        private ObservableCollection<IOrderedAlarmEvent> alarmEvents;

        private ObservableCollection<IOrderedAlarmEvent> historyAlarms;

        private CancellationTokenSource pollSource;
        private CancellationToken cancellationToken2;

        private CancellationTokenSource _timeout_cts;
        private CancellationToken eventToken;

        /// <summary>
        /// Being nullable, this field can hold no time at all, which is distinct from any real
        /// DateTime value such as DateTime.MinValue.
        /// </summary>
        private DateTime? LastAlarmTime;

        /// <summary>
        /// valueTable is created with the field initializer; a deserialized instance gets it
        /// from CompleteDeserialization.
        /// </summary>
        private Hashtable valueTable = new Hashtable();
        private Dictionary<ITagProperty, IEvent> tagEventMap;

        private IEngine engine;

        private GAlarmItemComparer GAlarmComparer;

        private Dictionary<string, object> Criteria;

        private bool KeepSearching;

        private bool EventsFilterEnabled;
        #endregion

        #region Properties

        #region Data Members

        /// <summary>
        /// Each Name string is the key stored in saved documents. A C# field can be renamed freely,
        /// but changing a Name stops existing files from filling that field. The data contract
        /// serializer does not run field initializers or constructors, so these new instances only
        /// seed objects that are created in code.
        /// </summary>
        [DataMember(Name = "AlarmType")]
        private GPropCombo alarmTypeCombo = new GPropCombo();

        [DataMember(Name = "AlarmDates")]
        private GPropEditDateTime alarmDates = new GPropEditDateTime();

        [DataMember(Name = "Config")]
        private GAlarmPropEdit configEdit = new GAlarmPropEdit();

        [DataMember(Name = "AlarmTags")]
        private GAlarmTagEdit alarmTagsEdit = new GAlarmTagEdit();

        [DataMember(Name = "EventsFilter")]
        private GAlarmEventFilter eventsFilter = new GAlarmEventFilter();

        /// <summary>
        /// This Name has to stay exactly as it is written, letter for letter, or AlarmConfiguration
        /// will not load from documents that were already saved.
        /// </summary>
        [DataMember(Name = "AlarmConfigurarion")]
        private GAlarmPropertiesConfiguration alarmConfiguration = new GAlarmPropertiesConfiguration();

        [DataMember(Name = "LineStyle")]
        private GPropBrush lineStyleBrush = new GPropBrush();

        [DataMember(Name = "AlternatedLineStyle")]
        private GPropBrush alternatedLineStyleBrush = new GPropBrush();

        [DataMember(Name = "SelectedLineStyle")]
        private GPropBrush selectedLineStyleBrush = new GPropBrush();

        [DataMember(Name = "Background")]
        private GPropBrush backgroundBrush = new GPropBrush();

        [DataMember(Name = "HeaderBackground")]
        private GPropBrush headerBackgroundBrush = new GPropBrush();

        [DataMember(Name = "HeaderForeground")]
        private GPropBrush headerForegroundBrush = new GPropBrush();

        [DataMember(Name = "SelectedGridIndex")]
        private GExpr selectedGridIndex = new GExpr();

        [DataMember(Name = "ActiveUnackBrush")]
        private GPropBrush activeUnackBrush = new GPropBrush();

        [DataMember(Name = "ActiveAckBrush")]
        private GPropBrush activeAckBrush = new GPropBrush();

        [DataMember(Name = "ReturnedUnackBrush")]
        private GPropBrush returnedUnackBrush = new GPropBrush();

        [DataMember(Name = "EventBrush")]
        private GPropBrush eventBrush = new GPropBrush();

        /// <summary>
        /// The field is stored under the key ShowGridLines, which is also the name of the public
        /// property that wraps it, so renaming the field does not change saved files.
        /// </summary>
        [DataMember(Name = "ShowGridLines")]
        private GPropBool ShowGridLines2 = new GPropBool();

        [DataMember(Name = "GFont")]
        private GFont fontProp = new GFont();

        [DataMember(Name = "Esign")]
        private GEsignConfig esignConfig = new GEsignConfig();

        [DataMember(Name = "Order")]
        private GPropCombo orderCombo = new GPropCombo();

        #endregion

        /// <summary>
        /// The field is not serialized and is not created up front: _Brushes builds it the first
        /// time it is read.
        /// </summary>
        private GBrushes brushes;

        private Dispatcher uiDispatcher;
        private CollectionView collectionView;
        private Dictionary<string, List<string>> _alert;

        private bool isDisposed;

        private AlarmServiceClients alarmService;
        private ObservableCollection<IOrderedAlarmEvent> alarmQueue;

        private bool isRefreshing;

        /// <summary>
        /// The field is static, so a single value is shared by every GAlarm in the process rather
        /// than being held per instance.
        /// </summary>
        private static GAlarm defaultInstance;

        /// <summary>
        /// The name prefix comes from the localized string table, so it follows the current UI
        /// language, and Browsable(false) keeps it out of the property grid.
        /// </summary>
        [Browsable(false)]
        public override string NamePrefix => StringTable.GAlarm_NamePrefix;

        /// <summary>
        /// ExpandableObjectConverter together with ExpandableObject lets the property grid open
        /// AlarmConfiguration and edit its own properties in place, instead of showing only a
        /// single value.
        /// </summary>
        [IsChildCategorized(false)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [AttributeDescription("Description_AlarmConfiguration")]
        [AttributeDisplayName("DisplayName_AlarmConfiguration")]
        [AttributeTooltip("PropertyGrid_Config_AlarmConfiguration")]
        [AttributeCategory("Category_Configuration")]
        [ExpandableObject]
        [OrderCategory(1)]
        public GAlarmPropertiesConfiguration AlarmConfiguration
        {
            get { return alarmConfiguration; }
            set
            {
                // Unlike the Font setter, this setter assigns the new object without calling
                // SetChanged, so replacing the whole configuration sends no change notice.
                alarmConfiguration = value;
            }
        }

        [AttributeCategory("Category_Configuration")]
        [OrderCategory((CategoryIndex)1)]
        [AttributeTooltip("PropertyGrid_Config_Order")]
        [AttributeDescription("Description_Order")]
        [AttributeDisplayName("DisplayName_Order")]
        public GPropCombo Order
        {
            get { return orderCombo; }
            set { orderCombo = value; }
        }

        /// <summary>
        /// Browsable(false) hides this brush and the other brush properties that carry it from the
        /// property grid. They are still saved through their DataMember fields and can still be
        /// read or set in code.
        /// </summary>
        [OrderAttribute(6)]
        [AttributeDescription("Description_ActiveUnackBrush")]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Brushes_AlarmActivated")]
        [OrderCategory((CategoryIndex)3)]
        [AttributeDisplayName("DisplayName_ActiveUnackBrush")]
        [Browsable(false)]
        public GPropBrush ActiveUnackBrush { get => activeUnackBrush; set => activeUnackBrush = value; }

        [OrderAttribute(7)]
        [AttributeDescription("Description_ActiveAckBrush")]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Brushes_AlarmAcked")]
        [OrderCategory((CategoryIndex)3)]
        [AttributeDisplayName("DisplayName_ActiveAckBrush")]
        [Browsable(false)]
        public GPropBrush ActiveAckBrush { get => activeAckBrush; set => activeAckBrush = value; }

        [OrderAttribute(8)]
        [AttributeDescription("Description_ReturnedUnackBrush")]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Brushes_AlarmNormalized")]
        [OrderCategory((CategoryIndex)3)]
        [AttributeDisplayName("DisplayName_ReturnedUnackBrush")]
        [Browsable(false)]
        public GPropBrush ReturnedUnackBrush { get => returnedUnackBrush; set => returnedUnackBrush = value; }

        [OrderAttribute(9)]
        [AttributeDescription("Description_EventBrush")]
        [AttributeCategory("Category_Configuration")]
        [OrderCategory((CategoryIndex)3)]
        [AttributeDisplayName("DisplayName_EventBrush")]
        [Browsable(false)]
        public GPropBrush EventBrush { get => eventBrush; set => eventBrush = value; }

        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LineColor")]
        [AttributeDescription("Description_LineColor")]
        [AttributeTooltip("PropertyGrid_Brushes_LineColor")]
        [Order(3)]
        [Browsable(false)]
        public GPropBrush LineStyle
        {
            get
            {
                return lineStyleBrush;
            }
            set
            {
                lineStyleBrush = value;

            }
        }

        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_SelectedLineColor")]
        [AttributeDescription("Description_SelectedLineColor")]
        [AttributeTooltip("PropertyGrid_Brushes_SelectedLine")]
        [Order(5)]
        [Browsable(false)]
        public GPropBrush SelectedLineStyle
        {
            get
            {
                return selectedLineStyleBrush;
            }
            set
            {
                selectedLineStyleBrush = value;

            }
        }

        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_AlternatedLineColor")]
        [AttributeDescription("Description_AlternatedLineColor")]
        [AttributeTooltip("PropertyGrid_Brushes_AlternatedLine")]
        [Browsable(false)]
        [Order(4)]
        public GPropBrush AlternatedLineStyle
        {
            get
            {
                return alternatedLineStyleBrush;
            }
            set
            {
                alternatedLineStyleBrush = value;

            }
        }

        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Brushes_Background")]
        [AttributeDescription("Description_BackgroundColor")]
        [AttributeDisplayName("DisplayName_BackgroundColor")]
        [Order(0)]
        [Browsable(false)]
        public GPropBrush Background
        {
            get
            {
                return backgroundBrush;
            }
            set
            {
                backgroundBrush = value;

            }
        }

        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_HeaderBackground")]
        [AttributeDescription("Description_HeaderBackground")]
        [AttributeTooltip("PropertyGrid_Brushes_HeaderBackground")]
        [Order(1)]
        [Browsable(false)]
        public GPropBrush HeaderBackground
        {
            get
            {
                return headerBackgroundBrush;
            }
            set
            {
                headerBackgroundBrush = value;

            }
        }

        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_HeaderForeground")]
        [AttributeDescription("Description_HeaderForeground")]
        [AttributeTooltip("PropertyGrid_Brushes_HeaderForeground")]
        [Order(2)]
        [Browsable(false)]
        public GPropBrush HeaderForeground
        {
            get
            {
                return headerForegroundBrush;
            }
            set
            {
                headerForegroundBrush = value;

            }
        }


        /// <summary>
        /// There is no setter, so the grid treats _Brushes as a read-only expandable entry.
        /// </summary>
        [AttributeCategory("Category_Brushes")]
        [OrderCategory((CategoryIndex)4)]
        [AttributeTooltip("PropertyGrid_Brushes")]
        [AttributeDescription("Description_GBrushes")]
        [AttributeDisplayName("DisplayName_GBrushes")]
        public GBrushes _Brushes
        {
            get
            {
                // After disposal the getter returns null and creates nothing, so code that reads
                // _Brushes late must handle null.
                if (disposed)
                    return null;
                // The first read builds a GBrushes bound to this instance, and every later read
                // returns that same cached object.
                if (brushes == null)
                    brushes = new GBrushes(this);
                return brushes;
            }
        }

        [AttributeCategory("Category_Configuration")]
        [OrderCategory(3)]
        [AttributeTooltip("PropertyGrid_Config_ShowGridLines")]
        [AttributeDescription("Description_ShowGridLines")]
        [AttributeDisplayName("DisplayName_ShowGridLines")]
        public GPropBool ShowGridLines
        {
            get
            {
                return ShowGridLines2;
            }
            set
            {
                ShowGridLines2 = value;

            }
        }

        /// <summary>
        /// Fuente de control
        /// </summary>
        [OrderAttribute(6)]
        [AttributeDescription("Description_Font")]
        [AttributeDisplayName("DisplayName_Font")]
        [OrderCategory((CategoryIndex)3)]
        [AttributeCategory("Category_Configuration")]
        public GFont Font
        {
            get
            {
                return fontProp;
            }
            set
            {
                fontProp = value;
                // After the field is replaced, SetChanged("Font") announces the change. Among the
                // setters here, this is the only one that does so.
                SetChanged("Font");
            }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeTooltip("PropertyGrid_Config_Esign")]
        [AttributeDisplayName("DisplayName_Esign")]
        [AttributeDescription("Description_Esign")]
        [OrderCategory(3)]
        public GEsignConfig Esign
        {
            get { return esignConfig; }
            set
            {
                esignConfig = value;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The constructor only runs for objects created with new. A deserialized GAlarm keeps the
        /// size that was saved with it.
        /// </summary>
        public GAlarm()
        {
            //Lógica agregada para que al redimensionar una instancia el tamaño se mantenga.
            if (!disposed)
            {
                // The 200 by 200 default is applied only while disposed is false.
                this.Size._Width = 200;
                this.Size._Height = 200;
                // ApplyLayout is called after both width and height are set, so the layout is
                // computed once from the final size rather than from a half-updated one.
                this.ApplyLayout();
            }
        }
        #endregion
    }
}
