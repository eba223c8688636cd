using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Compilers;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// Base of the items of an object (the cells of a multi-tag viewer column, the entries of a
    /// combo box): a property container with a WPF component, its document and owner object, and
    /// whether its value comes from a tag or a screen tag (DataSourceType). Each kind of item
    /// builds its component and its HTML, and validates its expressions.
    /// </summary>
    [DataContract(Name = "AbstractItemGraphicObject", Namespace = "Graphics.Objects.ItemObjects")]
    public abstract class AbstractItemGraphicObject : AbstractPropertyContainer, IItemGraphicObject
    {
        [DataMember(Name = "DataSourceType")]
        private EnumLogicalExprItemReferenceType dataSourceType = EnumLogicalExprItemReferenceType.Tag;

        private FrameworkElement _component;
        private bool _disposed;

        /// <summary>The engine the item was subscribed with (null before).</summary>
        protected IEngine _engine;

        /// <summary>The item's WPF element (built once).</summary>
        protected abstract FrameworkElement CreateComponent();

        [Browsable(false)]
        public FrameworkElement Component => _disposed ? null : _component ??= CreateComponent();

        [Browsable(false)]
        public GDocument ParentDocument { get; set; }

        [Browsable(false)]
        public IGraphicObject ParentObject { get; set; }

        [Browsable(false)]
        public IEngine Engine => _engine;

        /// <summary>Whether "val" of the item's expressions is a tag or a screen tag.</summary>
        [Browsable(false)]
        public virtual EnumLogicalExprItemReferenceType DataSourceType
        {
            get => dataSourceType;
            set
            {
                if (dataSourceType == value)
                    return;
                dataSourceType = value;
                SetChanged(nameof(DataSourceType));
            }
        }

        /// <summary>The name of the kind of item, as the editor lists it.</summary>
        [Browsable(false)]
        public virtual string ObjectType => GetType().Name;

        public virtual void LoadContainer()
        {
        }

        public virtual void CleanContainer()
        {
        }

        public virtual void InitializeFunctionCode()
        {
        }

        public override void Subscribe(IEngine e, bool activate)
        {
            _engine = activate ? e : null;
            base.Subscribe(e, activate);
        }

        /// <summary>Follows the quality of the item's tag (value expression); nothing by default.</summary>
        public virtual void SubscribeQuality(IEngine e, bool activate, ITagProperty propValue)
        {
        }

        public virtual void UpdateLanguageDictionary()
        {
        }

        /// <summary>The language key the item shows, if any.</summary>
        public virtual string GetMtvItemLanguage()
        {
            return string.Empty;
        }

        /// <summary>Wires the change events of the item's parts; nothing by default.</summary>
        public virtual bool SetNotificationChange()
        {
            return true;
        }

        /// <summary>Lets the owner check the text typed in the item's expressions.</summary>
        public virtual void SetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
        }

        protected virtual void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            SetChanged(e.PropertyName);
        }

        protected virtual void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            SetChanging(e.PropertyName);
        }

        public virtual object Clone()
        {
            return Clone(GetType());
        }

        /// <summary>A new item of type t with this item's data source, document and owner.</summary>
        public virtual object Clone(Type t)
        {
            AbstractItemGraphicObject clone = (AbstractItemGraphicObject)Activator.CreateInstance(t);
            clone.dataSourceType = dataSourceType;
            clone.ParentDocument = ParentDocument;
            clone.ParentObject = ParentObject;
            return clone;
        }

        /// <summary>0 for an item of the same kind and data source.</summary>
        public virtual int CompareTo(object obj)
        {
            return obj is AbstractItemGraphicObject other && other.GetType() == GetType() && other.dataSourceType == dataSourceType ? 0 : 1;
        }

        /// <summary>
        /// The start of an item's cell in the HTML export: the cell element with its class and
        /// size; each kind of item adds its content.
        /// </summary>
        public virtual string GetHTMLBody(string lineIndex, string columnIndex, string path, string mtvName, bool inputEnabled, double width, double height, string defaultStyle, string fontStyle, bool isMTVModel = false)
        {
            return string.Empty;
        }

        public virtual string GetHTMLLogics(string columnIndex, ITagProperty property, bool input, GPropBrush textBackground, string mtvName)
        {
            return string.Empty;
        }

        [Browsable(false)]
        public virtual bool HasError => false;

        public virtual bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            return true;
        }

        [Browsable(false)]
        public virtual IList<CsToJsObject> CsToJsObjectsList => new List<CsToJsObject>();

        public string GenerateCsToJsFunctionName(string sFunctionName)
        {
            return ParentDocument != null ? ParentDocument.GenerateCsToJsFunctionName(sFunctionName) : sFunctionName;
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;
            _component = null;
            _engine = null;
            base.Dispose(disposing);
        }
    }
}
