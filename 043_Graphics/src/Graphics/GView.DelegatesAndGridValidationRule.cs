/*
 * Defines the numeric kinds of graphics object, the delegate signatures that GView uses for its
 * callbacks, and a WPF validation rule for grid-size input. The rule checks that the text parses
 * as an integer and then that it lies in the inclusive range 0 to 1000.
 */
using Graphics.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using XamlAnimatedGif;
using WPFHelpers;
using Newtonsoft.Json;

namespace Graphics
{
    public partial class GView
    {
        /// <summary>
        /// Each member has an explicit value, so a new kind added at the end leaves the codes of
        /// the existing kinds unchanged.
        /// </summary>
        public enum GraphicsObjects
        {
            None = 0,
            Button = 1,
            TextBox = 2,
            CheckBox = 3,
            ComboBox = 4,
            Bitmap = 5,
            MultitagViewer = 6,
            MatrixGrid = 7,
            RadioButton = 8,
            Alarm = 9,
            Line = 10,
            Rectangle = 11,
            Ellipse = 12,
            PolyLine = 13,
            Polygon = 14,
            Label = 15,
            Grouping = 16,
            NetControl = 17,
            GroupBox = 18,
            Tab = 19,
            Menu = 20,
            GroupScreen = 21,
            Trend = 22,
            TrendScottPlot = 23,
            BarGraph = 24,
            ScatterGraph = 25,
            PieGraph = 26,
            Symbol = 27,
            UserObject = 28,
            DataGrid = 29,
            Dashboard = 30,
            Slider = 31,
            VideoPlayer = 32,
            Browser = 33,
            ListBox = 34,
            DateTimePicker = 35,
            SmartMessage = 36,
            // Drawing tools the create tool shows a cross cursor for (GOCreateTool).
            DistanceMeasure = 37,
            EllipseCamera = 38,
            LineCamera = 39,
            LineWithProperties = 40,
            Align = 41,
            VectorAngle = 42,
            TextArea = 43,
            Cam3PointRef = 44,
            Cam3PointRefBLike = 45,
            FanCam = 46,
            AirInspYawGauge = 47,
            CamAllignHelper = 48,
        }

        public delegate void SelectDocPropertiesHandler();
        public delegate void MsgHandler(object oSelectedObject);
        public delegate bool UnCheckRibbon();
        public delegate bool LogicObjectsHasErrorHandler();
        public delegate void UpdateImagesFolderHandler(string path);
        public delegate void ClearReferenceEventHandler(string GraphicName);
        protected delegate void OnMouseWhile();
    }



    /// <summary>
    /// Meant for a WPF binding: returning an invalid result marks the bound input as in error and
    /// carries the message.
    /// </summary>
    public class GridValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            int result;
            // A null string fails parsing and gets the number message. A non-string value makes
            // the cast throw instead. Text such as "12.5" also fails here.
            if (!int.TryParse((string)value, out result))
            {
                return new ValidationResult(false, "Value must be a number");
            }

            // Both bounds are inclusive: "0" and "1000" pass, while "-1" and "1001" fail with the
            // range message.
            if (result < 0 || result > 1000)
            {
                return new ValidationResult(false, "Grid size must be between 0 and 1000");
            }

            // A valid result carries no error content.
            return new ValidationResult(true, null);
        }
    }
}
