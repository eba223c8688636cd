/*
 * Copies, compares and updates GExpr expression values, and copies the accept-expression handlers
 * to another GExpr. SetValue reads only the Expression and Error of the incoming GExpr. When its
 * expression differs, the update turns validation off around the assignment and raises one
 * "Expression" change notice.
 */
using System;
using System.ComponentModel;

namespace Graphics
{
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, Graphics.Objects.Properties.IGraphicProperty, Kernel.Helpers.ICommonProperty, IDataErrorInfo, IDisposable, Kernel.Tag.IEventHandler
    {
        public virtual object Clone(object obj)
        {
            if (!(obj is GExpr))
                return null;

            GExpr _clone = new GExpr();

            // Expression and IsEnabled are copied only when this instance and obj hold equal
            // values; otherwise the clone keeps its defaults. cachedText is always copied.
            if (this.Expression.Equals(((GExpr)obj).Expression))
                _clone.Expression = this.Expression;
            if (this.IsEnabled.Equals(((GExpr)obj).IsEnabled))
                _clone.IsEnabled = this.IsEnabled;

            _clone.cachedText = cachedText;

            return _clone;
        }

        public virtual int CompareTo(object obj)
        {
            GExpr _src = obj as GExpr;

            // Returns only 1 or 0, never a negative value, so the result tells equal from unequal
            // expressions and gives no order.
            if (_src == null ||
                !_src.Expression.Equals(this.Expression))
                return 1;

            return 0;
        }

        public virtual void SetValue(object newValue, string propertyName)
        {
            if (!(newValue is GExpr _src))
                return;

            // "@" signs are stripped before comparing, so "@x" and "x" count as equal and nothing
            // changes.
            if (!Expression.Replace("@", "").Equals(
                _src.Expression.Replace("@", ""))
                )
            {
                this.CanValidate = false;
                this.AcceptStringConstants = true;
                // cachedText is empty while Expression is assigned and is then restored, so this
                // instance keeps its own cached text.
                string _savedText = cachedText;
                cachedText = "";
                this.Expression = _src.Expression;
                cachedText = _savedText;
                this.AcceptStringConstants = false;
                this.Error = _src.Error;
                this.CanValidate = true;
                SetChanged("Expression");
            }
        }

        [BrowsableAttribute(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return commonPropertyEqual; }
            set
            {
                // The change notice is raised only when the flag actually changes.
                if (commonPropertyEqual == value)
                    return;
                commonPropertyEqual = value;
                SetChanged(nameof(IsCommonPropertyEqual));
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
            var _clone = oTargetObject as GExpr;
            if (_clone == null)
                return;
            _clone.PropertyName = this.PropertyName;
            if (acceptExpressionValueHandler != null)
            {
                // Only delegates of type AcceptExpressionValueHandler are registered again on the
                // target.
                Delegate[] _delList = acceptExpressionValueHandler.GetInvocationList();
                for (int i = 0; i < _delList.Length; i++)
                {
                    Delegate del = _delList[i];
                    if (del is AcceptExpressionValueHandler)
                        _clone.RegisterOnAcceptExpressionValueEvent(
                            del as AcceptExpressionValueHandler);
                }
            }
        }
    }
}
