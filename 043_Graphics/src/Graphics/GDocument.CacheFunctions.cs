#region using

using ConfigSuite.Security;
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;

#endregion

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        /// <summary>
        /// Removes the names of every descendant of a grouping from objectsByName, recursing into
        /// nested groupings; the grouping's own name is left in the index. The argument must be a
        /// GGrouping, or the cast throws.
        /// </summary>
        public void RemoveChildName(IGraphicObject obj)
        {
            foreach (var elt in ((GGrouping)obj).Children)
            {
                objectsByName.Remove(elt.Name.Text);
                if (elt is GGrouping)
                    RemoveChildName(elt);
            }
        }

        #region Cache Functions
        /// <summary>
        /// Executes the logical expressions and initializes the cached functions of all graphic objects
        /// </summary>
        public void InitializeCacheFunctions()
        {
            // Initialize logical runtime
            if (logicalCompiler != null && logicalCompiler.Units != null)
                foreach (var unit in logicalCompiler.Units)
                {
                    // Only GLogicalExpr units are run here, with a null argument; other compiled
                    // units are skipped.
                    if (unit is GLogicalExpr)
                        unit.Execute(null);
                }

            // Initialize graphic objects cache
            graphicObjects?.ForEach(x => x.InitializeCacheFunctions());
        }
        #endregion

        #region Init methods
        /// <summary>
        /// Set the init values of all objects
        /// </summary>
        public void SetObjectsInitValues()
        {
            // Does nothing when graphicObjects is null.
            graphicObjects?.ForEach(x => x.SetObjectInitValues());
        }
        #endregion
    }
}
