/*
 * Reloads and checks the columns of a multi-tag grid viewer. A timer callback starts a background
 * reload of the data source unless all graphics threads are being aborted. The column setup waits
 * until the data grid has loaded, then reads the selected index, fits the last column and colors
 * the cells of each configured column. Column graphic objects that report errors get their parent
 * links set, their container cleared and reloaded, and any faulty mouse event code validated
 * again.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.ItemObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using WPFHelpers.Controls;

namespace Graphics.Objects 
{
  public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
  {
    //------------------------------------------------------------------------------------
    private void OnRefreshTimerElapsed(object? p_Sender, ElapsedEventArgs p_Args)
    {
      if (RuntimeConfiguration.Program.AbortAllGraphicsThreads)
        return;

      // The reload runs on the thread pool, so the timer thread is not blocked; the field is
      // overwritten with the new task without waiting for the previous one.
      this.loadTask = Task.Run(new Action(this.ReloadDataSource));
    }

    //------------------------------------------------------------------------------------
    private void InitializeColumnsWhenLoaded(object? p_Sender, EventArgs p_EventArgs)
    {
      if (this.disposed == true)
        return;

      if (this.dataGrid.IsLoaded == false)
      {
        // If the grid is not loaded yet, setup is deferred to the grid's Loaded event.
        this.dataGrid.Loaded += this.MultiTagViewer_Loaded;
        return;
      }

      // When the expression is not a plain integer, TryParse writes 0 into the field, so "abc"
      // gives index 0.
      int.TryParse(this.selectedArrayIndexExpr.Expression, out this.lastSelectedGridIndexValue);
      this.FitLastColumnToViewport();

      int i = 0;

      // Count is read again on each pass, and an empty column list returns at once.
      while (true)
      {
        if (i >= this.Config.ColumnsFields.Count)
          return;

        this.ApplyCellColors(Config.ColumnsFields[i], i);
        i++;
      }
    }

    [ Browsable(false) ]
    public int LastSelectedGridIndex { get => this.lastSelectedGridIndexValue; set => this.lastSelectedGridIndexValue = value; }

    //--------------------------------------------------------------------
    public void VerifyColumnsFields()
    {

      try
      {
        if (this.config is not null)
          foreach (var item in this.config.ColumnsFields)
          {
            if (item.GraphicObject is null)
              continue;

            if (item.GraphicObject.HasError == false)
              continue;

            if (item.GraphicObject is AbstractItemGraphicObject abstractItem)
            {
              // The parent links are assigned before the container is cleaned and reloaded.
              item.GraphicObject.ParentDocument = this.ParentDocument;
              item.GraphicObject.ParentObject = this;
              item.GraphicObject.CleanContainer();
              item.GraphicObject.LoadContainer();

              if (abstractItem.MouseDown != null && abstractItem.MouseDown.HasError)
                abstractItem.MouseDown.ValidateCodeByEvent();

              if (abstractItem.MouseUp != null && abstractItem.MouseUp.HasError)
                abstractItem.MouseUp.ValidateCodeByEvent();

              if (abstractItem.MouseWhile != null && abstractItem.MouseWhile.HasError)
              {
                abstractItem.MouseWhile.ValidateCodeByEvent();
              }

              if (abstractItem.MouseDoubleClick != null && abstractItem.MouseDoubleClick.HasError)
                abstractItem.MouseDoubleClick.ValidateCodeByEvent();
            }
          }
      }
      catch (Exception ex)
      {
        // Every exception is swallowed; it is logged as a warning only at runtime.
        if (RuntimeConfiguration.Program.IsRuntime)
          RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, ex);
      }
    }
  }
}
