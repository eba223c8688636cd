/*
 * Builds a graphic document in one of two modes: a user object with fixed defaults and its own
 * editor, or a regular screen whose permission configs, screen tags, title expression, property
 * cache and window geometry are wired to change handlers. The constructor creates every collection
 * and the title expression first, because InitializeDocumentProperties writes titleExpr.Expression
 * and RegisterHandlers subscribes to titleExpr and propCache. It also offers a reflection lookup
 * of member names, cached per type, and a flat map of object names to script wrapper types that
 * includes grouped children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.ProjectInfo;
using Kernel.Tag;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
public GDocument(bool isUserObject = false)
{
graphicObjects = new List<IGraphicObject>();
titleExpr = new GExpr();
isVisible = true;
zoom = 1;
templateSecurityItems = new List<GTemplateSecurityItem>();
objectsByName = new Dictionary<string, IGraphicObject>();
propCache = new GPropCache();
screenTags = new DictionaryOfScreenTags();
scriptNames = new List<string>();
nameMap = new Dictionary<string, string>();
referencedNames = new List<string>();
IsUserObject = isUserObject;
// The user object path subscribes only to screen tag events. It creates no permission configs and
// never calls UpdateSecurity.
if (isUserObject)
{
Closed += OnDocumentClosed;
InitializeDocumentProperties(true);
ScreenTags.RegisterOnPropertyChanged(OnScreenTagChanged);
ScreenTags.RegisterOnPropertyChanging(OnScreenTagChanging2);
// An existing Editor is kept; a new one is made only when none is set.
if (Editor == null)
{
Editor = new GEditor(true);
}
}
else
{
Closed += OnDocumentClosed;
InitializeDocumentProperties(false);
RegisterHandlers();
}
}

/// <summary>
/// Member names are cached in a static dictionary created on first use. Each type's list is stored
/// before it is filled, and later calls return that same list. Names come from the type and every
/// interface it implements. Properties and non-void methods are included, and each name appears
/// once, so overloads collapse. For example, property Name plus methods GetValue() and void Reset()
/// yields [Name, GetValue].
/// </summary>
public static List<string> GetTypeMembers(Type type)
{
if (m_dTypeMembers == null)
{
m_dTypeMembers = new Dictionary<Type, List<string>>();
}
if (!m_dTypeMembers.ContainsKey(type))
{
List<string> members = new List<string>();
m_dTypeMembers.Add(type, members);
List<Type> sources = new List<Type> { type };
sources.AddRange(type.GetInterfaces());
foreach (Type source in sources)
{
foreach (PropertyInfo property in source.GetProperties())
{
if (!members.Contains(property.Name))
{
members.Add(property.Name);
}
}
foreach (MethodInfo method in source.GetMethods())
{
if (method.ReturnType != typeof(void) && !members.Contains(method.Name))
{
members.Add(method.Name);
}
}
}
}
return m_dTypeMembers[type];
}

/// <summary>
/// The first entry for a name wins. A grouping's own name is added before its children's names, so
/// a child sharing a top-level name that came earlier is dropped.
/// </summary>
public Dictionary<string, Type> ObjectsName()
{
Dictionary<string, Type> names = new Dictionary<string, Type>();
foreach (IGraphicObject graphicObject in Items)
{
if (!names.ContainsKey(graphicObject.Name.Text))
{
names.Add(graphicObject.Name.Text, graphicObject.getScriptWrapper());
}
if (graphicObject is GGrouping grouping)
{
var groupNames = grouping.ObjectsName();
if (groupNames != null)
{
foreach (KeyValuePair<string, Type> entry in groupNames)
{
if (!names.ContainsKey(entry.Key))
{
names.Add(entry.Key, entry.Value);
}
}
}
}
}
return names;
}
private void RegisterHandlers()
{
// On the HTML save thread nothing is created or subscribed, and security is not updated.
if (Thread.CurrentThread.Name == SAVE_HTML_THREAD_NAME)
{
return;
}
// Each permission config is created only when still null, so configs that already exist are kept.
if (m_oCanCloseThisGraphicPermissions == null)
{
m_oCanCloseThisGraphicPermissions = new LocalSecurityConfig(EPermissionType.CloseGraphics);
}
if (m_oCanEditDoActionPermissions == null)
{
m_oCanEditDoActionPermissions = new LocalSecurityConfig(EPermissionType.CanEditDoAction);
}
if (m_oCanOpenThisGraphicPermissions == null)
{
m_oCanOpenThisGraphicPermissions = new LocalSecurityConfig(EPermissionType.OpenGraphics);
}
m_oCanCloseThisGraphicPermissions.RegisterOnConfigurePermissions(OnConfigurePermissions);
m_oCanEditDoActionPermissions.RegisterOnConfigurePermissions(OnConfigurePermissions);
m_oCanOpenThisGraphicPermissions.RegisterOnConfigurePermissions(OnConfigurePermissions);
m_oCanCloseThisGraphicPermissions.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
m_oCanEditDoActionPermissions.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
m_oCanOpenThisGraphicPermissions.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
ScreenTags.RegisterOnPropertyChanged(OnScreenTagChanged);
ScreenTags.RegisterOnPropertyChanging(OnScreenTagChanging2);
titleExpr.RegisterOnAcceptExpressionValueEvent(Title_AcceptExpressionValueEvent);
titleExpr.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
// Change notification on the cache is switched on before the document subscribes to it.
propCache.SetNotificationChanges(true);
propCache.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
WindowSize.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
WindowLocation.RegisterOnPropertyChanged(OnSubordinatePropertyChanged);
UpdateSecurity();
}
private void OnScreenTagChanging2(object sender, PropertyChangingEventArgs e)
{
// Marks the document as changing under the key "ScreenTag" before a screen tag value changes.
SetChanging("ScreenTag");
}
private Graphics.Objects.Properties.GSize CreateDefaultSize()
{
GSize size = default(GSize);
size = new GSize();
// Size starts at the project resolution, and the display tags get the same numbers as text. For
// example, a width of 1920 gives a width expression of "1920".
size._Width = ProjectSettingsHandler.ResolutionWidth;
size._Height = ProjectSettingsHandler.ResolutionHeight;
size.DisplayHeightTag.Expression = size._Height.ToString();
size.DisplayWidthTag.Expression = size._Width.ToString();
return size;
}
private void InitializeDocumentProperties(bool forUserObject = false)
{
// User objects get a fixed 700 by 500 size. A new guid is drawn only when the current one is
// empty, and the license serial is used only when none is set. The early return skips all window
// style defaults below.
if (forUserObject)
{
GSize size = new GSize();
size._Height = 500d;
size._Width = 700d;
size.DisplayHeightTag.Expression = size._Height.ToString();
size.DisplayWidthTag.Expression = size._Width.ToString();
windowSize = size;
windowLocation = new GLocation();
titleExpr.Expression = "UserObject";
backgroundBrush = Brushes.WhiteSmoke;
description = "";
isVisible = true;
WindowType = WindowType.WithTag;
if (guid == Guid.Empty)
{
guid = Guid.NewGuid();
}
if (serialNumber == null)
{
serialNumber = LicenseInfo.LicenseSerialNumber;
}
if (templateSecurityItems == null)
{
templateSecurityItems = new List<GTemplateSecurityItem>();
}
return;
}
description = "";
titleExpr.Expression = "Graphics";
backgroundBrush = Brushes.White;
isModal = false;
windowLocation = new GLocation();
windowSize = CreateDefaultSize();
isTopmost = false;
isPopup = false;
isStartupScreen = false;
WindowType = WindowType.WithTag;
showInTaskbar = true;
windowStyle = GraphicsDocProperty.GraphicWindowStyle.ThreeDBorderWindow;
startupLocation = GraphicsDocProperty.GraphicWindowStartupLocation.CenterScreen;
hideTitleBar = false;
canMinimize = true;
canMaximize = true;
allowsTransparency = false;
resizeMode = GraphicsDocProperty.GraphicResizeMode.CanResize;
// Script visibility reads the isUserObject field: Visible when it is true, Collapsed otherwise.
screenTags.ScriptVisibility = (isUserObject ? Visibility.Visible : Visibility.Collapsed);
}
  }
}
