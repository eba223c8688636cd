/*
 * Declares the contract for objects placed on a screen: WPF display, geometry and z-order, naming,
 * hot keys, HTML generation, validation and a script-facing wrapper. The enums and delegates
 * beside it serve that contract, and name acceptance and style lookup are handed to callbacks
 * added and removed through paired Register and Unregister methods. Four members carry default
 * bodies: Id reads Name.Text, the two element-kind flags return false, and RenderObjectContent
 * does nothing, so an implementer can leave them out.
 */
using Editors;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ConfigSuite.Security;
using WPFHelpers.Compilers;

namespace Graphics.Objects
{
    /// <summary>
    /// It has a single member, so its zero value is GButton.
    /// </summary>
    public enum EnumObjects
    {
        GButton
    }

    public enum AlarmOrder
    {
        Date = 0,
        Priority = 1,
    }

    /// <summary>
    /// EventAndHistory has the value 3, equal to History (1) plus Event (2).
    /// </summary>
    public enum AlarmTypes
    {
        Online = 0,
        History = 1,
        Event = 2,
        EventAndHistory = 3,
    }

    /// <summary>
    /// Center is the zero value, so it is what an unset field of this type holds.
    /// </summary>
    public enum SliderVerticalAlignment
    {
        Center = 0,
        Top = 1,
        Botton = 2,
    }

    /// <summary>
    /// Passes an event by name with its arguments as an untyped array, so one delegate type serves
    /// events of any signature.
    /// </summary>
    public delegate void UniversalEventHandler(string eventName, object[] args);

    public delegate bool AcceptGraphicObjectNameHandler(GValidatedPropEdit property, IGraphicObject graphicObject);
    public delegate Style GetObjectStyleHandler(string styleName);

    public interface IGraphicObject : ISelectable, ICloneable, IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp
    {
        FrameworkElement Component { get; }
        FrameworkElement ContentControlComponent { get; }
        void LoadContainer();
        void CleanContainer();
        void RegisterEvents();
        bool HasOwnMarker { get; }

        GSize Size { get; set; }

        GLocation Location { get; set; }

        /// <summary>
        /// The name is held in a GValidatedPropEdit rather than a plain string; Id reads its Text.
        /// </summary>
        GValidatedPropEdit Name { get; set; }
        /// <summary>
        /// Pair each Register with Unregister so the object stops holding a reference to the
        /// handler and its target.
        /// </summary>
        void RegisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler);
        void UnregisterAcceptGraphicObjectNameHandler(AcceptGraphicObjectNameHandler handler);
        int ZIndex { get; set; }
        void RefreshZIndex();
        /// <summary>
        /// Both offsets default to 0, so a call with no arguments passes no shift.
        /// </summary>
        void MoveMarkers(double offsetX = 0, double offsetY = 0);
        void StartSecurity();
        DesignerItemDecorator GetDecorator();
        void DefineDecorator(DesignerItemDecorator decorator);
        Brush GetStrokeMarker();
        void SetStrokeMarker(Brush brush);
        Type getScriptWrapper();
        IAbstractGObject getScriptWrapperObject();
        void ResetFunctionNames();
        void InitializeFunctionCode();
        void EnableSize(bool enable);
        /// <summary>
        /// These return WPF Size values, unlike the Size property, which is a GSize.
        /// </summary>
        Size getDefaultSize();
        Size getMinimumSize();

        /// <summary>
        /// Gets or sets the grid reference
        /// </summary>
        GGrouping ParentGroup { get; set; }

        /// <summary>
        /// Returns object name prefix.
        /// </summary>
        string NamePrefix { get; }
        void UpdateEditDoActionComponents();
        /// <summary>
        /// These pairs take the same handler types as the INotifyPropertyChanged and
        /// INotifyPropertyChanging events, offered as methods instead of event syntax.
        /// </summary>
        void RegisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler);
        void RegisterOnPropertyChanging(PropertyChangingEventHandler handler);
        void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler);
        /// <summary>
        /// Both hot-key methods take a caller-owned dictionary mapping each key to a list of
        /// objects, so one key can be bound to several objects.
        /// </summary>
        void GetRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys);
        void RemoveRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys);
        /// <summary>
        /// The action value is one of KeyDown, KeyWhile or KeyUp from HotKeyExecuteAction.
        /// </summary>
        void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action);
        void UpdateReadOnlyComponents();
        string HTMLHeadCode { get; }
        string HTMLHeadDyn { get; }
        string HTMLHeadScript { get; }
        string HTMLBodyCode { get; }
        string HTMLLogics { get; }
        string HTMLExpressions { get; }
        string HTMLScreenTagChanged { get; }
        string HTMLScreenTagExpressions { get; }
        string HTMLLanguageCode { get; }
        IDocumentLogic CompiledObject { get; set; }
        string HTMLReloadCode { get; }

        /// <summary>
        /// Errors is passed by ref so the method can add MessageData items or replace the list;
        /// fileName and filePath default to empty strings.
        /// </summary>
        bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "");
        bool SetNotificationChange();
        bool Validated { get; set; }

        IEngine Engine { get; }
        bool HasError { get; }
        IList<CsToJsObject> CsToJsObjectsList { get; }
        string GenerateCsToJsFunctionName(string sFunctionName);

        /// <summary>
        /// Contain the list with categories name to Begin Expanded to Open In Edit View
        /// </summary>
        List<string> ExpandedPropertiesCategories { get; }

        void UpdateLanguageExpression();
        Style GetObjectStyle(string styleName);
        void RegisterGetObjectStyle(GetObjectStyleHandler handler);
        void UnregisterGetObjectStyle(GetObjectStyleHandler handler);
        void UpdateLanguageChanged();
        void SetObjectInitValues();
        void InitializeCacheFunctions();

        /// <summary>The object's identity in the editor's messages: its name.</summary>
        string Id => Name.Text;
        /// <summary>The object's link to the screen's script view and the errors that link reports.</summary>
        LinkGraphicToCodeError LinkGraphicToCodeError { get; }
        /// <summary>Remote IO and alarm summary elements are redrawn when the screen tags change;
        /// no object of this version is one.</summary>
        bool IsRemoteIOElement => false;
        bool IsAlarmSummaryElement => false;
        /// <summary>
        /// The default body ignores force and view and does nothing, so implementers with no
        /// content to redraw need not override it.
        /// </summary>
        void RenderObjectContent(bool force, GRuntimeView view) { }
    }
}
