/*
 * Releases the alarm item's screen tag collection at most once, guarded by a disposed flag so
 * repeated Dispose calls do nothing.
 */
using System;
using System.ComponentModel;
using Kernel.Helpers;

namespace Graphics.Objects.Properties;

public partial class GAlarmItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable,
    ScreenTagDic
{
    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                // Free other state (managed objects).
                if (screenTags != null)
                {
                    screenTags.Clear();
                    screenTags = null;
                }
            }

            // Set even when disposing is false, so any later call skips the managed cleanup.
            disposed = true;
        }
    }
}
