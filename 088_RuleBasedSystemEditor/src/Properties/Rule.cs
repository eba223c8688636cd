namespace RuleBasedSystemEditor.Properties;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using RuleBasedSystemEditor.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Versioning;

/// <summary>
/// Regel Klasse.
/// </summary>
[DataContract(Name = "Rule", Namespace = "RuleBasedSystemEditor.Properties")]
public class Rule : INotifyPropertyChanging, INotifyPropertyChanged
{
    #region Fields (4)
    /// <summary>
    /// Private PHIObservableCollection with RuleExpressions.
    /// </summary>
    [DataMember(Name = "Expressions")]
    private PHIObservableCollection<RuleExpression> expressions;

    /// <summary>
    /// Next Operator.
    /// </summary>
    [DataMember(Name = "NextOperator")]
    private string nextOperator;

    /// <summary>
    /// Private string with name of the Document.
    /// </summary>
    private string docName;

    /// <summary>
    /// Public bool if expression isSelected.
    /// </summary>
    public bool IsSelected;

    /// <summary>
    ///  Indicates whether the object was disposed.
    /// </summary>
    private bool disposed = false;

    /// <summary>
    ///  Indicates whether the Dispose Method was called.
    /// </summary>
    private bool disposeCalled = false;
    #endregion Fields

    #region Events
    /// <summary>
    /// PropertyChangedEventHandler.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// PropertyChangingEventHandler.
    /// </summary>
    public event PropertyChangingEventHandler PropertyChanging;
    #endregion Events

    #region Properties
    /// <summary>
    /// Gets Expressions.
    /// </summary>
    public PHIObservableCollection<RuleExpression> Expressions
    {
        get
        {
            return this.expressions;
        }
    }

    /// <summary>
    /// Gets or sets DocName.
    /// </summary>
    public string DocName
    {
        get
        {
            return this.docName;
        }

        set
        {
            this.docName = value;
        }
    }

    /// <summary>
    /// Gets or sets NextOperator.
    /// </summary>
    public string NextOperator
    {
        get
        {
            return this.nextOperator;
        }

        set
        {
            if (this.nextOperator != value)
            {
                // The changing notice carries "Rule_NextOperator" while the changed notice carries
                // "NextOperator". Handlers that match on the name must use the matching string.
                this.SetChanging("Rule_NextOperator");
                this.nextOperator = value;
                this.SetChanged("NextOperator");
            }
        }
    }
    #endregion Properties

    #region Methods

    /// <summary>
    ///  Standard Constructor.
    /// </summary>
    public Rule()
    {
        this.expressions = new PHIObservableCollection<RuleExpression>();
        this.nextOperator = string.Empty;
    }

    /// <summary>
    /// Returns the Status.
    /// </summary>
    /// <returns>The status of the rule.</returns>
    public int GetRuleStatus()
    {
        // Status starts at 5, which is left only when there are no expressions or every expression
        // also reports 5. Only in that case is the bracket balance checked below.
        int status = 5;
        foreach (RuleExpression expression in this.Expressions)
        {
            int status1 = expression.GetExpressionStatus();
            // Once the status is 3 it stays, because case 3 breaks without change. From 2 or 5 the
            // next expression's status is taken as it is. From any other value only a 3 replaces
            // it. For example, expression statuses 5, 4, 2 give 4, and 4, 3, 5 give 3.
            switch (status)
            {
                case 2:
                case 5:
                    status = status1;
                    break;
                case 3:
                    break;
                default:
                    if (status1 == 3)
                    {
                        status = status1;
                    }

                    break;
            }
        }

        if (status == 5)
        {
            // Counts the expressions whose operator opens a bracket. Both sides are compared in
            // upper case, so "and (" and "AND (" also count. Expressions with a null operator are
            // skipped.
            int count = this.Expressions.Count(e => e.NextOperator != null && (e.NextOperator.ToUpper() == "And (".ToUpper() || e.NextOperator.ToUpper() == "Or (".ToUpper()));
            // Counts closing brackets. Only the totals are compared, not their order, so ")"
            // before "And (" still passes as balanced.
            int count2 = this.Expressions.Count(e => e.NextOperator != null && e.NextOperator.ToUpper() == ")");

            // A mismatch, for example two opening and one closing, logs a warning against this
            // document and turns the status into 3.
            if (count != count2)
            {
                MessageData data = new MessageData(string.Format(StringTable.RBS_Rule_Error_Parenthesis, string.Empty), this.docName, new RuleBasedSystemEditorReference());
                Logger.Log(LogLevel.MessageSeverity.Warning, data);
                status = 3;
            }
        }

        return status;
    }

    /// <summary>
    ///  Clones a Rule.
    /// </summary>
    /// <returns>A clone of the Rule.</returns>
    public Rule Clone()
    {
        Rule clone = new Rule();
        clone.DocName = this.DocName;
        clone.NextOperator = this.NextOperator;
        // The new Rule constructor already created an empty collection; this replaces it with
        // another empty one before the deep copy.
        clone.expressions = new PHIObservableCollection<RuleExpression>();

        foreach (RuleExpression expr in this.expressions)
        {
            // Each expression is cloned, so changes to the copy do not reach the original's
            // expressions. The clone has no event handlers registered.
            clone.expressions.Add(expr.Clone());
        }

        return clone;
    }

