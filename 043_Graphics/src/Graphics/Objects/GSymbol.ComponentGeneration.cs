/*
 * Builds the WPF visual for a symbol object and keeps its property objects wired and copyable.
 * generateComponent resolves the selected symbol file in the symbol library, hands loading to
 * getChild and wraps the result in a Viewbox whose stretch follows the stretch combo. getChild
 * reads an element from the file, merges the flip attribute, optionally recolors it with the fill
 * brush through SymbolExtraction, parses it with XamlReader and may paint a Canvas root with the
 * background brush. A placeholder image stands in when nothing is selected, the file is missing or
 * recoloring returns 0.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using Logger = Kernel.Helpers.Logger;
using SWTB.SymbolFactory.API;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        /// <summary>
        /// Hooks ProcessPropertyChanging and ProcessPropertyChanged onto the config, both brushes,
        /// their expressions and the three combos, so edits to any of them reach this object; the
        /// expressions also route accepted values to AcceptExpression. The base registration runs
        /// last and the method returns true in every case.
        /// </summary>
        public override bool SetNotificationChange()
        {
            symbolConfig.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            symbolConfig.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            // The brush receives the current subscription state before its handlers are attached.
            fillBrush.SetNotificationChanges(IsSubscribed);
            fillBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            fillBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            fillBrush.Expression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            fillBrush.Expression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
            backgroundBrush.SetNotificationChanges(IsSubscribed);
            backgroundBrush.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            backgroundBrush.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            backgroundBrush.Expression.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
            colorModeCombo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            colorModeCombo.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            flipCombo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            flipCombo.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            stretchSymbolCombo.RegisterOnPropertyChanging(new PropertyChangingEventHandler(ProcessPropertyChanging));
            stretchSymbolCombo.RegisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));
            base.SetNotificationChange();
            return true;
        }

        public override Size getDefaultSize()
        {
            return new Size(100.0, 100.0);
        }

        /// <summary>
        /// After the base copy, the config and each property object are replaced by their own Clone
        /// results, so edits to the copy go to separate objects; an as-cast yields null if a Clone
        /// returns another type.
        /// </summary>
        public override object Clone()
        {
            GSymbol gsymbol = (GSymbol) base.Clone();
            gsymbol.Config = this.Config.Clone() as GSymbolConfig;
            gsymbol.ColorMode = this.ColorMode.Clone() as GPropCombo;
            gsymbol.Flip = this.Flip.Clone() as GPropCombo;
            gsymbol.BackgroundColor = this.BackgroundColor.Clone() as GPropBrush;
            gsymbol.FillColor = this.FillColor.Clone() as GPropBrush;
            gsymbol.Stretch = this.Stretch.Clone() as GPropCombo;
            return gsymbol;
        }

        public override string getIndex()
        {
            return "symbols.html";
        }

        public FrameworkElement GetPreviewObject()
        {
            return Component;
        }

        public FrameworkElement generateComponent()
        {
            FrameworkElement child = null;
            if (!string.IsNullOrEmpty(this.symbolConfig.SelectedSymbolPath))
            {
                // Only the file name of the stored path is kept and joined to the library path and
                // category, e.g. category Pumps and stored path C:\old\pump.xaml give
                // SymbolLibraryPath + "Pumps\pump.xaml".
                string path = Paths.SymbolLibraryPath + this.symbolConfig.SelectedSymbolCategory + "\\" + Path.GetFileName(this.symbolConfig.SelectedSymbolPath);
                if (!File.Exists(path))
                {
                    // Second attempt joins the same three parts with Paths.FormPath instead of raw
                    // concatenation.
                    path = Paths.FormPath(Paths.FormPath(Paths.SymbolLibraryPath, this.symbolConfig.SelectedSymbolCategory), Path.GetFileName(path));
                }
                if (File.Exists(path))
                {
                    // getChild resolves the path again by itself and does the actual loading.
                    child = this.getChild();
                }
                else
                {
                    // A missing file is logged as an error with the object name and the parent
                    // document name, or an empty string when there is no parent; child stays null.
                    MessageData message = new MessageData(string.Format(StringTable.Symbol_NotExist, (object) Name.Text), this.ParentDocument == null ? "" : ParentDocument.Name, new GraphicEditorReference(Name.Text, (string) null));
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                }
            }
            Viewbox viewbox = new Viewbox();
            viewbox.Stretch = ConvertToStretch(this.stretchSymbolCombo.SelectedIndex);
            // The placeholder is only added when unsubscribed and not in the runtime program;
            // otherwise a missing symbol leaves the Viewbox empty.
            if (child == null && !this.IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                child = this.CreatePlaceholderImage();
            if (child != null)
                viewbox.Child = child;
            return viewbox;
        }

        private Image CreatePlaceholderImage()
        {
            Image image = new Image();
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // The same image is taken from the Viewer resources while the viewer tag manager runs,
            // else from the Suite resources; the UriSource is set between BeginInit and EndInit.
            if (Kernel.Tag.ViewerTagManager.IsRunning)
                bitmapImage.UriSource = Res.GetBmpPackedImageUri("/images/nosymbol.png", "Viewer");
            else
                bitmapImage.UriSource = Res.GetBmpPackedImageUri("/images/nosymbol.png", "Suite");
            bitmapImage.EndInit();
            image.Stretch = ConvertToStretch(this.stretchSymbolCombo.SelectedIndex);
            image.Source = bitmapImage;
            return image;
        }

        public FrameworkElement getChild()
        {
            // Unlike generateComponent, an empty selection returns the placeholder here whatever
            // the subscription or runtime state.
            if (string.IsNullOrEmpty(this.symbolConfig.SelectedSymbolPath))
                return this.CreatePlaceholderImage();
            string path = Paths.SymbolLibraryPath + this.symbolConfig.SelectedSymbolCategory + "\\" + Path.GetFileName(this.symbolConfig.SelectedSymbolPath);
            if (!File.Exists(path))
                path = Paths.FormPath(Paths.FormPath(Paths.SymbolLibraryPath, this.symbolConfig.SelectedSymbolCategory), Path.GetFileName(path));
            XmlReader xmlReader;
            // If the existence check throws, the error is logged and reading is still attempted.
            try
            {
                if (!File.Exists(path))
                    return this.CreatePlaceholderImage();
            }
            catch (Exception ex)
            {
                MessageData messageData = new MessageData(string.Format(StringTable.Symbol_NotExist, ex.Message), "GSymbol");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, messageData);
            }

            xmlReader = XmlReader.Create(path);
            XElement xelement = null;
            bool flag = false;
            xmlReader.MoveToContent();

            // Keeps the first element read that carries attributes; when none does, xelement holds
            // the last element read, or null if there was none.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    xelement = XElement.ReadFrom(xmlReader) as XElement;

                    if (xelement != null)
                    {
                        if (xelement.HasAttributes)
                            break;
                    }
                }
            }
            xmlReader.Dispose();
            SymbolExtraction api = new SymbolExtraction();
            // The fill is passed as the brush's string form; a subscribed object with a dynamic
            // brush uses the value from ConvertToBrush(true) instead of the selected brush.
            string s = this.fillBrush.SelectedBrush.ToString();
            if (this.IsSubscribed && this.fillBrush.IsDynamic)
                s = this.fillBrush.ConvertToBrush(true).ToString();
            // The flip attribute is merged before recoloring, so the recolor call sees the flipped
            // element.
            MergeAttribute(this.GetFlipAttribute(), xelement);
            // Color mode index 0 means no recoloring; a positive index is passed as the mode, the
            // element may be replaced through ref, and a result of 0 counts as failure and yields
            // the placeholder.
            if (this.colorModeCombo.SelectedIndex > 0)
                flag = api.GetRecoloredXamlElement(s, this.colorModeCombo.SelectedIndex, ref xelement) == 0;
            if (flag)
                return this.CreatePlaceholderImage();
            // The element is written back to text so XamlReader can build live WPF objects from
            // it.
            StringBuilder output = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(output))
            {
                xelement.Save(stringWriter, SaveOptions.None);
                string elementText = output.ToString();
                // Tag="{x:Null}" becomes an empty Tag before parsing.
                if (elementText.Contains("Tag=\"{x:Null}\""))
                    elementText = elementText.Replace("Tag=\"{x:Null}\"", "Tag=\"\"");
                xmlReader = XmlReader.Create(new StringReader(elementText));
                FrameworkElement frameworkElement = XamlReader.Load(xmlReader) as FrameworkElement;
                // The background is only applied when the root is a Canvas and a color mode is
                // active, choosing the static or dynamic brush the same way as the fill.
                if (frameworkElement is Canvas canvas && this.colorModeCombo.SelectedIndex > 0)
                {
                    System.Windows.Media.Brush brush = this.backgroundBrush.SelectedBrush;
                    if (this.IsSubscribed && this.backgroundBrush.IsDynamic)
                        brush = this.backgroundBrush.ConvertToBrush(true);
                    canvas.Background = brush;
                }
                return frameworkElement;
            }
        }
    }
}
