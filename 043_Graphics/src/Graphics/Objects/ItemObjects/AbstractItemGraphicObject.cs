using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
    [KnownType(typeof(GItemText)), KnownType(typeof(GItemButton)), KnownType(typeof(GItemCheckBox)), KnownType(typeof(GItemImage)), KnownType(typeof(GItemComboBox))]
    public abstract partial class AbstractItemGraphicObject : AbstractPropertyContainer, IItemGraphicObject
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
                ApplyReferenceType();
                SetChanged(nameof(DataSourceType));
            }
        }

        /// <summary>The name of the kind of item, as the editor lists it.</summary>
        [Browsable(false)]
        public virtual string ObjectType => GetType().Name;

        /// <summary>
        /// The item's expressions under the names its changes are reported by; the base attaches,
        /// wires, compares, validates and disposes these (GItemText keeps its own).
        /// </summary>
        protected virtual IEnumerable<(string Name, GItemExpr Expr)> ItemExpressions => Array.Empty<(string, GItemExpr)>();

        private IEnumerable<(string Name, GItemExpr Expr)> Exprs => ItemExpressions.Where(e => e.Expr != null);

        /// <summary>Expressions that are exactly "val" read the item's data source directly.</summary>
        private void ApplyReferenceType()
        {
            foreach ((string _, GItemExpr expr) in Exprs)
                if (expr != null && expr.LogicalExpr != null && expr.Expression == GLogicalExprItem.DEFAULT_ITEM_EXPR_CODE)
                    ((GLogicalExprItem)(object)expr.LogicalExpr).ReferenceType = DataSourceType;
        }

        public virtual void LoadContainer()
        {
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;
            foreach ((string _, GItemExpr expr) in Exprs)
                if (expr != null)
                    expr.Container = this;
            ApplyReferenceType();
        }

        public virtual void CleanContainer()
        {
            foreach ((string _, GItemExpr expr) in Exprs)
                if (expr != null)
                    expr.Container = null;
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
            if (LogicalCompiler.ValidatingApplication)
                return true;
            foreach ((string _, GItemExpr expr) in Exprs)
            {
                expr.RegisterOnPropertyChanged(ProcessPropertyChanged);
                if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    expr.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        /// <summary>Lets the owner check the text typed in the item's expressions.</summary>
        public virtual void SetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            foreach ((string _, GItemExpr expr) in Exprs)
                expr.RegisterOnAcceptExpressionValueEvent(handler);
        }

        /// <summary>A change of one of the item's expressions is reported under its name.</summary>
        protected virtual void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            foreach ((string name, GItemExpr expr) in Exprs)
                if (obj == expr)
                {
                    if (e.PropertyName != "AcceptReservedWords")
                        SetChanged(name);
                    return;
                }
            SetChanged(e.PropertyName);
        }

        protected virtual void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            foreach ((string name, GItemExpr expr) in Exprs)
                if (obj == expr)
                {
                    SetChanging(name);
                    return;
                }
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
            CloneLogics(clone);
            return clone;
        }

        /// <summary>0 for an item of the same kind and data source.</summary>
        public virtual int CompareTo(object obj)
        {
            if (!(obj is AbstractItemGraphicObject other) || other.GetType() != GetType() || other.dataSourceType != dataSourceType)
                return 1;
            return ItemExpressions.Select(e => e.Expr).SequenceEqual(other.ItemExpressions.Select(e => e.Expr), ExprComparer.Instance) ? 0 : 1;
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
        public virtual bool HasError => ItemExpressions.Any(e => e.Expr != null && e.Expr.HasError);

        public virtual bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            bool valid = true;
            foreach ((string _, GItemExpr expr) in Exprs)
                valid &= expr.Validate(expr.Expression, ref errors, propertyName, objectName, fileName, "");
            return valid;
        }

        private sealed class ExprComparer : IEqualityComparer<GItemExpr>
        {
            public static readonly ExprComparer Instance = new ExprComparer();
            public bool Equals(GItemExpr x, GItemExpr y) => x == null ? y == null : y != null && x.CompareTo(y) == 0;
            public int GetHashCode(GItemExpr obj) => 0;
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
            if (disposing)
                foreach ((string _, GItemExpr expr) in Exprs)
                {
                    expr.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    expr.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    expr.Dispose();
                }
            _component = null;
            _engine = null;
            base.Dispose(disposing);
        }
    }
}
