/*
 * Keeps one trend series as a pair of parallel, preallocated x/y arrays that a ScottPlot SignalXY
 * plots. renderIndex counts the points written so far. Each append sets the signal's
 * MaxRenderIndex so only the filled prefix is drawn. The arrays grow by doubling when an append
 * would pass their end. Points added one at a time are also kept by x in an online dictionary.
 */
using ScottPlot;
using ScottPlot.Plottables;
using System;
using System.Collections.Generic;

namespace Graphics.Objects.Trend
{
    public class ScottPlotValue : IDisposable
    {
        public double[] yValues;
        public double[] xValues;
        private int renderIndex;
        public SignalXY SignalXY;
        public ScottPlot.AxisPanels.LeftAxis YAxis;
        /// <summary>
        /// Keyed by x, so a repeated x replaces the earlier y instead of adding an entry.
        /// </summary>
        private Dictionary<double, double> OnlinePoints;
        public Color? PenColor = null;

        /// <summary>
        /// Static, so growth in one instance raises the starting size for every later instance.
        /// </summary>
        public static int ValuesLength = 1000000;

        public ScottPlotValue()
        {
            OnlinePoints = new Dictionary<double, double>();
            this.renderIndex = 0;
            yValues = new double[ValuesLength];
            xValues = new double[ValuesLength];
        }

        public Dictionary<double, double> GetOnlinePoints()
        {
            if (OnlinePoints == null)
                OnlinePoints = new Dictionary<double, double>();
            return OnlinePoints;
        }

        /// <summary>
        /// Zeroes the arrays but keeps their current length; the online dictionary is left
        /// untouched.
        /// </summary>
        public void ResetScottPlotSource()
        {
            Array.Clear(yValues);
            Array.Clear(xValues);
            renderIndex = 0;
        }
        public bool CheckValuesLength()
        {
            return CheckValuesLength(renderIndex);
        }

        /// <summary>
        /// Doubles the arrays until index newLenght fits. For example, with length 1,000,000 and
        /// newLenght 1,000,000 it loops once to 2,000,000. Resize replaces both array objects, and
        /// the true result reports that this happened.
        /// </summary>
        public bool CheckValuesLength(int newLenght)
        {
            var result = false;
            while (newLenght >= xValues.Length)
            {
                ValuesLength += ValuesLength;
                result = true;
                Array.Resize(ref yValues, ValuesLength);
                Array.Resize(ref xValues, ValuesLength);
            }
            return result;
        }

        /// <summary>
        /// Writes at renderIndex without advancing it, repeating the last y at the current OLE
        /// time. The next real point overwrites this slot.
        /// </summary>
        public void AddFakePoint()
        {
            if (renderIndex > 0)
            {
                CheckValuesLength();
                xValues[renderIndex] = DateTime.Now.ToOADate();
                yValues[renderIndex] = yValues[renderIndex - 1];
                if (SignalXY != null)
                    SignalXY.MaxRenderIndex = renderIndex;
            }
        }

        public void AddRealPoint(double x, double y)
        {
            if (OnlinePoints == null)
                OnlinePoints = new Dictionary<double, double>();

            if (!OnlinePoints.ContainsKey(x))
                OnlinePoints.Add(x, y);
            else
                OnlinePoints[x] = y;

            CheckValuesLength();

            xValues[renderIndex] = x;
            yValues[renderIndex] = y;

            if (SignalXY != null)
                SignalXY.MaxRenderIndex = renderIndex;

            renderIndex++;
        }

        public void AddRealPoints(double[] xs, double[] ys)
        {
            CheckValuesLength(renderIndex + xs.Length);

            // The loop stops at the smaller of xs.Length and 1,000,000, and ys is read at the same
            // indices.
            int endInd = Math.Min(xs.Length, 1000000);

            for (int i = 0; i < endInd; i++)
            {
                var x = xs[i];
                var y = ys[i];
                xValues[renderIndex] = x;
                yValues[renderIndex] = y;
                if (SignalXY != null)
                    SignalXY.MaxRenderIndex = renderIndex;
                renderIndex++;
            }
            // Reasserts the last written index after the loop. Unlike AddRealPoint, these points
            // are not recorded in the online dictionary.
            if (SignalXY != null && renderIndex > 0)
                SignalXY.MaxRenderIndex = renderIndex - 1;
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PenColor = null;
                    yValues = null;
                    xValues = null;
                    SignalXY = null;
                    YAxis = null;

                    if (OnlinePoints != null)
                    {
                        OnlinePoints.Clear();
                        OnlinePoints = null;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
