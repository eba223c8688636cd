/*
 * Gives the user-object graphic a fixed minimum size and help page, and manages its lifecycle: a
 * deep copy in Clone, default restoration after deserialization, and teardown in Dispose. Clone
 * starts from the base copy, then replaces the property objects, children and tags with copies of
 * its own. OnDeserializedInit fills in any field that deserialization left null and hooks the tag
 * collection's callbacks, which Dispose later removes. Dispose unhooks each owned property's
 * handlers before releasing it, and calls the base Dispose last.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Windows.Threading;

using Kernel;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

using WPFHelpers;
using WPFHelpers.Collections;
using Newtonsoft.Json;

namespace Graphics.Objects
{
    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
    {
        #region Initialization Members
        /// <summary>
        /// Get min size of this graphic component without rotation
        /// </summary>
        public override Size getMinimumSize()
        {
            // The minimum is a fixed 1 by 1 whatever the object's content.
            return new Size(1, 1);
        }

        /// <summary>
        /// Get index file of this graphic component
        /// </summary>
        /// <returns>index file</returns>
        public override string getIndex()
        {
            return "UserObject.html";
        }
        #endregion

        public override object Clone()
        {
            // Each property object is cloned separately after the base copy, so the copy and the
            // original never share these property instances.
            GUserObject result = (GUserObject)base.Clone();

            result.TemplateParentInfo = TemplateParentInfo.Clone() as GTemplateParent;
            result.RunOnTagChangedScriptOnBeggining = RunOnTagChangedScriptOnBeggining.Clone() as GPropBool;
            result.Background = Background.Clone() as GPropBrush;
            result.Stretch = Stretch.Clone() as GPropCombo;

            // Every child is cloned one by one into the copy's Children, so editing a child of the
            // copy leaves the original's children untouched.
            foreach (var objChild in childObjects)
                result.Children.Add(objChild.Clone() as IGraphicObject);

            // ToList takes a snapshot of this object's tag items, and the copy's tag collection is
            // rebuilt from that list.
            result.ObjectTags.ResetDic(ObjectTags.Items.ToList(), this, false);

            return result; 
        }


        #region Deserialization

        /// <summary>
        /// Initialize GUserObject member on time of deserialization
        /// </summary>
        [OnDeserialized]
        void OnDeserializedInit(StreamingContext context)
        {
            // Each field that deserialization left null gets the same default values a new object
            // would have.
            if (childObjects == null)
                childObjects = new WPFHelpers.Collections.PHIObservableCollectionWpf<IGraphicObject>();

            if (runOnTagChangedScript == null)
            {
                runOnTagChangedScript = new GPropBool();
                runOnTagChangedScript.Value = false;
            }

            if (backgroundBrush == null)
            {
                backgroundBrush = new GPropBrush();
                backgroundBrush.SelectedBrush = Brushes.Transparent;
                backgroundBrush.ShowImage = Visibility.Collapsed;
                backgroundBrush.ShowGradient = Visibility.Collapsed;
            }

            // PopulateStretchOptions runs in both branches, so the option list is rebuilt even for
            // a deserialized combo; only a newly created combo is set to index 1.
            if (stretchCombo == null)
            {
                stretchCombo = new GPropCombo();
                PopulateStretchOptions();
                stretchCombo.SelectedIndex = 1;
            }
            else
                PopulateStretchOptions();

            if (templateParentInfo == null)
                templateParentInfo = new GTemplateParent();

            // A missing parent name is taken from the template document's name first, then from
            // templateParent; if both are null the name stays empty.
            if (string.IsNullOrEmpty(templateParentInfo.ParentName))
                if (templateDocument != null)
                    templateParentInfo.ParentName = templateDocument.Name;
                else if (templateParent != null)
                    templateParentInfo.ParentName = templateParent;

            // Points the template info back at this object after every deserialization.
            templateParentInfo.Parent = this;

            // These registrations are matched by the unregister calls on objectTags in Dispose.
            objectTags.RegisterOnPropertyChanged(ProcessPropertyChanged);
            objectTags.RegisterGetGviewEvent(GetParentView);
        }
        #endregion

        #region Disposable
        protected override void Dispose(bool disposing)
        {
            // Repeated calls return at once, so each resource is released only once.
            if (disposed)
                return;

            // Owned objects are released only when disposing is true; the base Dispose runs in
            // either case.
            if (disposing)
            {
                if (templateParentInfo != null)
                {
                    templateParentInfo.Dispose();
                    templateParentInfo = null;
                }

                if (backgroundBrush != null)
                {
                    // Handlers are removed before Dispose so the released brush no longer calls
                    // back into this object.
                    backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                    // The brush's expression has its own subscriptions, so it is unhooked and
                    // disposed before the brush itself.
                    if (backgroundBrush.Expression != null)
                    {
                        backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                        backgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        backgroundBrush.Expression.Dispose();
                        backgroundBrush.Expression = null;
                    }

                    backgroundBrush.Dispose();
                    backgroundBrush = null;
                }

                if (stretchCombo != null)
                {
                    stretchCombo.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    stretchCombo.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                    stretchCombo.Dispose();
                    stretchCombo = null;
                }

                if (runOnTagChangedScript != null)
                {
                    runOnTagChangedScript.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    runOnTagChangedScript.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                    runOnTagChangedScript.Dispose();
                    runOnTagChangedScript = null;
                }


                if (objectTags != null)
                {
                    objectTags.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    objectTags.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    objectTags.UnregisterGetGviewEvent(GetParentView);
                    objectTags.Dispose();
                    objectTags = null;
                }

                //Children
                if (childObjects != null)
                {
                    // Children are detached from this object before each is cast to
                    // AbstractGObject and disposed.
                    DetachChildren(this);

                    foreach (var gobject in childObjects)
                        ((AbstractGObject)gobject).Dispose();

                    childObjects.Clear();
                    childObjects = null;
                }

                if (tagEventMap != null)
                {
                    // The tag properties are shared from the tag manager, so each event is only
                    // unsubscribed from its property before the event is disposed.
                    foreach (var item in tagEventMap)
                    {
                        // The subscription is turned off before the event is disposed.
                        item.Key.Subscribe(item.Value, false, false);
                        item.Value.Dispose();
                    }

                    tagEventMap.Clear();
                    tagEventMap = null;
                }

                if (templateDocument != null)
                {
                    templateDocument.Dispose();
                    templateDocument = null;
                }

                if (size != null)
                {
                    size.Dispose();
                    size = null;
                }

                // The canvas is not disposed; its children are cleared and the Loaded handler
                // removed so it no longer refers to this object.
                if (canvas != null)
                {
                    canvas.Children.Clear();
                    canvas.Loaded -= OnTemplateLoaded;
                    canvas = null;
                }
            }

            // The base Dispose runs after this class's fields are released, and the disposed flag
            // is set only after it returns.
            base.Dispose(disposing);

            disposed = true;
        }
        #endregion
    }
}
