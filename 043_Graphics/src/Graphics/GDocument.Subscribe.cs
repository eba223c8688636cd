/*
 * Attaches a graphic document to an engine or detaches it from one. When activating,
 * Subscribe(eng, activate) stores the engine and finds the view element. It then builds the
 * document logic, compiles it when needed and loads it, and after that wires the user-object
 * screen-tag scripts and the language-change event. When deactivating, it undoes those same links
 * in reverse. Window size, location and title handlers are handled only when a live view element
 * exists. Last, the title qualities are subscribed, and a subscribed document swaps in any pending
 * on-open title.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using ScreenTagItem = Graphics.Objects.Properties.ScreenTagItem;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Graphics
{
    // The KnownType attributes let the data contract serializer accept these runtime types
    // wherever a member is declared as a base type or object; a type missing from this list fails
    // to serialize or deserialize inside a GDocument.
    [KnownType(typeof(GGroupScreen))]
    [KnownType(typeof(GTab))]
    [KnownType(typeof(MethodsConfiguration))]
    [KnownType(typeof(PropertiesConfiguration))]
    [KnownType(typeof(EventsConfiguration))]
    [KnownType(typeof(GMatrixGrid))]
    [KnownType(typeof(GGrouping))]
    [KnownType(typeof(GGroupbox))]
    [KnownType(typeof(GLabel))]
    [KnownType(typeof(GMenu))]
    [KnownType(typeof(GNetControl))]
    [KnownType(typeof(GTrend))]
    [KnownType(typeof(GUserObject))]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(GLogicalUnit))]
    [KnownType(typeof(GLogicalUnitItem))]
    [KnownType(typeof(GLogicalExpr))]
    [KnownType(typeof(GLogicalExprItem))]
    [KnownType(typeof(GSymbol))]
    [KnownType(typeof(GPolygon))]
    [KnownType(typeof(GSmartMessage))]
    [KnownType(typeof(GDataGrid))]
    [KnownType(typeof(GDashboard))]
    [KnownType(typeof(GListBox))]
    [KnownType(typeof(GDateTimePicker))]
    [KnownType(typeof(GTrendScottPlot))]
    [KnownType(typeof(GPolyLine))]
    [KnownType(typeof(GRadioButton))]
    [KnownType(typeof(GRectangle))]
    [DataContract(Name = "GDocument", Namespace = "Graphics")]
    [KnownType(typeof(GBarGraph))]
    [KnownType(typeof(GScatterGraph))]
    [KnownType(typeof(GPieGraph))]
    [KnownType(typeof(GButton))]
    [KnownType(typeof(GSlider))]
    [KnownType(typeof(GEllipse))]
    [KnownType(typeof(GBrowserCtrl))]
    [KnownType(typeof(GCheckBox))]
    [KnownType(typeof(GTextBox))]
    [KnownType(typeof(GLocation))]
    [KnownType(typeof(GSize))]
    [KnownType(typeof(GVideoPlayer))]
    [KnownType(typeof(GComboBox))]
    [KnownType(typeof(GBitmap))]
    [KnownType(typeof(SolidColorBrush))]
    [KnownType(typeof(ImageBrush))]
    [KnownType(typeof(LinearGradientBrush))]
    [KnownType(typeof(RadialGradientBrush))]
    [KnownType(typeof(MatrixTransform))]
    [KnownType(typeof(BitmapImage))]
    [KnownType(typeof(MultiTagViewer))]
    [KnownType(typeof(GAlarm))]
    [KnownType(typeof(GLine))]
    [KnownType(typeof(GViewElement))]
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        public override void Subscribe(IEngine eng, bool activate)
        {
            // A disposed document ignores both activation and deactivation, so nothing is wired to
            // the engine after disposal.
            if (isDisposed)
                return;
            // The field is set before anything else because the deactivation branch below
            // subscribes logical units through this field rather than through the parameter.
            engine = eng;
            base.Subscribe(eng, activate);
            // The view element is looked up again on every call; when no GViewElement exists the
            // result is null, and the null-conditional check treats that the same as a disposed
            // element.
            viewElement = graphicObjects.FirstOrDefault(x => x is GViewElement) as GViewElement;
            if (viewElement?.Disposed == false)
                LoadContainer();
            if (activate)
            {
                BuildLogic();
                logicalCompiler.EditorType = "Graphics";
                // Compiling happens only when the compiled file is missing, so an existing file is
                // loaded as it is, without being rebuilt.
                if (!File.Exists((logicalCompiler as LogicalCompilerScript).CompilerFile))
                    logicalCompiler.Compile(true);
                // When loading fails, the base subscription is rolled back and every later step is
                // skipped, including the screen tags, the language event, the window handlers and
                // the title.
                if (!logicalCompiler.Load())
                {
                    base.Subscribe(eng, false);
                    return;
                }
                // Only user-object documents with compiled logic point each tag's on-change
                // logical unit at DocLogic, so the tag scripts run against the document's compiled
                // object.
                if (IsUserObject && DocLogic != null)
                {
                    foreach (ScreenTagItem tag in screenTags.Items)
                    {
                        if (tag.OnChangeScript?.LogicalUnit != null)
                            tag.OnChangeScript.LogicalUnit.CompiledObject = DocLogic;
                    }
                    DocLogic.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(CompiledObject_ScreenTagChangedDelegate));
                    DocLogic.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(CompiledObject_ScreenTagChangingDelegate));
                }
                // The removal in the else branch uses a new delegate for the same method on the
                // same instance; delegate equality matches it, so the handler added here is
                // removed there.
                Kernel.Helpers.LanguageHelper.SetSelectedLanguageEvent += new LanguageHelper.SetSelectedLanguageHandler(PerformSafely);
            }
            else
            {
                if (IsUserObject && DocLogic != null)
                {
                    foreach (ScreenTagItem tag in screenTags.Items)
                    {
                        // Tags without an on-change logical unit have nothing to detach.
                        if (tag.OnChangeScript?.LogicalUnit == null)
                            continue;
                        // The unit is unsubscribed only if it is currently subscribed, and this
                        // happens before its compiled object is cleared, so the unsubscribe still
                        // sees the object it was bound to.
                        if (tag.OnChangeScript.LogicalUnit.IsSubscribed)
                            tag.OnChangeScript.LogicalUnit.Subscribe(engine, this, tag.GetLogicID(tag.OnChangeScript.LogicalUnit), false);
                        tag.OnChangeScript.LogicalUnit.CompiledObject = null;
                        // The tag's script event is detached separately from its logical unit,
                        // using the first tuple element as the event's own argument.
                        if (tag.OnChangeScriptEvent?.Item2 != null)
                            tag.OnChangeScriptEvent.Item2.Subscribe(tag.OnChangeScriptEvent.Item1, false, false);
                    }
                    DocLogic.UnregisterOnScreenTagChanged(new ScreenTagChangedHandler(CompiledObject_ScreenTagChangedDelegate));
                    DocLogic.UnregisterOnScreenTagChanging(new ScreenTagChangingHandler(CompiledObject_ScreenTagChangingDelegate));
                    RemoveScreenTagsItemsEvents();
                }
                Kernel.Helpers.LanguageHelper.SetSelectedLanguageEvent -= new LanguageHelper.SetSelectedLanguageHandler(PerformSafely);
            }

            if (viewElement?.Disposed == false)
            {
                // Change notification is set on size and location in both directions, before their
                // handlers are registered or unregistered.
                windowSize.SetNotificationChange();
                windowLocation.SetNotificationChange();
                if (activate)
                {
                    windowSize.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));
                    windowLocation.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));
                    titleExpr.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));
                    titleExpr.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(Title_AcceptExpressionValueEvent));
                }
                else
                {
                    windowSize.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));
                    windowLocation.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));
                    titleExpr.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));
                    titleExpr.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(Title_AcceptExpressionValueEvent));
                }
                // The view element follows the same activate flag, after the document's own window
                // handlers have been updated.
                viewElement.Subscribe(eng, activate);
                if (activate)
                {
                    // A height expression whose text differs from the default script value and
                    // parses as a number is written straight to _Height; for example "600" gives
                    // 600, while a tag name fails the parse and leaves the height unchanged.
                    if ((WindowSize.DisplayHeightTag.LogicalExpr != null) && WindowSize.DisplayHeightTag.LogicalExpr.HasTagExpression)
                    {
                        ScriptVar screenHeight = ScriptTagWrapper.Default.Value;
                        if (!screenHeight.ToString().Equals(WindowSize.DisplayHeightTag.Expression))
                        {
                            if (double.TryParse(WindowSize.DisplayHeightTag.Expression, out double h))
                                WindowSize._Height = h;
                        }
                    }
                    // Width follows the same rule as height, writing a numeric expression to
                    // _Width.
                    if ((WindowSize.DisplayWidthTag.LogicalExpr != null) && WindowSize.DisplayWidthTag.LogicalExpr.HasTagExpression)
                    {
                        ScriptVar screenWidth = ScriptTagWrapper.Default.Value;
                        if (!screenWidth.ToString().Equals(WindowSize.DisplayWidthTag.Expression))
                        {
                            if (double.TryParse(WindowSize.DisplayWidthTag.Expression, out double w))
                                WindowSize._Width = w;
                        }
                    }
                }
            }

            // This flag and the quality subscription run on every call, even when there is no view
            // element.
            Title.AcceptReservedWords = true;
            titleExpr.SubscribeQualities(eng, activate);
            // Only a subscribed document applies the pending on-open title; the value is cleared
            // after use so a later subscribe does not apply it again.
            if (!IsSubscribed)
                return;
            if (Title.OnOpenValue != null)
            {
                Title.Expression = Title.OnOpenValue;
                Title.OnOpenValue = null;
            }
        }
    }
}
