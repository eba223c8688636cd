/*
 * Runtime starts with an empty item collection and offers an asynchronous scan that runs on a
 * worker thread under the tag-list lock, storing the auto-read interval and refreshing each
 * addressed item in list order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using libplctag;
using libplctag.DataTypes;
#pragma warning disable CS8632

namespace DorvaRex
{
    public partial class Runtime //comm functions
    {
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void WriteFinishHandler(DriverItem item);
        public delegate void SendLogHandler(int severity,string message);

		public Runtime()
		{
            driverItems = new();
        }
        
        /// <summary>
        /// A null list changes nothing; when readOnScreen is true only the interval is stored and
        /// no item is refreshed.
        /// </summary>
        public async Task StartScan(List<DriverItem> items,int autoReadInterval,bool readOnScreen)
		{
            await Task.Run(() =>
            {
                lock (myTaglistLock)
                {
                    if (items != null)
                    {
                        this.autoReadIntervalMs = autoReadInterval;
                        if (!readOnScreen)
                        {
                            var enumerator = items.GetEnumerator();

                            while (enumerator.MoveNext())
                            {
                                var item = enumerator.Current;
                                // Once allowInit is set, the scan stops before the current item,
                                // leaving later items unrefreshed.
                                if (this.allowInit)
                                    return;
                                // Items with a null or empty address are skipped.
                                if (!string.IsNullOrEmpty(item.Address))
                                    RefreshItem(item, true);
                            }
                        }
                    }
                }
                
            });
            
            
        }
    }
}
