/*
 * Pairs a boolean with a timestamp; the constructor sets both, and the properties expose them
 * read-only.
 */
using System;

#nullable disable
namespace Kernel.Clients.Internal;

internal class TimestampedFlag
{
  private bool _flag;
  private DateTime _timestamp = DateTime.Now;

  public TimestampedFlag(bool flag, DateTime timestamp)
  {
    _flag = flag;
    _timestamp = timestamp;
  }

  public bool Flag => this._flag;

  public DateTime Timestamp => this._timestamp;
}
