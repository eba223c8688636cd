/*
 * Keeps the logic units and expressions attached to a property container and connects them to an
 * engine. An expression is stored in both lists, because AddExpr also adds it as a unit. Subscribe
 * passes each expression its position in logicalExprs, and Handler uses that same position to run
 * it again. GetLogicID reports positions in logicalUnits instead. Items builds its wrapper list
 * once, on first read, and caches it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using WPFHelpers.Guide;

namespace Editors {
    [DataContract(Name = "AbstractPropertyContainer", Namespace = "Editors")]
    public partial class AbstractPropertyContainer
        : IPropertyContainer,
          INotifyPropertyChanged,
          INotifyPropertyChanging,
          IHelpIndex,
          IDisposable,
          IGuide {
        private IList<ILogicalUnit> logicalUnits;
        private IList<ILogicalExpr> logicalExprs;

        /// <summary>
        /// The DataContract serializer does not run constructors, so the flag is set here. A
        /// container that has been deserialized therefore runs every expression when it is
        /// subscribed with activate true.
        /// </summary>
        [OnDeserialized]
        private void SetExpressionExecuteOnSubscribeProperty(StreamingContext c) {
            ExecuteExprOnSubscribe = true;
        }

        public const string htmlDictionaryKeysSufix = ".dicKeys";
        public const string htmlDictionaryValuesSufix = ".dicValues";
        private PropertyChangedEventHandler propertyChanged;
        private PropertyChangingEventHandler propertyChanging;
        protected bool m_bInUndoRedo;
        protected bool m_bChanged;
        protected bool _disposed;
        private bool executeExprOnSubscribe;
        private bool isSubscribed;
        /// <summary>
        /// Stays null until Items is first read. After that it is never rebuilt, even if logic
        /// changes.
        /// </summary>
        private List<object> items;

        /// <summary>
        /// Empties both lists but keeps them allocated, so later adds reuse them.
        /// </summary>
        protected void ClearLogic() {
            if (logicalUnits != null) {
                logicalUnits.Clear();
            }

            if (logicalExprs == null)
                return;

            logicalExprs.Clear();
        }

        [HideProperty]
        [Browsable(false)]
        public IList<object> Items {
            get {
                if (this.items == null) {
                    this.items = new List<object>();
                    this.items.AddRange(PropertyWrapper.CreateItemsList(this));
                }

                return this.items;
            }
        }

        public virtual void Config(object sender, EventArgs e) {
        }

        [HideProperty]
        [Browsable(false)]
        public bool IsSubscribed {
            get { return this.isSubscribed; }
            set { this.isSubscribed = value; }
        }

        [HideProperty]
        [Browsable(false)]
        public bool ExecuteExprOnSubscribe {
            get { return this.executeExprOnSubscribe; }
            set { this.executeExprOnSubscribe = value; }
        }

        public virtual void Subscribe(IEngine e, bool activate) {
            this.isSubscribed = activate;
            if (logicalExprs != null) {
                int count = logicalExprs.Count;
                for (int index = 0; index < count; ++index) {
                    ILogicalUnit exprUnit = logicalExprs[index];
                    exprUnit.Subscribe(e, this, index, activate);
                    // Expressions run only on activation. If ExecuteExprOnSubscribe is false, an
                    // expression runs only when it has no screen-tag expression and this container
                    // is not an IMtvItem. Deactivation never runs one.
                    if (activate && (this.ExecuteExprOnSubscribe || (!exprUnit.HasScreenTagExpression && !(this is IMtvItem))))
                        exprUnit.Execute(null);
                }
            }

            if (logicalUnits == null)
                return;

            // Units are not subscribed when activating against the engine named "Graphics".
            // Deactivation still reaches them, and expressions have already been handled above.
            if (activate) {
                if (e.EngineName.Equals("Graphics"))
                    return;
            }

            int unitCount = logicalUnits.Count;
            for (int index = 0; index < unitCount; ++index)
                logicalUnits[index].Subscribe(e, this, index, activate);
        }

        public void AddUnit(ILogicalUnit unit) {
            if (unit == null)
                return;

            if (this.logicalUnits == null)
                this.logicalUnits = new List<ILogicalUnit>();

            // Null and duplicate units are ignored, so each unit keeps a single position.
            if (!this.logicalUnits.Contains(unit))
                this.logicalUnits.Add(unit);
        }

        public void RemoveUnit(ILogicalUnit unit) {
            if (unit == null || this.logicalUnits == null)
                return;

            if (this.logicalUnits.Contains(unit))
                this.logicalUnits.Remove(unit);
        }

        public void AddExpr(ILogicalExpr expr) {
            if (expr == null)
                return;

            // Adding the expression as a unit makes it visible to GetLogics and GetLogicID.
            this.AddUnit(expr);

            if (this.logicalExprs == null)
                this.logicalExprs = new List<ILogicalExpr>();

            if (!this.logicalExprs.Contains(expr))
                this.logicalExprs.Add(expr);
        }

        /// <summary>
        /// Removes the expression from both lists, so their positions shift for any later entries.
        /// </summary>
        public void RemoveExpr(ILogicalExpr expr) {
            if (this.logicalExprs != null && this.logicalExprs.Contains(expr))
                this.logicalExprs.Remove(expr);

            if (this.logicalUnits == null)
                return;

            if (this.logicalUnits.Contains(expr))
                this.logicalUnits.Remove(expr);
        }

        /// <summary>
        /// Merges into the caller's list without duplicates, so one list can gather logic from
        /// several containers.
        /// </summary>
        public virtual void GetLogics(IList<ILogicalUnit> units) {
            if (this.logicalUnits == null)
                return;

            foreach (ILogicalUnit logicalUnit in this.logicalUnits) {
                if (!units.Contains(logicalUnit))
                    units.Add(logicalUnit);
            }
        }

        /// <summary>
        /// Returns -1 when there are no units or the unit is absent; otherwise returns its position
        /// in logicalUnits.
        /// </summary>
        public int GetLogicID(ILogicalUnit unit) {
            if (this.logicalUnits == null || this.logicalUnits.Count == 0)
                return -1;

            if (!this.logicalUnits.Contains(unit))
                return -1;

            return this.logicalUnits.IndexOf(unit);
        }

        public virtual void Handler(int id) {
            // The id is a position in logicalExprs. With three expressions, ids 0 to 2 run, while
            // -1 or 3 do nothing.
            if (id < 0 || this.logicalExprs == null || id > this.logicalExprs.Count - 1)
                return;
            ((ILogicalUnit) this.logicalExprs[id]).Execute((object[]) null);
        }

        public virtual string getIndex() {
            return "HelpSuite";
        }
    }
}
