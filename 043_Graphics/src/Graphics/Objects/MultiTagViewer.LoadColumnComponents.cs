/*
 * Part of MultiTagViewer that handles its columns and expressions: one method has each configured
 * column item load its component data for this viewer, and the other clears container references
 * from the base object, every column item, the two index expressions and the seven brush
 * expressions.
 */
using System;
using Kernel;
using System.ComponentModel;
using Kernel.Messages;
using Graphics.Objects.Properties;
namespace Graphics.Objects
{
    /// <summary>
    /// The tabular view of data that can read data froma a viewer or the event mto display all the data
    /// </summary>
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
    {
    /// <summary>
    /// Passes this viewer to each item in Config.ColumnsFields; an empty list does nothing.
    /// </summary>
    private void LoadColumnComponents()
        {
            foreach(MultiTagViewerItem itm in Config.ColumnsFields)
                itm.LoadComponentData(this);
  }
        public override void CleanContainer()
        {
            try
            {
                base.CleanContainer();
                foreach (MultiTagViewerItem itm in Config.ColumnsFields)
                    itm.CleanContainer();
                // Each assignment sets an expression's Container to null.
                selectedGridIndexExpr.Container = null;
                selectedArrayIndexExpr.Container = null;
                backgroundBrush.Expression.Container = null;
                borderColorBrush.Expression.Container = null;
                headerBackgroundBrush.Expression.Container = null;
                headerForegroundBrush.Expression.Container = null;
                lineStyleBrush.Expression.Container = null;
                alternatedLineStyleBrush.Expression.Container = null;
                selectedLineStyleBrush.Expression.Container = null;
            }
            catch(Exception ex )
            {
                // An exception skips the remaining steps and is swallowed; it is logged as an
                // error only at runtime, otherwise dropped.
                if(ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
              Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, ex);
            }

            

        }
    }
}
