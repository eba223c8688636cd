// Stand-in for DynamicDataDisplay (Microsoft.Research.DynamicDataDisplay, the fork with the
// TrendObject types; outside library, not served by NuGet here): the data sources this product
// calls. They keep the points of a pen for real.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>A source of points for a graph.</summary>
    public interface IPointDataSource
    {
        IEnumerable<Point> GetPoints();
    }

    /// <summary>Points kept in an observable collection.</summary>
    public class ObservableDataSource<T> : IPointDataSource
    {
        private Func<T, Point> _xyMapping;

        public ObservableCollection<T> Collection { get; } = new ObservableCollection<T>();

        public void AppendMany(IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
                Collection.Add(item);
        }

        public void SetXYMapping(Func<T, Point> mapping) => _xyMapping = mapping;

        public virtual IEnumerable<Point> GetPoints()
        {
            return _xyMapping == null ? Collection.OfType<Point>() : Collection.Select(_xyMapping);
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional
{
    /// <summary>A value at a point in time.</summary>
    public interface ITimedDataPoint : IDisposable
    {
        DateTime Timestamp { get; set; }

        DateTime getDateTime();
    }

    public class DatePoint : ITimedDataPoint
    {
        public double Value { get; set; }

        public DateTime Timestamp { get; set; }

        public DateTime getDateTime() => Timestamp;

        public void Dispose()
        {
        }
    }

    /// <summary>A point that only holds the line at the start of the time window; not a sample.</summary>
    public class VirtualDatePoint : DatePoint
    {
    }

    /// <summary>What the mappings of a time series see of a point.</summary>
    public struct TimedValue
    {
        public DateTime TimeStamp { get; set; }

        public double? Value { get; set; }
    }

    /// <summary>
    /// The points of a pen over a time window. The first point may be a virtual one that carries the
    /// first real value to the start of the window.
    /// </summary>
    public class ObservableTimeWindowedDatePointDataSource : ObservableDataSource<ITimedDataPoint>
    {
        private Func<TimedValue, Point> _xyMapping;
        private Func<TimedValue, double> _xMapping;
        private Func<TimedValue, double> _yMapping;

        public ObservableTimeWindowedDatePointDataSource(TimeSpan duration, DateTime initialDate)
        {
            Duration = duration;
            InitialDate = initialDate;
        }

        public TimeSpan Duration { get; set; }

        public DateTime InitialDate { get; set; }

        /// <summary>False while history is being merged in.</summary>
        public bool CanHandleMouseAction { get; private set; } = true;

        /// <summary>The latest point that is a real sample.</summary>
        public ITimedDataPoint LastRealPoint => Collection.Where(p => !(p is VirtualDatePoint)).OrderBy(p => p.getDateTime()).LastOrDefault();

        /// <summary>Starts the window so that it ends at the given date, and sets its virtual point.</summary>
        public void InitializeVirtualPoints(DateTime endDate, Dispatcher dispatcher)
        {
            InitialDate = endDate - Duration;
            UpdateFirstVirtualPoint(dispatcher);
        }

        public void SetXYMapping(Func<TimedValue, Point> mapping) => _xyMapping = mapping;

        public void SetXMapping(Func<TimedValue, double> mapping) => _xMapping = mapping;

        public void SetYMapping(Func<TimedValue, double> mapping) => _yMapping = mapping;

        /// <summary>Merges history points in time order.</summary>
        public void AddHistory(IEnumerable<ITimedDataPoint> points)
        {
            CanHandleMouseAction = false;
            try
            {
                List<ITimedDataPoint> merged = Collection.Concat(points).OrderBy(p => p.getDateTime()).ToList();
                Collection.Clear();
                foreach (ITimedDataPoint point in merged)
                    Collection.Add(point);
            }
            finally
            {
                CanHandleMouseAction = true;
            }
        }

        /// <summary>
        /// Keeps one virtual point at the start of the window with the value of the first real
        /// point, so the line starts at the window's left edge.
        /// </summary>
        public void UpdateFirstVirtualPoint(Dispatcher dispatcher)
        {
            Action update = () =>
            {
                VirtualDatePoint virtualPoint = Collection.OfType<VirtualDatePoint>().FirstOrDefault();
                DatePoint first = Collection.OfType<DatePoint>().Where(p => !(p is VirtualDatePoint)).OrderBy(p => p.Timestamp).FirstOrDefault();
                if (first == null)
                {
                    if (virtualPoint != null)
                        Collection.Remove(virtualPoint);
                    return;
                }
                if (virtualPoint == null)
                {
                    virtualPoint = new VirtualDatePoint();
                    Collection.Insert(0, virtualPoint);
                }
                else if (Collection.IndexOf(virtualPoint) != 0)
                {
                    Collection.Move(Collection.IndexOf(virtualPoint), 0);
                }
                virtualPoint.Value = first.Value;
                virtualPoint.Timestamp = first.Timestamp < InitialDate ? first.Timestamp : InitialDate;
            };
            if (dispatcher == null || dispatcher.CheckAccess())
                update();
            else
                dispatcher.Invoke(update);
        }

        public override IEnumerable<Point> GetPoints()
        {
            foreach (ITimedDataPoint point in Collection)
            {
                var value = new TimedValue { TimeStamp = point.getDateTime(), Value = (point as DatePoint)?.Value };
                if (_xyMapping != null)
                    yield return _xyMapping(value);
                else if (_xMapping != null && _yMapping != null)
                    yield return new Point(_xMapping(value), _yMapping(value));
                else
                    yield return new Point(value.TimeStamp.ToOADate(), value.Value ?? 0);
            }
        }
    }
}
