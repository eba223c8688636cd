using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading;
using ConfigSuite.ProjectSettings;
using Graphics.Helpers;
using Kernel.Logic;
using WPFHelpers.Compilers;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// The mouse logic of an item (a cell of a multi-tag viewer column): MouseDown, MouseUp,
    /// MouseWhile and MouseDoubleClick run with the cell's value ("ref object val") and row index
    /// ("int index"); what the logic leaves in val is written back to the cell's tag. Also the
    /// e-signature check of the owner and the helpers the items' HTML export shares.
    /// </summary>
    public abstract partial class AbstractItemGraphicObject
    {
        [DataMember(Name = "MouseDown", IsRequired = false)]
        private GItemLogic mouseDownLogic;

        [DataMember(Name = "MouseUp", IsRequired = false)]
        private GItemLogic mouseUpLogic;

        [DataMember(Name = "MouseWhile", IsRequired = false)]
        private GItemLogic mouseWhileLogic;

        [DataMember(Name = "MouseDoubleClick", IsRequired = false)]
        private GItemLogic mouseDoubleClickLogic;

        public GItemLogic MouseDown
        {
            get => RetrieveLogic(ref mouseDownLogic, "MouseDown");
            set => mouseDownLogic = value;
        }

        public GItemLogic MouseUp
        {
            get => RetrieveLogic(ref mouseUpLogic, "MouseUp");
            set => mouseUpLogic = value;
        }

        public GItemLogic MouseWhile
        {
            get => RetrieveLogic(ref mouseWhileLogic, "MouseWhile");
            set => mouseWhileLogic = value;
        }

        public GItemLogic MouseDoubleClick
        {
            get => RetrieveLogic(ref mouseDoubleClickLogic, "MouseDoubleClick");
            set => mouseDoubleClickLogic = value;
        }

        /// <summary>Whether the item has MouseWhile code (the cell then repeats it while pressed).</summary>
        public bool IsMouseWhileSetted => mouseWhileLogic != null && mouseWhileLogic.HasCode;

        protected GItemLogic RetrieveLogic(ref GItemLogic logic, string action)
        {
            if (logic == null)
            {
                logic = new GItemLogic();
                InitLogic(logic);
            }
            if (string.IsNullOrEmpty(logic.FunctionName) && ParentObject != null)
                logic.FunctionName = ParentObject.Name.Text + "_" + GetType().Name + "_" + action;
            return logic;
        }

        /// <summary>Gives the clone copies of the item's mouse logic.</summary>
        private void CloneLogics(AbstractItemGraphicObject clone)
        {
            clone.mouseDownLogic = mouseDownLogic?.Clone(clone) as GItemLogic;
            clone.mouseUpLogic = mouseUpLogic?.Clone(clone) as GItemLogic;
            clone.mouseWhileLogic = mouseWhileLogic?.Clone(clone) as GItemLogic;
            clone.mouseDoubleClickLogic = mouseDoubleClickLogic?.Clone(clone) as GItemLogic;
        }

        /// <summary>Attaches a logic to this item.</summary>
        public void InitLogic(GLogic logic)
        {
            if (logic != null)
                logic.Container = this;
        }

        public void ExecuteMouseDown(ref object value, ref bool handled, int index)
        {
            ExecuteLogic(mouseDownLogic, ref value, ref handled, index);
        }

        public void ExecuteMouseUp(ref object value, ref bool handled, int index)
        {
            ExecuteLogic(mouseUpLogic, ref value, ref handled, index);
        }

        public void ExecuteMouseWhile(ref object value, ref bool handled, int index)
        {
            ExecuteLogic(mouseWhileLogic, ref value, ref handled, index);
        }

        public void ExecuteMouseDoubleClick(ref object value, ref bool handled, int index)
        {
            ExecuteLogic(mouseDoubleClickLogic, ref value, ref handled, index);
        }

        /// <summary>
        /// Runs the logic with (val, index); handled tells the caller to write val back to the tag.
        /// </summary>
        protected void ExecuteLogic(GItemLogic logic, ref object value, ref bool handled, int index)
        {
            if (logic == null || !logic.HasCode || logic.LogicalUnit == null)
                return;
            if (!ProjectSettingsHandler.IsUnitTest && !logic.LogicalUnit.IsSubscribed)
                logic.LogicalUnit.Subscribe(_engine, this, GetLogicID(logic.LogicalUnit), true);
            object[] parameters = { value, index };
            logic.LogicalUnit.Execute(parameters);
            value = parameters[0];
            handled = true;
        }

        /// <summary>
        /// Asks for the owner's e-signature (auditing on, owner configured for it) before value is
        /// written; true when no signature is needed or the user signed.
        /// </summary>
        public bool CheckEsign(string value)
        {
            if (!ProjectSettingsHandler.AuditEnabled || !(ParentObject is MultiTagViewer viewer) || !viewer.HasEsign())
                return true;
            viewer.Esign.ValueParam = value;
            return EsignHelper.ShowEsignWindow(viewer, "");
        }

        /// <summary>Undoes SetItemsExprNotificationChanges.</summary>
        public virtual void UnsetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            foreach ((string _, GItemExpr expr) in Exprs)
                expr.UnregisterOnAcceptExpressionValueEvent(handler);
        }

        /// <summary>The name messages give for the item: its owner's name.</summary>
        protected string ItemName => ParentObject != null ? ParentObject.Name.Text : ObjectType;

        /// <summary>Attaches an expression of the item to it (not while HTML is being saved).</summary>
        protected void InitExpr(GItemExpr expression)
        {
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;
            if (expression != null)
                expression.Container = this;
        }

        /// <summary>
        /// Whether the expression uses the row index; if so it becomes the quoted cell template
        /// with each index as "{&lt;=index=&gt;}" (as "{&lt;=val=&gt;}" marks the value).
        /// </summary>
        protected bool HasIndexExpression(ref string expression)
        {
            if (string.IsNullOrEmpty(expression) || !Regex.IsMatch(expression, "\\b" + GLogicalExprItem.DEFAULT_ITEM_EXPR_INDEX_PARAMETER + "\\b"))
                return false;
            expression = "\"" + ParseIndexTag(expression).Replace("\"", "") + "\"";
            return true;
        }

        /// <summary>The body of a generated script function with the row index marked.</summary>
        protected string ParseIndexTag(string code)
        {
            if (string.IsNullOrEmpty(code))
                return code;
            int open = code.IndexOf('{'), close = code.LastIndexOf('}');
            if (code.TrimStart().StartsWith("function") && open >= 0 && close > open)
                code = code.Substring(open + 1, close - open - 1).Trim();
            return Regex.Replace(code, "\\b" + GLogicalExprItem.DEFAULT_ITEM_EXPR_INDEX_PARAMETER + "\\b", "{<=index=>}");
        }

        /// <summary>The code with each use of the value parameter replaced by replacement.</summary>
        protected string ParseValTag(string code, string replacement)
        {
            if (string.IsNullOrEmpty(code))
                return code;
            return Regex.Replace(code, "\\b" + GLogicalExprItem.DEFAULT_ITEM_EXPR_CODE + "\\b", replacement.Replace("$", "$$"));
        }
    }
}
