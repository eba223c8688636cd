/*
 * Supplies the shared property-grid properties of a graphic object: its location, size, drag flag,
 * enabled flag and name. It also repairs objects after deserialization, clones them, and lazily
 * builds the visual element. After deserialization, missing parts get defaults and the name's
 * change and validation callbacks are hooked up, except on a thread named "SaveHTMLThread".
 * Component builds the element once through CreateComponent, wires hover handlers at runtime,
 * loads data and caches the result. GetStyle turns size and location into an inline CSS style
 * fragment.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.Security;
using Editors;
using Graphics.Helpers;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Microsoft.Windows.Controls.PropertyGrid.Attributes;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Graphics.Objects
{
	public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable
	{
		[BrowsableAttribute(false)]
		public string GraphicFullName
		{
			get
			{
				return graphicFullName;
			}
			set
			{
				graphicFullName = value;
			}
		}

		/// <summary>
		/// Both accessors have empty bodies, so handlers added here are not stored and this event
		/// is never raised.
		/// </summary>
		public event MouseButtonEventHandler Selected
		{
			add
			{
			}
			remove
			{
			}
		}

		/// <summary>
		/// Runs after the formatter fills the fields; any field absent from the stream is still
		/// null here and gets a default below.
		/// </summary>
		[OnDeserialized]
		private void OnObjectDeserialized(StreamingContext context)
		{
			if (size == null)
			{
				size = new GSize();
			}
			if (location == null)
			{
				location = new GLocation();
			}
			else
			{
				// A location loaded from the stream has its display tags switched back on; a
				// freshly created GLocation keeps its own defaults.
				location.DisplayLeftTag.IsEnabled = true;
				location.DisplayTopTag.IsEnabled = true;
			}
			if (draggable == null)
			{
				draggable = new GPropBool();
				draggable.Value = true;
			}
			// Set whether draggable was loaded or just created.
			draggable.IsDraggable = true;
			if (tooltipExpression == null)
			{
				tooltipExpression = new GExpr();
				tooltipExpression.IsEnabled = true;
				tooltipExpression.PropertyName = "Tooltip";
				tooltipExpression.AcceptDoubleTagIdentifier = true;
			}
			if (name == null)
			{
				name = new GValidatedPropEdit();
				name.Text = "";
			}
			// These two flags are applied to every tooltip expression, including one loaded from
			// the stream, so they override stored values.
			tooltipExpression.AcceptStringConstants = true;
			tooltipExpression.AcceptNumericConstants = false;
			// Language support is turned on only in the editor, not at runtime.
			if (!Program.IsRuntime)
			{
				tooltipExpression.HasLanguage = true;
				if (tooltipExpression.LogicalExpr != null)
				{
					tooltipExpression.LogicalExpr.HasLanguage = true;
				}
			}
			// Returning here skips the name callbacks, the permission setup and the size reset
			// below.
			if (Thread.CurrentThread.Name == "SaveHTMLThread")
			{
				return;
			}
			name.RegisterOnPropertyChanged(ProcessPropertyChanged);
			name.RegisterOnPropertyChanging(ProcessPropertyChanging);
			name.RegisterOnAcceptValue(validateGraphicObjectName);
			InitializePermissions();
			Size.OldWidth = -1.0;
			Size.OldHeight = -1.0;
		}

		/// <summary>
		/// Activator.CreateInstance needs a public parameterless constructor on the concrete type.
		/// Each copied property is cloned rather than shared, and an `as` cast leaves null if a
		/// Clone returns another type. ParentSecurity itself is shared, not cloned.
		/// </summary>
		public virtual object Clone()
		{
			object instance = Activator.CreateInstance(GetType());
			AbstractGObject obj = (AbstractGObject)instance;
			obj.Location = Location.Clone() as GLocation;
			obj.Size = Size.Clone() as GSize;
			obj.Draggable = Draggable.Clone() as GPropBool;
			obj.IsEnabled = IsEnabled.Clone() as GBool;
			obj.IsVisible = IsVisible.Clone() as GBool;
			obj.Name = Name.Clone() as GValidatedPropEdit;
			obj.Tooltip = Tooltip.Clone() as GExpr;
			if ((GDocument)ParentSecurity != null)
			{
				obj.GraphicFullName = ((GDocument)ParentSecurity).FullName.ToString();
				obj.ParentSecurity = (GDocument)ParentSecurity;
			}
			return obj;
		}

		[BrowsableAttribute(false)]
		public bool HasPoints
		{
			get
			{
				// True only for these three types.
				if (this is GPolygon || this is GLine || this is GPolyLine)
				{
					return true;
				}
				return false;
			}
		}

		[BrowsableAttribute(false)]
		[HidePropertyAttribute]
		public virtual bool HasOwnMarker
		{
			get
			{
				return false;
			}
		}

		[BrowsableAttribute(false)]
		[HidePropertyAttribute]
		public virtual FrameworkElement Component
		{
			get
			{
				// Only a non-null element is cached. If CreateComponent returns null or throws,
				// the next access tries again.
				if (_component != null)
				{
					return _component;
				}
				try
				{
					_component = CreateComponent();
					if (_component != null)
					{
						// Hover handlers are attached only at runtime when events do not fall
						// through objects, and only to action objects without a parent that has
						// logic.
						if (!ProjectSettingsHandler.EventFallThroughObjects && Program.IsRuntime)
						{
							if (this is AbstractGObjectWithAction gObjectWithAction && !gObjectWithAction.HasParentWithLogic)
							{
								_component.MouseEnter += gObjectWithAction.MouseEnterHandler;
								_component.MouseLeave += gObjectWithAction.MouseLeaveHandler;
							}
						}
						LoadComponentData();
						// Tag points back to this object, so code holding the element can reach
						// its model.
						_component.Tag = this;
					}
				}
				catch (Exception e1)
				{
					// The error is only logged. If LoadComponentData threw, the element already
					// created is still cached and returned.
					Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, e1.Message);
				}
				return _component;
			}
		}

		[BrowsableAttribute(false)]
		[HidePropertyAttribute]
		public virtual FrameworkElement ContentControlComponent
		{
			get
			{
				return _contentControlComponent;
			}
		}

		[IsChildCategorized(false)]
		[ExpandableObject]
		[AttributeTooltip("PropertyGrid_Info_Size")]
		[OrderCategory(AttributeHelper.CategoryIndex.Info)]
		[AttributeDisplayName("DisplayName_Size")]
		[AttributeDescription("Description_SizeValue")]
		[AttributeCategory("Category_Info")]
		[OrderAttribute(2)]
		public virtual GSize Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		[BrowsableAttribute(false)]
		public virtual string GetStyle
		{
			get
			{
				int height;
				int width;
				int top;
				int left;
				double? value;
				value = Size.Height.Value;
				// Casting to int truncates toward zero, so 12.7 becomes 12. A null Value makes
				// .Value throw.
				height = (int)value.Value;
				value = Size.Width.Value;
				width = (int)value.Value;
				value = Location.Top.Value;
				top = (int)value.Value;
				value = Location.Left.Value;
				left = (int)value.Value;
				if (this is GGroupbox)
				{
					// For example, width 200, height 100 and top 50 become 182, 91 and 45.
					width -= 18;
					height -= 9;
					top -= 5;
				}
				else if (this is GCheckBox || this is GRadioButton)
				{
					width -= 20;
				}
				// With left 10, top 20, width 100, height 30 and ZIndex 3, the result is '
				// style="position:absolute; top:20px; left:10px; width:100px; height:30px;
				// z-index: 3;', ending without a closing quote.
				return " style=\"position:absolute; top:" + top + "px; left:" + left + "px; width:" + width + "px; height:" + height + "px; z-index: " + ZIndex + ";";
			}
		}

		[IsChildCategorized(false)]
		[ExpandableObject]
		[AttributeTooltip("PropertyGrid_Info_Location")]
		[OrderCategory(AttributeHelper.CategoryIndex.Info)]
		[AttributeDisplayName("DisplayName_Location")]
		[AttributeDescription("Description_LocationValue")]
		[AttributeCategory("Category_Info")]
		[OrderAttribute(1)]
		public GLocation Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		[AttributeTooltip("PropertyGrid_Info_Draggable")]
		[AttributeDisplayName("DisplayName_Draggable")]
		[AttributeDescription("Description_Draggable")]
		[AttributeCategory("Category_Info")]
		[OrderCategory(3)]
		public GPropBool Draggable
		{
			get
			{
				return draggable;
			}
			set
			{
				draggable = value;
			}
		}

		[OrderCategory(82)]
		[AttributeDescription("Description_IsEnabled")]
		[AttributeCategory("Category_Configuration")]
		[AttributeDisplayName("DisplayName_IsEnabled")]
		[AttributeTooltip("PropertyGrid_Config_IsEnabled")]
		public GBool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				isEnabled = value;
			}
		}
	}
}
