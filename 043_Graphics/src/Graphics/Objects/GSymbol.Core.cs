using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Helpers;

namespace Graphics.Objects
{
    /// <summary>
    /// A symbol of the symbol library (a XAML drawing) on a screen, recoloured by its colour mode
    /// and fill colour, flipped and stretched in its box.
    /// </summary>
    public partial class GSymbol
    {
        [DataMember(Name = "Config")]
        private GSymbolConfig symbolConfig;

        /// <summary>
        /// The Viewbox that holds the drawn symbol (the component).
        /// </summary>
        private FrameworkElement symbolViewbox;

        /// <summary>
        /// Not saved; rebuilt on demand by _Brushes.
        /// </summary>
        private GBrushes brushesSet;

        public GSymbol()
        {
            symbolConfig = new GSymbolConfig();
            fillBrush = new GPropBrush
            {
                SelectedBrush = Brushes.Black,
                ShowImage = Visibility.Collapsed,
                ShowGradient = Visibility.Collapsed,
                HasDynDlgImage = false,
                HasDynDlgGrad = false
            };
            backgroundBrush = new GPropBrush
            {
                SelectedBrush = Brushes.Transparent,
                ShowImage = Visibility.Collapsed,
                ShowGradient = Visibility.Collapsed,
                HasDynDlgImage = false,
                HasDynDlgGrad = false
            };
            InitializeColorMode();
            InitializeFlip();
            InitializeStretchSymbol();
            // Colour mode 0 (original colours) leaves the brushes unused.
            Size._Width = 100;
            Size._Height = 100;
        }

        [Browsable(false)]
        public override string NamePrefix => ConfigSuite.Internationalization.StringTable.DisplayName_GSymbol;

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_ColorMode")]
        [OrderCategory(2)]
        public GPropCombo ColorMode
        {
            get => colorModeCombo;
            set { colorModeCombo = value; SetChanged("ColorMode"); }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Flip")]
        [OrderCategory(3)]
        public GPropCombo Flip
        {
            get => flipCombo;
            set { flipCombo = value; SetChanged("Flip"); }
        }

        /// <summary>
        /// The symbol's brushes (fill and background) as one entry of the property grid; enabled
        /// only for a colour mode other than the original colours.
        /// </summary>
        [AttributeCategory("Category_Brushes")]
        [AttributeDisplayName("DisplayName_GBrushes")]
        [AttributeDescription("Description_GBrushes")]
        [AttributeTooltip("PropertyGrid_Brushes")]
        public GBrushes _Brushes
        {
            get
            {
                if (disposed)
                    return null;
                if (brushesSet == null)
                {
                    brushesSet = new GBrushes(this);
                    brushesSet.IsEnabled = colorModeCombo == null || colorModeCombo.SelectedIndex != 0;
                }
                return brushesSet;
            }
        }

        /// <summary>
        /// True while the object itself writes its size (keeping the symbol's ratio), so that the
        /// size change it causes does not start another adjustment.
        /// </summary>
        [Browsable(false)]
        public bool IsResizingByMouse { get; set; }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            symbolViewbox ??= generateComponent();
            return symbolViewbox;
        }

        /// <summary>
        /// With the Uniform stretch, keeps the box at the symbol's ratio after the user changed
        /// one side: widthChanged gives the height from the width, else the width from the height.
        /// </summary>
        private void ReajustResize(bool widthChanged)
        {
            if (IsResizingByMouse)
                return;
            if (!((symbolViewbox as Viewbox)?.Child is FrameworkElement child) || child.ActualWidth <= 0 || child.ActualHeight <= 0)
                return;

            IsResizingByMouse = true;
            try
            {
                if (widthChanged)
                    Size.Height.Value = Math.Round(Size._Width * (child.ActualHeight / child.ActualWidth), 0);
                else
                    Size.Width.Value = Math.Round(Size._Height * (child.ActualWidth / child.ActualHeight), 0);
            }
            finally
            {
                IsResizingByMouse = false;
            }
        }

        /// <summary>
        /// Writes the picture of the symbol as the web page shows it
        /// (webPath/SymbolLibrary/PNG/&lt;title&gt;.png), in its colour mode, colours, flip and stretch.
        /// </summary>
        public void generatePicture(GSymbolConfig config, string webPath)
        {
            if (config == null || string.IsNullOrEmpty(config.SelectedSymbolTitle))
                return;
            if (string.IsNullOrEmpty(webPath))
                webPath = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder;

            string xamlFileName = FindSymbolFile(config.SelectedSymbolTitle, Paths.SymbolLibraryPath + config.SelectedSymbolCategory);
            if (string.IsNullOrEmpty(xamlFileName))
                return;

            string pngFolder = Path.Combine(webPath, "SymbolLibrary", "PNG");
            Directory.CreateDirectory(pngFolder);
            generateFile(Path.Combine(pngFolder, config.SelectedSymbolTitle + ".png"), xamlFileName,
                colorModeCombo.SelectedIndex, fillBrush.SelectedBrush?.ToString(), backgroundBrush.SelectedBrush?.ToString(),
                flipCombo.SelectedIndex, stretchSymbolCombo.SelectedIndex);
        }

        /// <summary>
        /// Renders the element at its own size and saves it as a PNG file.
        /// </summary>
        private static void SaveControl(FrameworkElement element, string pathToSave)
        {
            double width = double.IsNaN(element.Width) || element.Width <= 0 ? 100 : element.Width;
            double height = double.IsNaN(element.Height) || element.Height <= 0 ? 100 : element.Height;
            element.Measure(new Size(width, height));
            element.Arrange(new Rect(0, 0, width, height));
            element.UpdateLayout();

            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(width), (int)Math.Ceiling(height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            string folder = Path.GetDirectoryName(pathToSave);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (FileStream stream = File.Create(pathToSave))
                encoder.Save(stream);
        }
    }
}
