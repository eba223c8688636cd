/*
 * Public disposal runs the disposing cleanup overload, then tells the garbage collector to skip
 * this object's finalizer.
 */
using System;

namespace Graphics
{
    public partial class ScriptObject
    {


        #region IDisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
