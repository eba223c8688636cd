/*
 * Exposes a GDocument's window, brush, script, security and screen-tag settings to a property grid
 * as one editable object. The constructor copies each document setting into a wrapper (PropBool,
 * PropCombo, PropEdit, GSize, GLocation, GPropCache, GPropBrush) and subscribes to that wrapper's
 * change events. When the grid edits a wrapper, OnSubPropertyChanged finds which wrapper sent the
 * event, writes its value back to the GDocument and raises SetChanged. OnSubPropertyChanging
 * raises SetChanging under a group name first. Script, security and screen-tag members hold no
 * copy and read straight from the document, and Validate combines the checks of the wrappers and
 * screen-tag scripts.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Security;
using Editors;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using System.Collections.Generic;
using System.ComponentModel;

namespace Graphics.Objects.Properties
{
	[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_GDocument")]
	public class GraphicsDocProperty : AvalonDock.GenericDocProperty, ICommomProperties
	{
		/// <summary>
		/// The numeric values match the order in which the constructor adds the resize options,
		/// because the combo's SelectedIndex is cast straight to and from this enum; reordering
		/// either side changes which mode an index selects.
		/// </summary>
		public enum GraphicResizeMode
		{
			NoResize = 0,
			CanMinimize = 1,
			CanResize = 2,
		}

		/// <summary>
		/// Cast to and from m_WindowLocationSetting.SelectedIndex, so the value order must stay in
		/// step with the three startup-location options added in the constructor, for example
		/// Manual = 2 selecting the third entry.
		/// </summary>
		public enum GraphicWindowStartupLocation
		{
			CenterScreen = 0,
			CenterOwner = 1,
			Manual = 2,
		}

		/// <summary>
		/// Cast to and from m_WindowStyle.SelectedIndex, so the order must match the four style
		/// options; None = 0 is also the index the code tests to hide the Move and
		/// ShowHeaderButtons rows.
		/// </summary>
		public enum GraphicWindowStyle
		{
			None = 0,
			ToolWindow = 1,
			SingleBorderWindow = 2,
			ThreeDBorderWindow = 3,
		}

		#region Info
		/// <summary>
		/// Taken from GDocument.WindowSize, or newly created when the document has none. The
		/// constructor subscribes to both its changed and changing events; the setter below only
		/// stores a new object and raises SetChanged, it does not subscribe to that object.
		/// </summary>
		protected GSize m_WindowSize;
		[IsChildCategorized(false),
			AttributeTooltip("PropertyGrid_Info_WindowSize"),
			AttributeCategory("Category_Info"),
			AttributeDisplayName("DisplayName_WindowSize"),
			AttributeDescription("Description_WindowSize"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Third + 2),
			System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
			Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
		public virtual GSize WindowSize
		{
			get { return m_WindowSize; }
			set
			{
				m_WindowSize = value;
				SetChanged("WindowSize");
			}
		}

		/// <summary>
		/// Same pattern as m_WindowSize: taken from the document or newly created, with its Left
		/// and Top tag displays enabled and both events subscribed in the constructor only.
		/// </summary>
		protected GLocation m_WindowLocation;
		[IsChildCategorized(false),
			AttributeTooltip("PropertyGrid_Info_WindowLocation"),
			AttributeCategory("Category_Info"),
			AttributeDisplayName("DisplayName_WindowLocation"),
			AttributeDescription("Description_WindowLocation"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Third + 1),
			System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
			Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject]
		public virtual GLocation WindowLocation
		{
			get { return m_WindowLocation; }
			set
			{
				m_WindowLocation = value;
				SetChanged("WindowLocation");
			}
		}

		/// <summary>
		/// Taken from GDocument.Cache or newly created; edits to IsEnable, Options and Instances
		/// are copied one by one to GDocument.Cache in OnSubPropertyChanged.
		/// </summary>
		protected GPropCache m_Cache;
		[IsChildCategorized(false),
			AttributeTooltip("PropertyGrid_Info_Cache"),
			System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
			Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject,
			AttributeCategory("Category_Info"),
			AttributeDisplayName("DisplayName_Cache"),
			AttributeDescription("Description_Cache"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Third + 3)]
		public GPropCache Cache
		{
			get { return m_Cache; }
			set
			{
				m_Cache = value;
				SetChanged("Cache");
			}
		}

		/// <summary>
		/// Edit box whose Text starts as GDocument.Title.Expression and is written back to that
		/// expression on every change.
		/// </summary>
		protected PropEdit m_sTitle;
		[
			AttributeTooltip("PropertyGrid_Info_Title"),
			AttributeCategory("Category_Info"),
			AttributeDisplayName("DisplayName_Title"),
			AttributeDescription("Description_Title"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Third)
		]
		public virtual PropEdit Title
		{
			get { return m_sTitle; }
			set {
				m_sTitle = value;
				SetChanged("Title");
			}
		}
		#endregion

		#region Configuration
		protected PropBool m_bStartMaximized;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_StartMaximized"),
			AttributeDescription("Description_StartMaximized"),
			AttributeTooltip("PropertyGrid_Config_StartMaximized"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 1)]
		public virtual PropBool StartMaximized
		{
			get { return m_bStartMaximized; }
			set { 
				m_bStartMaximized = value;
				SetChanged("StartMaximized");
			}
		}

		protected PropBool m_bDialog;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_Dialog"),
			AttributeDescription("Description_Dialog"),
			AttributeTooltip("PropertyGrid_Config_Dialog"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 3)]
		public virtual PropBool Dialog
		{
			get { return m_bDialog; }
			set {
				m_bDialog = value;
				SetChanged("Dialog");
			}
		}

		protected PropBool m_bShowHeaderButtons;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_ShowHeaderButtons"),
			AttributeDescription("Description_ShowHeaderButtons"),
			AttributeTooltip("PropertyGrid_Config_ShowHeaderButtons"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Third)]
		public virtual PropBool ShowHeaderButtons
		{
			get { return m_bShowHeaderButtons; }
			set
			{
				m_bShowHeaderButtons = value;
				SetChanged("ShowHeaderButtons");
			}
		}

		protected PropBool m_bMove;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_CanDoMove"),
			AttributeDescription("Description_CanDoMove"),
			AttributeTooltip("PropertyGrid_Config_EnableMovement"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 2)]
		public virtual PropBool Move
		{
			get { return m_bMove; }
			set
			{
				m_bMove = value;
				SetChanged("Move");
			}
		}

		protected PropBool m_bHorizontalScroll;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_DHorizontalScroll"),
			AttributeDescription("Description_DHorizontalScroll"),
			AttributeTooltip("PropertyGrid_Config_HorizontalScroll"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 5)]
		public virtual PropBool HorizontalScroll
		{
			get { return m_bHorizontalScroll; }
			set
			{
				m_bHorizontalScroll = value;
				SetChanged("HorizontalScroll");
			}
		}

		protected PropBool m_bVerticalScroll;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_DVerticalScroll"),
			AttributeDescription("Description_DVerticalScroll"),
			AttributeTooltip("PropertyGrid_Config_VerticalScroll"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 6)]
		public virtual PropBool VerticalScroll
		{
			get { return m_bVerticalScroll; }
			set { 
				m_bVerticalScroll = value;
				SetChanged("VerticalScroll");
			}
		}

		protected PropBool m_bSingleWindow;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_SingleWindow"),
			AttributeDescription("Description_SingleWindow"),
			AttributeTooltip("PropertyGrid_Config_SingleWindow"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 4)]
		public virtual PropBool SingleWindow
		{
			get { return m_bSingleWindow; }
			set { 
				m_bSingleWindow = value;
				SetChanged("SingleWindow");
			}
		}

		protected PropBool m_bShowInTaskBar;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_ShowInTaskBar"),
			AttributeDescription("Description_ShowInTaskBar"),
			AttributeTooltip("PropertyGrid_Config_ShowInTaskBar"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth)]
		public virtual PropBool ShowInTaskBar
		{
			get { return m_bShowInTaskBar; }
			set { 
				m_bShowInTaskBar = value;
				SetChanged("ShowInTaskBar");
			}
		}

		protected PropBool m_bFullScreen;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_FullScreen"),
			AttributeDescription("Description_FullScreen"),
			AttributeTooltip("PropertyGrid_Config_FullScreen"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Third - 1)]
		public virtual PropBool FullScreen
		{
			get { return m_bFullScreen; }
			set
			{
				m_bFullScreen = value;
				SetChanged("FullScreen");
			}
		}

		#region Brushes
		/// <summary>
		/// Brush picker seeded from GDocument.Background and BackgroundPictureUri; a null selection
		/// is written back to the document as a transparent brush.
		/// </summary>
		protected GPropBrush m_Background;

		[
			System.ComponentModel.Browsable(false),
			AttributeDisplayName("DisplayName_BackgroundColor"),
			AttributeDescription("Description_Background"),
			AttributeTooltip("PropertyGrid_Brushes_Background")
		]
		public virtual GPropBrush Background
		{
			get { return m_Background; }
			set { 
				// Raises SetChanging under the same "GDocBackground" key that
				// OnSubPropertyChanging uses for edits inside the brush, so a replacement and a
				// sub-edit are announced under one name.
				SetChanging("GDocBackground");
				m_Background = value;
				SetChanged("Background");
			}
		}

		/// <summary>
		/// Created on first read of _Brushes with this object as its owner, then reused.
		/// </summary>
		private GBrushes m_oGBrushes;

		[
			AttributeCategory("Category_Brushes"),
			AttributeDisplayName("DisplayName_GBrushes"),
			AttributeDescription("Description_DocGBrushes"),
			AttributeTooltip("PropertyGrid_Brushes"),
			AttributeHelper.OrderCategory(CategoryIndex.Fourth)]
		public GBrushes _Brushes
		{
			get
			{
                // After disposal the getter returns null and creates nothing.
                if (_disposed) return null;
                if (m_oGBrushes == null)
				{
					m_oGBrushes = new GBrushes(this);
				}
				return m_oGBrushes;
			}
		}
        #endregion

        protected Editors.PropertyObjects.PropCombo m_WindowLocationSetting;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_WindowLocationSetting"),
			AttributeDescription("Description_WindowLocationSetting"),
			AttributeTooltip("PropertyGrid_Config_WindowLocationSetting"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 8)]
		public virtual PropCombo WindowLocationSetting
		{
			get { return m_WindowLocationSetting; }
			set
			{
				m_WindowLocationSetting = value;
				SetChanged("WindowLocationSetting");
			}
		}

		protected PropCombo m_WindowStyle;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_WindowStyle"),
			AttributeDescription("Description_WindowStyle"),
			AttributeTooltip("PropertyGrid_Config_WindowStyle"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 9)]
		public virtual PropCombo WindowStyle
		{
			get { return m_WindowStyle; }
			set
			{
				m_WindowStyle = value;
				SetChanged("WindowStyle");
			}
		}

		protected PropCombo m_ResizeMode;
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_ResizeMode"),
			AttributeDescription("Description_ResizeMode"),
			AttributeTooltip("PropertyGrid_Config_ResizeMode"),
			AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Fourth + 6)]
		public virtual PropCombo ResizeMode
		{
			get { return m_ResizeMode; }
			set
			{
				m_ResizeMode = value;
				SetChanged("ResizeMode");
			}
		}

		/// <summary>
		/// Hidden from the grid; its setter reports the change as "WindowType", not under the
		/// property's own name.
		/// </summary>
		protected PropCombo m_WindowType;
		[System.ComponentModel.Browsable(false)]
		public virtual PropCombo ComboWindowType
		{
			get { return m_WindowType; }
			set
			{
				m_WindowType = value;
				SetChanged("WindowType");
			}
		}
		#endregion

		#region Script
		/// <summary>
		/// Read-only pass-through: each read goes to GDocument.ViewElement, so no copy is kept here
		/// and no change handler is involved.
		/// </summary>
		[
			AttributeCategory("Category_Script"),
			AttributeDisplayName("DisplayName_OnOpen"),
			AttributeDescription("Description_OnOpen"),
			AttributeTooltip("PropertyGrid_Script_OnOpen"),
			OrderCategory(AttributeHelper.CategoryIndex.Fourth + 2)
		]
		public GLogic OnOpen => GDocument.ViewElement.OnOpen;

		[
			AttributeCategory("Category_Script"),
			AttributeDisplayName("DisplayName_OnWhile"),
			AttributeDescription("Description_OnWhile"),
			AttributeTooltip("PropertyGrid_Script_OnWhile"),
			OrderCategory(AttributeHelper.CategoryIndex.Fourth + 3)
		]
		public GLogic OnWhile => GDocument.ViewElement.OnWhile;

		[
			AttributeCategory("Category_Script"),
			AttributeDisplayName("DisplayName_OnClose"),
			AttributeDescription("Description_OnClose"),
			AttributeTooltip("PropertyGrid_Script_OnClose"),
			OrderCategory(AttributeHelper.CategoryIndex.Fourth + 4)
		]
		public GLogic OnClose => GDocument.ViewElement.OnClose;
		#endregion

		#region Security
		/// <summary>
		/// Security settings are passed through from the document on each read; they are not
		/// wrapped and OnSubPropertyChanged never sees their edits.
		/// </summary>
		[
			AttributeCategory("Category_Security"),
			AttributeDisplayName("DisplayName_CanDoAction"),
			AttributeDescription("Description_CanDoAction"),
			AttributeTooltip("PropertyGrid_Security_CanDoAction"),
			OrderCategory(AttributeHelper.CategoryIndex.Seven - 1)
		]
		public LocalSecurityConfig CanEditDoAction => GDocument.CanEditDoAction;

		[
			AttributeCategory("Category_Security"),
			AttributeDisplayName("DisplayName_CanOpenThisGraphic"),
			AttributeDescription("Description_CanOpenThisGraphic"),
			AttributeTooltip("PropertyGrid_Security_CanOpenThisGraphic"),
			OrderCategory(AttributeHelper.CategoryIndex.Seven - 1)
		]
		public LocalSecurityConfig CanOpenThisGraphic => GDocument.CanOpenThisGraphic;

		[
			AttributeCategory("Category_Security"),
			AttributeDisplayName("DisplayName_CanCloseThisGraphic"),
			AttributeDescription("Description_CanCloseThisGraphic"),
			AttributeTooltip("PropertyGrid_Security_CanCloseThisGraphic"),
			OrderCategory(AttributeHelper.CategoryIndex.Seven - 1)
		]
		public LocalSecurityConfig CanCloseThisGraphic => GDocument.CanCloseThisGraphic;
		#endregion

		/// <summary>
		/// Read on each access from the document's screen-tag dictionary; Validate walks base.Items
		/// as ScreenTagItem objects to check their scripts.
		/// </summary>
		[
			AttributeCategory("Category_Configuration"),
			AttributeDisplayName("DisplayName_ScreenTags"),
			AttributeDescription("Description_ScreenTags"),
			AttributeTooltip("PropertyGrid_Config_ScreenTags"),
			OrderCategory(AttributeHelper.CategoryIndex.Third - 1)
		]
		public DictionaryOfScreenTags ScreenTags => GDocument.ScreenTags;


		/// <summary>
		/// Hidden from the grid. The getter returns m_doc as a GDocument, or null when m_doc is
		/// another type; the setter goes through the base Document property.
		/// </summary>
		[System.ComponentModel.Browsable(false),
		Editors.HidePropertyAttribute]
		public virtual GDocument GDocument {
			get { return m_doc as GDocument; }
			set { Document = value; }
		}

		/// <summary>
		/// Builds every wrapper from the document's current values and subscribes to it. Some
		/// wrappers get only the changed event and others both changed and changing, so only the
		/// latter trigger OnSubPropertyChanging.
		/// </summary>
		public GraphicsDocProperty(GDocument doc)
			: base(doc)
		{
			// With no document nothing is built and every wrapper field stays null, so the getters
			// above return null.
			if (m_doc != null)
			{
				List<string> options = new List<string>();

                // Falls back to empty objects so the tag and event setup below always has an
                // object to work on.
                m_WindowSize = GDocument.WindowSize != null ? GDocument.WindowSize : new GSize();
                m_WindowLocation = GDocument.WindowLocation != null ? GDocument.WindowLocation : new GLocation();
                m_Cache = GDocument.Cache != null ? GDocument.Cache : new GPropCache();

				// Turns on the tag displays of the four coordinates, so each can be edited as a
				// tag expression as well as a number.
				m_WindowLocation.DisplayLeftTag.IsEnabled = true;
				m_WindowLocation.DisplayTopTag.IsEnabled = true;
				m_WindowSize.DisplayHeightTag.IsEnabled = true;
				m_WindowSize.DisplayWidthTag.IsEnabled = true;

                // Size and location subscribe to both events: OnSubPropertyChanging groups them
                // under "WindowLocationSize", and OnSubPropertyChanged syncs their tag expressions
                // and writes them back to the document.
                m_WindowSize.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_WindowSize.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));

				m_WindowLocation.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_WindowLocation.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));

				m_WindowLocationSetting = new PropCombo();
				// A fresh list is made for each combo so that no two combos share one options
				// list.
				options = new List<string>();
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStartupLocation_CenterScreen);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStartupLocation_CenterOwner);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStartupLocation_Manual);
				m_WindowLocationSetting.Options = options;
				// The enum value picks the option at the same position, for example CenterOwner =
				// 1 selects the second entry.
				m_WindowLocationSetting.SelectedIndex = (int)GDocument.WindowLocationSetting;
				m_WindowLocationSetting.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_Cache.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(OnSubPropertyChanged));
				m_Cache.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));

				// The title editor is a new object holding only the expression text, not the
				// document's title object.
				m_sTitle = new PropEdit();
				m_sTitle.Text = GDocument.Title.Expression;
				m_sTitle.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_sTitle.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));
				#region Configuration
				m_bStartMaximized = new PropBool();
				m_bStartMaximized.Value = GDocument.StartMaximized;
				m_bStartMaximized.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_bDialog = new PropBool();
				m_bDialog.Value = GDocument.Dialog;
				m_bDialog.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_bShowHeaderButtons = new PropBool();
				m_bShowHeaderButtons.Value = GDocument.ShowHeaderButtons;
				m_bShowHeaderButtons.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_bShowHeaderButtons.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));

				m_bMove = new PropBool();
				m_bMove.Value = GDocument.Move;
				m_bMove.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_bMove.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));

				m_bHorizontalScroll = new PropBool();
				m_bHorizontalScroll.Value = GDocument.HorizontalScroll;
				m_bHorizontalScroll.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_bVerticalScroll = new PropBool();
				m_bVerticalScroll.Value = GDocument.VerticalScroll;
				m_bVerticalScroll.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_bSingleWindow = new PropBool();
				m_bSingleWindow.Value = GDocument.SingleWindow;
				m_bSingleWindow.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_bShowInTaskBar = new PropBool();
				m_bShowInTaskBar.Value = GDocument.ShowInTaskBar;
				m_bShowInTaskBar.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_bShowInTaskBar.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));

				m_bFullScreen = new PropBool();
				m_bFullScreen.Value = GDocument.FullScreen;
				m_bFullScreen.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_bFullScreen.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));
				#endregion

				#region Brushes
				m_Background = new GPropBrush();
				m_Background.ShowDynamic = System.Windows.Visibility.Collapsed;
				m_Background.SelectedBrush = GDocument.Background;
				m_Background.UriToPicture = GDocument.BackgroundPictureUri;
				// Called before the handlers are attached, so the brush is fully seeded before
				// OnSubPropertyChanged is subscribed to it.
				m_Background.SetNotificationChanges(false);
				m_Background.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				m_Background.RegisterOnPropertyChanging(new PropertyChangingEventHandler(OnSubPropertyChanging));
				#endregion

				#region Configuration
				m_ResizeMode = new PropCombo();
				options = new List<string>();
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropResizeMode_NoResize);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropResizeMode_CanMinimize);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropResizeMode_CanResize);
				m_ResizeMode.Options = options;
				// Selects the option at the enum's position, for example CanResize = 2 selects the
				// third entry.
				m_ResizeMode.SelectedIndex = (int)GDocument.ResizeMode;
				m_ResizeMode.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_WindowStyle = new PropCombo();
				options = new List<string>();
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStyle_None);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStyle_ToolWindow);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStyle_SingleBorder);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowsStyle_3DBorder);
				m_WindowStyle.Options = options;
				m_WindowStyle.SelectedIndex = (int)GDocument.WindowStyle;
				m_WindowStyle.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));

				m_WindowType = new PropCombo();
				options = new List<string>();
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowType_Regular);
				options.Add(ConfigSuite.Internationalization.StringTable.GDocPropWindowType_WithTag);
				m_WindowType.Options = options;
				// WindowType is cast to int like the others, so its two options must stay in the
				// order of that enum's values.
				m_WindowType.SelectedIndex = (int)GDocument.WindowType;
				m_WindowType.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubPropertyChanged));
				#endregion

				// Applies the same rule that OnSubPropertyChanged applies when the style changes:
				// with style None (index 0) the Move and ShowHeaderButtons rows are hidden.
				if (m_WindowStyle.SelectedIndex == 0)
				{
					m_bMove.Visibility = System.Windows.Visibility.Collapsed;
					m_bShowHeaderButtons.Visibility = System.Windows.Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Matches the sender by reference against each wrapper field in turn. The first chain ends
		/// with the cache, and the size and location checks form a second chain after it; because
		/// one sender matches one field, at most one branch in total does any work.
		/// </summary>
		void OnSubPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// These notifications are dropped before any sender test, so they never write to the
			// document or raise SetChanged.
			if (e.PropertyName == "IsCommonPropertyEqual") return;

			if (sender == m_Background)
			{
				// A null brush is stored as transparent, so the document always holds a brush; the
				// picture URI is copied as it is.
				GDocument.Background = (m_Background.SelectedBrush == null) ? System.Windows.Media.Brushes.Transparent : m_Background.SelectedBrush;
				GDocument.BackgroundPictureUri = m_Background.UriToPicture;
				SetChanged("Background");
			}
			else
				if (sender == m_sTitle)
				{
					GDocument.Title.Expression = m_sTitle.Text;
					SetChanged("Title");
				}
				else
						if (sender == m_bStartMaximized)
						{
							GDocument.StartMaximized = m_bStartMaximized.Value;
							SetChanged("StartMaximized");
						}
						else
							if (sender == m_bDialog)
							{
								GDocument.Dialog = m_bDialog.Value;
								SetChanged("Dialog");
							}
							else
								if (sender == m_bShowHeaderButtons)
								{
									GDocument.ShowHeaderButtons = m_bShowHeaderButtons.Value;
									SetChanged("ShowHeaderButtons");
								}
								else
									if (sender == m_bMove)
									{
										GDocument.Move = m_bMove.Value;
										SetChanged("Move");
									}
									else
										if (sender == m_bHorizontalScroll)
										{
											GDocument.HorizontalScroll = m_bHorizontalScroll.Value;
											SetChanged("HorizontalScroll");
										}
										else
											if (sender == m_bVerticalScroll)
											{
												GDocument.VerticalScroll = m_bVerticalScroll.Value;
												SetChanged("VerticalScroll");
											}
											else
												if (sender == m_bSingleWindow)
												{
													GDocument.SingleWindow = m_bSingleWindow.Value;
													SetChanged("SingleWindow");
												}
												else
													if (sender == m_bShowInTaskBar)
													{
														GDocument.ShowInTaskBar = m_bShowInTaskBar.Value;
														SetChanged("ShowInTaskBar");
													}
													else
														if (sender == m_bFullScreen)
														{
															GDocument.FullScreen = m_bFullScreen.Value;
															SetChanged("FullScreen");
														}
														else
															if (sender == m_WindowStyle)
															{
																// The selected index is cast to the enum, for
																// example index 3 becomes ThreeDBorderWindow; index
																// 0 (None) then hides the Move and header-button
																// rows, and any other index shows them again.
																GDocument.WindowStyle = (GraphicWindowStyle)m_WindowStyle.SelectedIndex;
																if (m_WindowStyle.SelectedIndex == 0)
																{
																	m_bMove.Visibility = System.Windows.Visibility.Collapsed;
																	m_bShowHeaderButtons.Visibility = System.Windows.Visibility.Collapsed;
																}
																else
																{
																	m_bMove.Visibility = System.Windows.Visibility.Visible;
																	m_bShowHeaderButtons.Visibility = System.Windows.Visibility.Visible;
																}
																SetChanged("WindowStyle");
															} else
																	if (sender == m_ResizeMode)
																	{
																		GDocument.ResizeMode = (GraphicResizeMode)m_ResizeMode.SelectedIndex;
																		SetChanged("ResizeMode");
																	}
																	else
																		if (sender == m_WindowType)

																		{
																			// Casts the index to WindowType using the same
																			// position order as the two options added in the
																			// constructor.
																			GDocument.WindowType = (WindowType)m_WindowType.SelectedIndex;
																			SetChanged("WindowType");
																		}
																		else
																			if (sender == m_WindowLocationSetting)
																			{
																				GDocument.WindowLocationSetting = (GraphicWindowStartupLocation)m_WindowLocationSetting.SelectedIndex;
																				SetChanged("WindowLocationSetting");
																			}
																			else
																				if (sender == m_Cache)
																				{
																					// Picks the cache sub-property by the event's name.
																					// Enabling or disabling also sets the options
																					// combo's enabled state and the instances' enabled
																					// flag, and a new option also copies that flag. Any
																					// other name only raises SetChanged("Cache").
																					if (e.PropertyName == "IsEnable")
																					{
																						GDocument.Cache.IsEnable.Value = m_Cache.IsEnable.Value;
																						GDocument.Cache.Options.PropComboEnabled = m_Cache.IsEnable.Value;
																						GDocument.Cache.Instances.IsEnable = m_Cache.Instances.IsEnable;
																					}
																					else
																						if (e.PropertyName == "Options")
																						{
																							GDocument.Cache.Options.SelectedIndex = m_Cache.Options.SelectedIndex;
																							GDocument.Cache.Instances.IsEnable = m_Cache.Instances.IsEnable;
																						}
																						else
																							if (e.PropertyName == "Instances")
																							{
																								GDocument.Cache.Instances.Value = m_Cache.Instances.Value;
																							}
																					SetChanged("Cache");
																				}
																
			// Handles the window size with a second chain after the other wrappers: it updates the
			// height or width tag, moves items lying far outside the window, and then stores the
			// size in the document.
			if (sender == m_WindowSize)
			{
				if (e.PropertyName == "Height")
				{
					// When the height tag holds a tag expression the expression is left in place.
					// Otherwise, outside undo/redo, the expression becomes the number with no
					// decimals, for example 600.6 gives "601".
					if (m_WindowSize._HeightTag.LogicalExpr != null && m_WindowSize._HeightTag.LogicalExpr.HasTagExpression)
					{
						m_WindowSize.Height.Value = ((GSize)sender).Height.Value;
					}
					else
						if (((GSize)sender).InUndoRedo == false)
						{
							((GSize)sender)._HeightTag.Expression = ((GSize)sender)._Height.ToString("F0");
						}
					SetChanged("Height");
				}
				else
					if (e.PropertyName == "Width")
					{
						// Same as the height branch: an existing tag expression is kept, and
						// otherwise the width tag's expression becomes the width with no decimals.
						if (m_WindowSize._WidthTag.LogicalExpr != null && m_WindowSize._WidthTag.LogicalExpr.HasTagExpression)
						{
							m_WindowSize.Width.Value = ((GSize)sender).Width.Value;
						}
						else
							if (((GSize)sender).InUndoRedo == false)
							{
								((GSize)sender)._WidthTag.Expression = ((GSize)sender)._Width.ToString("F0");
							}
						SetChanged("Width");
					}

				// Runs on every size notification, whatever the property name. The view element
				// and objects that are not AbstractGObject are skipped.
				foreach (IGraphicObject item in GDocument.Items)
				{
					if (item is GViewElement || !(item is AbstractGObject)) continue;

					// Sets the item's location as in undo/redo while it is moved; the handlers in
					// this class use the same flag to skip rewriting tag expressions.
					item.Location.InUndoRedo = true;
					// An item counts as out of range when its bottom edge passes twice the window
					// height. It is then moved to Top = -(itemHeight - windowHeight) / 2: with a
					// window 400 high and an item at Top 700 that is 200 high, 900 > 800, so Top
					// becomes 100.
					if (item.Location._Top + item.Size._Height > 2d * WindowSize._Height)
					{
						item.Location._Top = -((item.Size._Height - WindowSize._Height) / 2d);
					}
					// The same rule across: with a window 500 wide, an item at Left 900 that is
					// 300 wide ends at 1200 > 1000 and is moved to Left = -(300 - 500) / 2 = 100.
					if (item.Location._Left + item.Size._Width > 2d * WindowSize._Width)
					{
						item.Location._Left = -((item.Size._Width - WindowSize._Width) / 2d);
					}
					item.Location.InUndoRedo = false;
				}

				// Marked as changed and written back whole, so the document receives the size
				// after the tag updates above.
				m_WindowSize.Changed = true;
				GDocument.WindowSize = m_WindowSize;
				SetChanged("WindowSize");
			}
			else
				if (sender == m_WindowLocation)
				{
					// Mirrors the size branch for Left and Top: an existing tag expression is
					// kept, and otherwise, outside undo/redo, the coordinate is written into its
					// tag with no decimals. Items are not moved here.
					if (e.PropertyName == "Left")
					{
						if (m_WindowLocation._LeftTag.LogicalExpr != null && m_WindowLocation._LeftTag.LogicalExpr.HasTagExpression)
						{
							m_WindowLocation.Left.Value = ((GLocation)sender).Left.Value;
						}
						else
	                        if (m_WindowLocation.InUndoRedo == false)
	                        {
	                            ((GLocation)sender)._LeftTag.Expression = ((GLocation)sender)._Left.ToString("F0");
	                        }
						SetChanged("Left");
					}
					else
						if (e.PropertyName == "Top")
						{
							if (m_WindowLocation._TopTag.LogicalExpr != null && m_WindowLocation._TopTag.LogicalExpr.HasTagExpression)
							{
								m_WindowLocation.Top.Value = ((GLocation)sender).Top.Value;
							}
							else
								if (((GLocation)sender).InUndoRedo == false)
								{
									((GLocation)sender)._TopTag.Expression = ((GLocation)sender)._Top.ToString("F0");
								}
							SetChanged("Top");
						}

					// Like the size, the location is marked as changed and assigned whole to the
					// document after its tags are updated.
					m_WindowLocation.Changed = true;
					GDocument.WindowLocation = m_WindowLocation;
					SetChanged("WindowLocation");
				}
		}

		/// <summary>
		/// Raises SetChanging before a wrapper changes. Size and location share the
		/// "WindowLocationSize" key, and title, background and cache use their own names. Any other
		/// sender that reports a change, such as ShowHeaderButtons, Move, ShowInTaskBar or
		/// FullScreen, passes the event's own property name. Unlike the changed handler, this
		/// matches with Equals.
		/// </summary>
		void OnSubPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (sender.Equals(m_sTitle)) SetChanging("Title");
			else
				if (sender.Equals(m_WindowSize)) SetChanging("WindowLocationSize");
				else
					if (sender.Equals(m_WindowLocation)) SetChanging("WindowLocationSize");
					else
						if (sender.Equals(m_Background)) SetChanging("GDocBackground");
						else
							if (sender.Equals(m_Cache)) SetChanging("Cache");
							else
								SetChanging(e.PropertyName);
		}

		/// <summary>
		/// Fixed key for this property object, the same for every instance.
		/// </summary>
		public override string getIndex()
		{
			return "GraphicsDocument";
		}

		/// <summary>
		/// Each result is combined with &amp;=, so every check runs and appends to errors even
		/// after one has failed; the result is true only if all pass. Only size, location,
		/// background and the screen-tag scripts are checked.
		/// </summary>
		public override bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
		{
			bool valid = m_WindowSize.Validate("", ref errors, propertyName, objectName, fileName);
			valid &= m_WindowLocation.Validate("", ref errors, propertyName, objectName, fileName);
			valid &= m_Background.Validate("", ref errors, propertyName, objectName, fileName);

			// With no items only the three wrappers are checked. The foreach casts each item to
			// ScreenTagItem, so an item of another type throws InvalidCastException, and items
			// without an OnChangeScript are skipped.
			if (base.Items != null)
			{
				foreach (ScreenTagItem item in base.Items)
				{
					if (item.OnChangeScript != null)
					{
						valid &= item.OnChangeScript.Validate("", ref errors, propertyName, objectName, fileName, "");
					}
				}
			}

			return valid;
		}
	}
}
