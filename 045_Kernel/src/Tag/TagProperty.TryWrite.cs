/*
 * Checks a value before it is written to a numeric tag, gives the property's string form and
 * releases its resources. TryWrite accepts any value at once for tags that are not TagNumeric.
 * Otherwise it checks the value only when this property is the tag's MaxValue or MinValue, testing
 * an int, double or string against integer limits for TagInteger tags and against float or integer
 * limits for other numeric tags. The public Dispose calls the virtual Dispose(true) and then
 * suppresses finalization; the virtual overload runs its cleanup once, guarded by isDisposed.
 */
using System;
using Kernel.Helpers;
using Kernel.Tag;

namespace Kernel.Tag
{  
    public partial class TagProperty : ITagProperty
    {
        public delegate Kernel.Engine.EngineInfo GetEngineName();

        /// <summary>
        /// Returns false to reject the value and true to accept it; a value that is not an int,
        /// double or string matches no branch and is accepted.
        /// </summary>
        private bool TryWrite(object? value)
        {
            // Tags that are not numeric have no range, so any value is accepted.
            if (Tag is not TagNumeric) return true;
            // Any exception from the casts or parsing is caught below and turned into a rejection
            // instead of reaching the caller.
            try
            {
                // The upper-limit checks run only when the tag's MaxValue equals this property;
                // MaxValue is tested first, so a property matching both MaxValue and MinValue gets
                // only these checks.
                if (((TagNumeric)Tag).MaxValue != null && ((TagNumeric)Tag).MaxValue.Equals(this))
                {
                    if (Tag is TagInteger)
                    {
                        if (value is int)
                        {
                            if ((int)value > int.MaxValue)
                            {
                                return false;
                            }
                        }
                        else if (value is double)
                        {
                            if ((double)value > 2147483647d)
                            {
                                return false;
                            }
                        }
                        else if (value is string)
                        {
                            // A string that int.TryParse cannot read, such as "1.5" or "abc", is
                            // rejected.
                            if (!int.TryParse(value.ToString(), out int v))
                            {
                                return false;
                            }
                            if (v > int.MaxValue)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (value is int)
                        {
                            if ((int)value > float.MaxValue)
                            {
                                return false;
                            }
                        }
                        else if (value is double)
                        {
                            if ((double)value > float.MaxValue)
                            {
                                return false;
                            }
                        }
                        else if (value is string)
                        {
                            // Non-integer tags parse strings as double, so "1.5" is read, and the
                            // result is compared with 2147483647d; for example, "3e9" parses but
                            // is rejected.
                            if (!double.TryParse(value.ToString(), out double v1))
                            {
                                return false;
                            }
                            if (v1 > 2147483647d)
                            {
                                return false;
                            }
                        }
                    }
                }
                else if (((TagNumeric)this.Tag).MinValue != null && ((TagNumeric)this.Tag).MinValue.Equals(this))
                {
                    // Mirrors the upper-limit checks against the lower bounds and applies when
                    // this property is the tag's MinValue.
                    if (Tag is TagInteger)
                    {
                        if (value is int)
                        {
                            if ((int)value < int.MinValue)
                            {
                                return false;
                            }
                        }
                        else if (value is double)
                        {
                            if ((double)value < -2147483648d)
                            {
                                return false;
                            }
                        }
                        else if (value is string)
                        {
                            if (!int.TryParse(value.ToString(), out int v))
                            {
                                return false;
                            }
                            if (v < int.MinValue)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (value is int)
                        {
                            if ((int)value < float.MinValue)
                            {
                                return false;
                            }
                        }
                        else if (value is double)
                        {
                            if ((double)value < float.MinValue)
                            {
                                return false;
                            }
                        }
                        else if (value is string)
                        {
                            // For example, "-3e9" parses but is below -2147483648d, so it is
                            // rejected.
                            if (!double.TryParse(value.ToString(), out double v1))
                            {
                                return false;
                            }
                            if (v1 < -2147483648d)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public override string? ToString()
        {
            // Prints the property as its ValueString, which may be null.
            return this.ValueString;
        }

        public void Dispose()
        {
            // Passing true tells the virtual overload that it was called from code, so it releases
            // managed members as well.
            Dispose(true);

            // Finalization is suppressed because the cleanup has already run.
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
            // A second call returns here, so disposing twice does nothing more.
            if (isDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Clearing the handler fields means no subscriber is reached through this property
                // after disposal.
                propertyChanted = null;
                canChangeHandler = null;
                if (this.events != null)
                {
                    // Each event object is disposed before the list is cleared and dropped.
                    for (int i = 0; i < this.events.Count; i++)
                    {
                        this.events[i].Dispose();
                    }
                    this.events.Clear();
                    this.events = null;
                }
                this.tag = null;
            }
            // Set even when disposing is false, so any later call returns early.
            isDisposed = true;
        }
    }
}
