using System.ComponentModel;
using System.Runtime.Serialization;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Base of the screen objects with mouse actions that can be rotated: the angle (GAngle, its
    /// rotate and translate transforms) turns the object about its centre marker, a point kept
    /// relative to the object's size (0.5/0.5 is the middle).
    /// </summary>
    [DataContract(Name = "AbstractGObjectWithActionRotatable", Namespace = "Graphics.Objects")]
    public abstract partial class AbstractGObjectWithActionRotatable : AbstractGObjectWithAction
    {
        [DataMember(Name = "Angle")]
        private GAngle _gAngle = new GAngle();

        [DataMember(Name = "CenterMarker")]
        private GCenterMarker _centerMarker = new GCenterMarker();

        [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Angle")]
        [ConfigSuite.AttributeHelper.AttributeDescription("Description_Angle")]
        public virtual GAngle GAngle
        {
            get { return _gAngle ??= new GAngle(); }
            set { _gAngle = value; SetChanged("GAngle"); }
        }

        [Browsable(false)]
        [Editors.HideProperty]
        public virtual GCenterMarker CenterMarker
        {
            get { return _centerMarker ??= new GCenterMarker(); }
            set { _centerMarker = value; SetChanged("CenterMarker"); }
        }

        /// <summary>
        /// Whether the object accepts the angle; every angle by default.
        /// </summary>
        public virtual bool ValidateAngleValue(double angle)
        {
            return true;
        }

        /// <summary>
        /// Puts the rotation centre of the rotate transform on the centre marker.
        /// </summary>
        public virtual void UpdateObjectCenter()
        {
            var rotate = GAngle.AngleRotateTransform;
            if (rotate == null || Size == null)
                return;
            rotate.CenterX = CenterMarker.CenterX * Size._Width;
            rotate.CenterY = CenterMarker.CenterY * Size._Height;
        }

        /// <summary>
        /// The centre marker was moved (CenterThumb) while the object is turned: the turn about
        /// the new centre would move the whole object, so the translate offset takes that shift
        /// back and the object stays where it is drawn. originX/originY is the element's relative
        /// render-transform origin, which both the old and the new centre share.
        /// </summary>
        public virtual void UpdateRotatedCenter(double originX, double originY)
        {
            var rotate = GAngle.AngleRotateTransform;
            if (rotate == null || Size == null)
                return;
            double width = Size._Width;
            double height = Size._Height;
            double oldX = originX * width + rotate.CenterX;
            double oldY = originY * height + rotate.CenterY;
            double newX = originX * width + CenterMarker.CenterX * width;
            double newY = originY * height + CenterMarker.CenterY * height;
            double dx = newX - oldX;
            double dy = newY - oldY;
            double radians = rotate.Angle * System.Math.PI / 180d;
            double cos = System.Math.Cos(radians);
            double sin = System.Math.Sin(radians);
            // A point p is drawn at R(p - c) + c + t: moving c by d moves it by (I - R)d.
            GAngle.TranslateOffsetX -= dx - (cos * dx - sin * dy);
            GAngle.TranslateOffsetY -= dy - (sin * dx + cos * dy);
            UpdateObjectTranslateTransform();
        }

        /// <summary>
        /// Applies the stored translate offset to the translate transform.
        /// </summary>
        public virtual void UpdateObjectTranslateTransform()
        {
            var translate = GAngle.AngleTranslateTransform;
            if (translate == null)
                return;
            translate.X = GAngle.TranslateOffsetX;
            translate.Y = GAngle.TranslateOffsetY;
        }

        /// <summary>
        /// Stores the translate transform's current offset (set by a thumb) in the angle.
        /// </summary>
        public virtual void UpdateTranslateOffset()
        {
            var translate = GAngle.AngleTranslateTransform;
            if (translate == null)
                return;
            GAngle.TranslateOffsetX = translate.X;
            GAngle.TranslateOffsetY = translate.Y;
        }

        /// <summary>
        /// Puts the centre marker back in the middle of the object.
        /// </summary>
        public virtual void ResetCenterMarkerPosition()
        {
            CenterMarker.PositionCenter = true;
            CenterMarker.CenterX = 0.5;
            CenterMarker.CenterY = 0.5;
            UpdateObjectCenter();
        }

        /// <summary>
        /// Shows the centre marker when hidden, hides it when shown.
        /// </summary>
        public virtual void ChangeCenterMarkerVisibility()
        {
            CenterMarker.Visible = !CenterMarker.Visible;
        }

        /// <summary>
        /// At run time, with the angle relative to the window, the object moved from
        /// (fromLeft, fromTop) to (toLeft, toTop): the centre marker moves the other way so that
        /// the object keeps turning about the same point of the window.
        /// </summary>
        public virtual void ReajustLeftTopRuntimeCenterMarker(double fromLeft, double fromTop, double toLeft, double toTop)
        {
            if (Size == null || Size._Width == 0 || Size._Height == 0)
                return;
            CenterMarker.PositionCenter = false;
            CenterMarker.CenterX += (fromLeft - toLeft) / Size._Width;
            CenterMarker.CenterY += (fromTop - toTop) / Size._Height;
            UpdateObjectCenter();
        }
    }
}
