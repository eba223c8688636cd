/*
 * Part of the expression class covering construction defaults, teardown, language-dictionary
 * updates and tag subscription. The constructor prepares empty text and empty tag dictionaries,
 * and Dispose later releases the engine info, compiler and logical expression with its handlers.
 * LoadTagProperty subscribes only when the tag manager returns a property.
 */
using Editors; using Kernel; using Kernel.Engine;
using Kernel.Logic; using System; using System.Collections.Generic; using System.ComponentModel; using System.Diagnostics;
using System.Threading.Tasks; using System.Runtime.Serialization;

using Graphics.Objects;
using System.Linq;
using Graphics.Objects.Properties;
using Kernel.Tag; using Kernel.Helpers;

namespace Graphics
{
  #region GExpression
  /// <summary>
  /// Expressions
  /// </summary>  
  public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty,
    ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
  {
    #region private data
    static protected LogicalFactory _fact = new LogicalFactory();
    #endregion  

    public virtual void UpdateLanguageDictionary()
    {
      // Only non-empty text with neither '@' nor '#' is sent, so a null or empty Expr does
      // nothing.
      if (LanguageHelper.IsLanguageEnabled)
      {
        if (!string.IsNullOrEmpty(Expr) && !Expr.Contains('@') && !Expr.Contains('#'))
        {
          LanguageHelper.UpdateLanguageDictionary(Expr);
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);     
    }

    protected virtual void Dispose(bool disposing)
    {
      // A second Dispose call returns here, so nothing is disposed or unregistered twice.
      if (isDisposed == true)
      {
        return;
      }

      // With disposing false, only the flag is set and no managed references are released.
      if (disposing == true)
      {
        if (this.engineInfo is not null)
        {
          this.engineInfo.Dispose();
          this.engineInfo = null;
        }

        if (s_oLogicalCompiler is not null)
        {
          s_oLogicalCompiler.Clear();
          s_oLogicalCompiler = null;
        }

        if (_lexpr is not null)
        {
          LogicalUnit logicalUnit = _lexpr as LogicalUnit;
          if (logicalUnit != null)
          {
            // A new delegate over the same method and this instance compares equal to the earlier
            // one, so these calls can name the handlers registered for this object.
            logicalUnit.UnregisterScreenTagExprCall(new LogicalUnit.ScreenTagExprCallHandler(GetScreenTagEnumerators));

            logicalUnit.UnregisterIsScreenTagExprCall(new LogicalUnit.IsScreenTagExprCallHandler(MatchesScreenTag));
          }

          _lexpr.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(ProcessPropertyChanged));

          // Handlers are removed before disposal, and the field is then nulled so later code sees
          // no expression.
          _lexpr.Dispose();
          _lexpr = null;
        }

        _id = null;
        _expr = null;

        _container = null;
      }
      isDisposed = true;
    }

    public GExpr()
    {
      _expr = "";
      // The object starts in loading state.
      _isLoading = true;     
      errorMessage = "";
      isActive = true;
      isEnabled = true;
      wecMlfTiol = true;
      acceptNumericConstants = true;
      cachedText = "";
      commonPropertyEqual = true;
      canValidate = true;
      addressesITag = true;
      tagIndexes = new Dictionary<ITagProperty, int>();
      tagEvents = new Dictionary<ITagProperty, IEvent>();

    }

    #region Tags Events

    private void LoadTagProperty(String tagName)
    {
      ITagProperty tagProperty = ViewerTagManager.GetTagProperty(tagName, (int)PropArrayNames.Quality, true); 
      // An unknown tag returns silently without subscribing.
      if (tagProperty is null) { 
        return; 
      }

      SubscribeTagProperty(tagProperty);

    }
    #endregion
  }
  #endregion GExpression
}
