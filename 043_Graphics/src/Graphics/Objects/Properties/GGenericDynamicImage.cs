/*
 * Holds an image property made of a file browser value (SrcFile) and an optional table of
 * value-to-image rows chosen by an expression (DynamicExpression). The fields are serialized by
 * data contract, and Deserialized restores any that come back null. SetNotificationChanges hooks
 * the parts' change events, which PropertyChangedValue and PropertyChangingValue raise again as
 * SetChanged/SetChanging under this object's own property names. GetImage picks the row matching
 * the expression's current text, falls back to the "_default_" row, and loads that image from
 * Paths.ImagesPath. SetValue and Clone copy state from another instance, and InUndoRedo marks
 * copies that should not report as edits.
 */
using Editors;
using Graphics.Objects.ItemObjects;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ConfigSuite.RuntimeConfiguration;
using System.Runtime.Serialization;
using System.Windows;
using Kernel.Security;
using Kernel.Messages;
using System.Windows.Media.Imaging;
using Kernel;
using System.CodeDom;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// KnownType lets instances of GDynamicItemImage be serialized where this type is expected.
    /// </summary>
    [ DataContract(Namespace = "Graphics.Objects.Properties", Name = "GGenericDynamicImage"), KnownType(typeof(GDynamicItemImage))]
    public class GGenericDynamicImage : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        [DataMember(Name = "SrcFile")]
        private GBrowser srcFile = new GBrowser();
        /// <summary>
        /// IsRequired = false lets data without this member deserialize; Deserialized then creates
        /// an empty table.
        /// </summary>
        [DataMember(Name = "DynamicImage", IsRequired = false)]
        private PHIObservableCollectionWpf<WPFHelpers.Controls.DynamicImagesColumns> dynamicImage = new PHIObservableCollectionWpf<WPFHelpers.Controls.DynamicImagesColumns>();
        [DataMember(Name = "DynamicSource")]
        private GExpr dynamicSource = new GExpr();

        public GBrowser SrcFile { get { return srcFile; } set { srcFile = value; } }

        private bool inUndoRedo;
        /// <summary>
        /// The setter pushes the flag to the expression and to each row present now; rows added
        /// later do not receive it.
        /// </summary>
        public override bool InUndoRedo
        {
            get
            {
                return inUndoRedo;
            }
            set
            {
                inUndoRedo = value;
                DynamicExpression.InUndoRedo = value;
                foreach (var item in DynamicImage)
                    item.InUndoRedo = inUndoRedo;
            }
        }
        /// <summary>
        /// Dynamic means the table has at least one row. Setting true on an empty table seeds a
        /// "_default_" row with no image and hooks its events, with changing events only outside
        /// runtime and when not subscribed. Setting false clears every row. Both paths raise
        /// IsDynamic and Visibility.
        /// </summary>
        public bool IsDynamic { get { return dynamicImage != null && DynamicImage.Count > 0; } set { if (value) { if (DynamicImage.Count == 0) { DynamicImage.Add(new WPFHelpers.Controls.DynamicImagesColumns { Value = "_default_", Image = "", Index = 0 }); DynamicImage[0].RegisterOnPropertyChanged(PropertyChangedValue); if (!IsSubscribed && !RuntimeConfiguration.Program.IsRuntime) DynamicImage[0].RegisterOnPropertyChanging(PropertyChangingValue); } } else DynamicImage.Clear(); SetChanged("IsDynamic"); SetChanged("Visibility"); } }

        public Visibility Visibility { get { if (IsDynamic) return Visibility.Visible; return Visibility.Collapsed; } }
        public virtual GExpr DynamicExpression { get { return dynamicSource; } set { dynamicSource = value; } }
        public PHIObservableCollectionWpf<WPFHelpers.Controls.DynamicImagesColumns> DynamicImage { get { return dynamicImage; } }

        /// <summary>
        /// Deserialized sets this name again, because data contract deserialization does not run
        /// constructors.
        /// </summary>
        public GGenericDynamicImage() { dynamicSource.PropertyName = "Dynamic Source"; }

        /// <summary>
        /// Rows are compared by index, so the same rows in a different order are unequal. The
        /// expression is compared only after all the rows match.
        /// </summary>
        public bool IsEqualDynamicImage(GGenericDynamicImage comparable)
        {
            if (DynamicImage.Count != comparable.DynamicImage.Count)
                return false;

            for (int i = 0; i < comparable.DynamicImage.Count; i++)
                if (comparable.DynamicImage[i].CompareTo(DynamicImage[i]) != 0)
                    return false;
            if (DynamicExpression.CompareTo(comparable.DynamicExpression) != 0)
                return false;
            return true;
        }

        /// <summary>
        /// The first row that matches ends the scan. An expression text of "True" matches a row of
        /// "true" or "1", and "False" matches "false" or "0". Without IsDecimal a row must equal
        /// the text exactly. With IsDecimal both are parsed as doubles, so "3.0" matches "3". The
        /// True/False check and the text check both run on each row.
        /// </summary>
        public BitmapImage GetImage(ref bool isGif)
        {
            var process = false;
            BitmapImage value = default;
            string imageValue = "";
            foreach (var col in DynamicImage)
            {
                if (DynamicExpression.Expression.ToString() == "True")
                {
                    if (col.Value.Trim().ToUpper() == "TRUE" || col.Value == "1")
                    {
                        imageValue = col.Image;
                        process = true;
                    }
                }
                else if (DynamicExpression.Expression.ToString() == "False")
                {
                    if (col.Value.Trim().ToUpper() == "FALSE" || col.Value == "0")
                    {
                        imageValue = col.Image;
                        process = true;
                    }
                }

                if (!DynamicExpression.IsDecimal)
                {
                    if (col.Value == DynamicExpression.Expression)
                    {
                        imageValue = col.Image;
                        process = true;
                    }
                }
                else if (double.TryParse(col.Value, out double imgDouble) && imgDouble == double.Parse(DynamicExpression.Expression))
                {
                    imageValue = col.Image;
                    process = true;
                }

                if (process)
                    break;
            }
            // With no match and no "_default_" row, imageValue stays empty and the method returns
            // null.
            if (!process)
            {
                var defaultColumn = DynamicImage.FirstOrDefault(item => item.Value == "_default_");
                if (defaultColumn != null)
                    imageValue = defaultColumn.Image;
            }
            // The chosen name is recorded before the load, so it is kept even if the load fails.
            SelectedRuntimeImageSource = imageValue;
            if (string.IsNullOrEmpty(imageValue)) return null;
            try
            {
                value = new BitmapImage();
                // The check is case-sensitive: "a.GIF" leaves isGif false. An empty name returns
                // earlier and leaves the caller's isGif as it was.
                isGif = imageValue != null && imageValue.EndsWith(".gif");
                value.BeginInit();
                // Remote programs read the file through Paths.GetStream; others give the bitmap a
                // Uri built from the same path.
                if (RuntimeConfiguration.Program.IsRemote)
                    value.StreamSource = Paths.GetStream(Paths.ImagesPath + imageValue, FileMode.Open, FileAccess.Read, true, !isGif);
                else value.UriSource = new Uri(Paths.ImagesPath + imageValue);
                value.EndInit();
            }
            catch (Exception)
            {
                // A failed load returns null, but isGif and SelectedRuntimeImageSource keep what
                // was set before the failure.
                value = null;
            }

            return value;
        }
        public string SelectedRuntimeImageSource { get; private set; } = "";

        /// <summary>
        /// Changed handlers are always attached. Changing handlers are attached only when not
        /// subscribed and not at runtime. Rows added later are hooked by
        /// DynamicImageCollectionValueChanged.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            IsSubscribed = subscribed;
            if (!IsSubscribed && !RuntimeConfiguration.Program.IsRuntime)
            {
                srcFile.RegisterOnPropertyChanging(PropertyChangingValue);
                dynamicSource.RegisterOnPropertyChanging(PropertyChangingValue);
                dynamicImage.RegisterOnPropertyChanging(DynamicImagePropertyChanging);
            }
            srcFile.RegisterOnPropertyChanged(PropertyChangedValue);
            dynamicSource.RegisterOnPropertyChanged(PropertyChangedValue);
            dynamicImage.RegisterOnCollectionChanged(DynamicImageCollectionValueChanged);
            foreach (var item in dynamicImage)
            {
                item.RegisterOnPropertyChanged(PropertyChangedValue);
                if (IsSubscribed || RuntimeConfiguration.Program.IsRuntime)
                    continue;
                item.RegisterOnPropertyChanging(PropertyChangingValue);
            }
        }

        /// <summary>
        /// Only the expression receives the handler. The rows and SrcFile do not.
        /// </summary>
        public virtual void SetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            dynamicSource.RegisterOnAcceptExpressionValueEvent(handler);
        }

        /// <summary>
        /// Collection-level changing is not reported while InUndoRedo is set, for example during
        /// the row copy in SetValue.
        /// </summary>
        private void DynamicImagePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (!InUndoRedo)
                SetChanging("DynamicImage");
        }

        /// <summary>
        /// Any collection action raises DynamicImage. For an Add, only the first new item gets
        /// handlers, applying the same changing rule as SetNotificationChanges.
        /// </summary>
        private void DynamicImageCollectionValueChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            WPFHelpers.Controls.DynamicImagesColumns obj;

            SetChanged("DynamicImage");

            if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems.Count == 0)
                return;

            obj = e.NewItems[0] as WPFHelpers.Controls.DynamicImagesColumns;
            if (obj == null)
                return;

            obj.RegisterOnPropertyChanged(PropertyChangedValue);
            if (IsSubscribed || RuntimeConfiguration.Program.IsRuntime)
                return;
            obj.RegisterOnPropertyChanging(PropertyChangingValue);
        }

        /// <summary>
        /// "Image" from any sender, including a row, is reported as SrcFile. An AcceptReservedWords
        /// change from any other sender is ignored. Everything else falls back to DynamicImage.
        /// </summary>
        private void PropertyChangedValue(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Image")
            {
                SetChanged("SrcFile");
                return;
            }
            if (sender == dynamicImage)
            {
                SetChanged("DynamicImage");
                return;
            }
            if (sender == dynamicSource)
            {
                SetChanged("DynamicSource");
                return;
            }
            if (e.PropertyName == "AcceptReservedWords")
                return;
            SetChanged("DynamicImage");
        }

        /// <summary>
        /// Mirrors PropertyChangedValue, except that only the fallback case is suppressed during
        /// undo/redo and AcceptReservedWords is not filtered.
        /// </summary>
        private void PropertyChangingValue(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "Image")
            {
                SetChanging("SrcFile");
                return;
            }
            if (sender == dynamicImage)
            {
                SetChanging("DynamicImage");
                return;
            }
            if (sender == dynamicSource)
            {
                SetChanging("DynamicSource");
                return;
            }
            if (InUndoRedo)
                return;
            SetChanging("DynamicImage");
        }

        /// <summary>
        /// Non-matching types and equal values are ignored. IsDynamic is copied before handlers are
        /// detached, so seeding or clearing rows still raises events. SetNotificationChanges(false)
        /// then attaches handlers again, including changing handlers unless at runtime.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GGenericDynamicImage dynamic;

            dynamic = newValue as GGenericDynamicImage;
            if (dynamic == null)
                return;

            if (CompareTo(dynamic) == 0)
                return;

            IsDynamic = dynamic.IsDynamic;
            SrcFile.SetValue(dynamic.SrcFile, "");

            DynamicImage.UnregisterOnCollectionChanged(DynamicImageCollectionValueChanged);
            DynamicImage.UnregisterOnPropertyChanging(DynamicImagePropertyChanging);
            SetNotificationChanges(false);

            // For a non-dynamic source only IsDynamic and SrcFile are copied. The expression keeps
            // its current text.
            if (!IsDynamic)
                return;

            // The flag is set here so that copying the expression and rows does not report a
            // changing edit for DynamicImage.
            InUndoRedo = true;
            DynamicExpression.InUndoRedo = true;
            DynamicExpression.Expression = dynamic.DynamicExpression.Expression;

            DynamicImage.SetCollection(dynamic.DynamicImage);
            InUndoRedo = false;
            DynamicExpression.InUndoRedo = false;
        }

        /// <summary>
        /// Raises IsCommonPropertyEqual only on an actual change. It starts as true.
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual { get { return isCommonPropertyEqual; } set { if (isCommonPropertyEqual != value) { isCommonPropertyEqual = value; SetChanged("IsCommonPropertyEqual"); } } }
        private bool isCommonPropertyEqual = true;

        public virtual void CloneValidationEvents(object oTargetObject)
        {

        }

        [Browsable(false)]
        public bool HasError { get { return dynamicSource.HasError; } }
        /// <summary>
        /// The text argument is ignored. The expression validates its own text, and filePath is
        /// always passed as "".
        /// </summary>
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "") { return dynamicSource.Validate(dynamicSource.Expression, ref errors, propertyName, objectName, fileName, ""); }

        /// <summary>
        /// Returns only 0 or 1, so it tests equality and gives no ordering. Any other type, a
        /// different SrcFile, or a different IsDynamic gives 1. Otherwise the rows and expression
        /// decide.
        /// </summary>
        public int CompareTo(object obj)
        {
            GGenericDynamicImage dynamic = obj as GGenericDynamicImage;

            if (dynamic == null)
                return 1;

            if (dynamic.SrcFile.CompareTo(SrcFile) != 0)
                return 1;

            bool isDynamic = dynamic.IsDynamic;
            if (isDynamic.CompareTo(IsDynamic) != 0)
                return 1;
            if (dynamic.IsEqualDynamicImage(this))
                return 0;
            return 1;
        }

        /// <summary>
        /// Activator uses the runtime type, so a subclass needs a public parameterless constructor.
        /// The expression and rows are copied only when dynamic, and a non-dynamic clone keeps a
        /// fresh expression.
        /// </summary>
        public virtual object Clone()
        {
            object obj = Activator.CreateInstance(GetType());
            ((GGenericDynamicImage)obj).SrcFile = SrcFile.Clone() as GBrowser;
            ((GGenericDynamicImage)obj).IsDynamic = IsDynamic;
            if (IsDynamic)
            {
                ((GGenericDynamicImage)obj).DynamicExpression = DynamicExpression.Clone() as GExpr;
                ((GGenericDynamicImage)obj).DynamicImage.SetCollection(DynamicImage);
            }
            return obj;
        }

        /// <summary>
        /// Runs after data contract deserialization. It replaces missing members and restores the
        /// expression's PropertyName, which the skipped constructor would have set.
        /// </summary>
        [OnDeserialized]
        public void Deserialized(StreamingContext context)
        {
            if (dynamicImage == null)
                dynamicImage = new PHIObservableCollectionWpf<WPFHelpers.Controls.DynamicImagesColumns>();
            if (dynamicSource == null)
                dynamicSource = new GExpr();
            dynamicSource.PropertyName = "Dynamic Source";
            if (srcFile == null)
                srcFile = new GBrowser();
        }
        /// <summary>
        /// Each part is disposed and set to null. IsDynamic then reads false, because it checks
        /// dynamicImage for null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            if (srcFile != null)
            {
                srcFile.Dispose();
                srcFile = null;
            }
            if (dynamicImage != null)
            {
                foreach (var item in dynamicImage)
                    item.Dispose();
                dynamicImage.Clear();
                dynamicImage = null;
            }
            if (dynamicSource != null)
            {
                dynamicSource.Dispose();
                dynamicSource = null;
            }
        }
    }
}
