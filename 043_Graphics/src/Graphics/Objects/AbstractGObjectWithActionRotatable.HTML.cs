using System.Globalization;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObjectWithActionRotatable
    {
        /// <summary>
        /// The translate offset of the angle as a CSS transform function ("translate(Xpx,Ypx)").
        /// </summary>
        public string GetTranslateHTML()
        {
            return "translate(" + ToCss(GAngle.TranslateOffsetX) + "px," + ToCss(GAngle.TranslateOffsetY) + "px)";
        }

        /// <summary>
        /// The centre marker in pixels of the object, as a CSS transform-origin ("Xpx Ypx").
        /// </summary>
        public string GetRotationCenterHTML()
        {
            double width = Size != null ? Size._Width : 0;
            double height = Size != null ? Size._Height : 0;
            return ToCss(CenterMarker.CenterX * width) + "px " + ToCss(CenterMarker.CenterY * height) + "px";
        }

        /// <summary>
        /// The fixed angle as a CSS transform function ("rotate(Ndeg)").
        /// </summary>
        public string GetAngleHTML()
        {
            return "rotate(" + ToCss(GAngle.DoubleAngle) + "deg)";
        }

        /// <summary>
        /// The style text of the object's rotation: the object turns about its centre marker and
        /// is then moved by the translate offset, as the rotate and translate transforms of its
        /// GAngle do (CSS applies the right-most function first). Empty without angle and offset.
        /// </summary>
        public string GetShapeTransformHTML()
        {
            if (GAngle.DoubleAngle == 0 && GAngle.TranslateOffsetX == 0 && GAngle.TranslateOffsetY == 0)
                return "";
            return "transform-origin:" + GetRotationCenterHTML() + "; transform:" + GetTranslateHTML() + " " + GetAngleHTML() + ";";
        }

        private static string ToCss(double value)
        {
            return System.Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
        }
    }
}