    /// <summary>
    /// Returns the next Operator.
    /// </summary>
    /// <param name="blockConnectors">All Connectors of the Block.</param>
    /// <returns>Returns the NextOperator.</returns>
    public string GetRuleOperator(List<SvConnectorsTo> blockConnectors)
    {
        // The result is "Or" when no connector list is given, when no expression has a connector,
        // or when no matching block is a logical operator.
        string nextOperator = "Or";
        if (blockConnectors != null && this.Expressions != null)
        {
            foreach (RuleExpression expression in this.Expressions)
            {
                // Only the first connector of each expression is looked up. The first expression
                // whose connector belongs to a logical operator block decides the result.
                if (expression.ConnectorsTo.Count > 0)
                {
                    SvConnectorInfo connector = expression.ConnectorsTo[0];
                    SvConnectorsTo cBlock = blockConnectors.FirstOrDefault(c => c.ItemsConnecting.FirstOrDefault(i => i.Id == connector.Id) != null);
                    if (cBlock != null && cBlock.Type == DiagramTypesEnum.LogicalOperators)
                    {
                        nextOperator = cBlock.NextOperator;
                        break;
                    }
                }
            }
        }

        return nextOperator;
    }

    /// <summary>
    ///  Manualy routes for all Events from PropertyChanged.
    /// </summary>
    /// <param name="prop">Name of the PropertyChanged.</param>
    protected void SetChanged(string prop)
    {
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }

    /// <summary>
    /// Registers PropertyChanged.
    /// </summary>
    /// <param name="handler">A PropertyChangedEventHandler.</param>
    public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        // While the application is being validated, no handlers are attached at all.
        if (!LogicalCompiler.ValidatingApplication)
        {
            if (this.PropertyChanged != null)
            {
                // Removing a handler with the same method first keeps the same handler from being
                // attached twice.
                this.UnregisterOnPropertyChanged(handler);
            }

            this.PropertyChanged += handler;
        }
    }

    /// <summary>
    /// Unregisters PropertyChanged.
    /// </summary>
    /// <param name="handler">A PropertyChangedEventHandler.</param>
    public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
        if (this.PropertyChanged != null)
        {
            Delegate[] d = this.PropertyChanged.GetInvocationList();
            for (int i = 0; i < d.Length; i++)
            {
                Delegate x = d[i];
                // Delegates are matched by method only, not by target. Registering a handler from
                // one instance therefore also removes handlers of other instances that use the
                // same method.
                if (x.Method == handler.Method)
                {
                    this.PropertyChanged -= (PropertyChangedEventHandler)x;
                }
            }
        }
    }

    /// <summary>
    ///  Manualy routes for all Events from PropertyChanging.
    /// </summary>
    /// <param name="name">Name of the PropertyChanging.</param>
    protected void SetChanging(string name)
    {
        if (this.PropertyChanging != null)
        {
            this.PropertyChanging.Invoke(this, new PropertyChangingEventArgs(name));
        }
    }

    /// <summary>
    ///  Manualy routes for all Events from PropertyChanging.
    /// </summary>
    /// <param name="args">Arguments of the PropertyChanging.</param>
    protected void SetChanging(PHINotifyCollectionChangingEventArgs args)
    {
        if (this.PropertyChanging != null)
        {
            this.PropertyChanging.Invoke(this, args);
        }
    }

    /// <summary>
    /// Registers RegisterOnPropertyChanging.
    /// </summary>
    /// <param name="handler">A PropertyChangingEventHandler.</param>
    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (!LogicalCompiler.ValidatingApplication)
        {
            if (this.PropertyChanging != null)
            {
                this.UnregisterOnPropertyChanging(handler);
            }

            this.PropertyChanging += handler;
        }
    }

    /// <summary>
    /// Unregisters UnregisterOnPropertyChanging.
    /// </summary>
    /// <param name="handler">A PropertyChangingEventHandler.</param>
    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (this.PropertyChanging != null)
        {
            // This works on a copy of the invocation list, so removing entries inside the loop
            // does not disturb the iteration.
            Delegate[] d = this.PropertyChanging.GetInvocationList();
            for (int i = 0; i < d.Length; i++)
            {
                Delegate x = d[i];
                if (x.Method == handler.Method)
                {
                    this.PropertyChanging -= (PropertyChangingEventHandler)x;
                }
            }
        }
    }

    /// <summary>
    /// Implement Dispose.
    /// </summary>
    /// <param name="disposing">True if disposing.</param>
    public void Dispose(bool disposing)
    {
        // Check to see if Dispose has already been called.
        if (!this.disposed && !this.disposeCalled)
        {
            // Expressions are disposed and the collection is set to null. After this, Expressions
            // returns null and GetRuleStatus would fail on it.
            if (disposing)
            {
                if (this.expressions != null)
                {
                    foreach (RuleExpression expr in this.expressions)
                    {
                        expr.Dispose(disposing);
                    }

                    this.expressions.Clear();

                    this.expressions = null;
                }

                this.nextOperator = null;
            }

            // Note disposing has been done.
            this.disposed = true;
            // Only the disposed flag stops a second run. Every call after the first does nothing,
            // whatever the value of disposing.
            this.disposeCalled = false;
        }
    }

    #endregion Methods
}
