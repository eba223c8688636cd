/*
 * Exposes a grid chart's vertical and horizontal grid-line switches to scripts by reading and
 * writing the graph's config and then refreshing the grid-line visibility.
 */
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.ScriptObjects;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptGridChart : ScriptChart, IGridChart
    {
        private readonly GAbstractGraph myGObject;

        public ScriptGridChart(GAbstractGraph gObject):base(gObject)
        {
            myGObject = gObject;
        }

        public bool ShowVerticalLines
        {
            get => myGObject.Config.ShowVerticalLines.Value;
            set
            {
                // UpdatingProperties is set before the config write and the refresh and cleared
                // after them. If either call throws, the flag stays true.
                myGObject.UpdatingProperties = true;
                myGObject.Config.ShowVerticalLines.Value = value;
                myGObject.updateGridLinesVisibility();
                myGObject.UpdatingProperties = false;
            }
        }

        public bool ShowHorizontalLines
        {
            get => myGObject.Config.ShowHorizontalLines.Value;
            set
            {
                myGObject.UpdatingProperties = true;
                myGObject.Config.ShowHorizontalLines.Value = value;
                myGObject.updateGridLinesVisibility();
                myGObject.UpdatingProperties = false;
            }
        }
    }
}
