/*
 * Maps a property name, matched case-insensitively, to a fixed integer index for numeric tags, and
 * passes names it does not recognise to the base tag's lookup. The name is split at its first dot
 * into a head and a remainder, and most heads are accepted only when there is no remainder. A
 * dotted name under TIME, VALUE or WATCHDOG returns -1 and never reaches the base lookup.
 */
using System.Runtime.Serialization;
using System;
using Kernel.Alarm;
using ProtoBuf;

namespace Kernel.Tag
{
    /// <summary>
    /// Clase abstracta que define una etiqueta tipo numérico
    /// </summary>
    public abstract partial class TagNumeric : AbstractTag, ITagNumeric
    {
        /// <summary>
        /// Obtiene el índice de la propiedad solicitada con el nombre <paramref name="prop"/> indicado.
        /// </summary>
        public override int GetPropertyIndex(string prop)
        {
            // The head is the upper-cased text before the first dot, or the whole name when there
            // is no dot; "HiHi" gives "HIHI" and "Value.Q" gives "VALUE". A null prop throws here,
            // so callers must pass a name.
            string n = prop.ToUpper().Substring(0, prop.IndexOf('.') == -1 ? prop.Length : prop.IndexOf('.'));
            // The remainder is the upper-cased text after the first dot, or empty when there is no
            // dot. "Value.Q" gives "Q", while "Value." also gives an empty remainder and so
            // matches like "Value".
            string r = (prop.IndexOf('.') == -1) ? String.Empty : prop.ToUpper().Substring(prop.IndexOf('.') + 1);
            switch (n)
            {
                // Each guarded case matches only when the remainder is empty. A dotted name such
                // as "HI.X" fails every guard and falls to default, so the base class receives the
                // full prop.
                case "ACK" when String.IsNullOrEmpty(r):
                    return 2;
                case "ACKTIME" when String.IsNullOrEmpty(r):
                    return 22;
                case "ALARMACTIVE" when String.IsNullOrEmpty(r):
                    return 57;
                case "BADVAL" when String.IsNullOrEmpty(r):
                    return 30;
                case "DEADBAND" when String.IsNullOrEmpty(r):
                    return 33;
                case "DEVIATION" when String.IsNullOrEmpty(r):
                    return 19;
                case "ENGUNITS" when String.IsNullOrEmpty(r):
                    return 32;
                case "ENUMERATION" when String.IsNullOrEmpty(r):
                    return 23;
                case "FREEZE" when String.IsNullOrEmpty(r):
                    return 15;
                case "HI" when String.IsNullOrEmpty(r):
                    return 13;
                case "HIHI" when String.IsNullOrEmpty(r):
                    return 11;
                case "INVALID" when String.IsNullOrEmpty(r):
                    return 38;
                case "ISENABLED" when String.IsNullOrEmpty(r):
                    return 24;
                case "LASTSTATE" when String.IsNullOrEmpty(r):
                    return 28;
                case "LASTVALIDVALUE" when String.IsNullOrEmpty(r):
                    return 34;
                case "LIMIT" when String.IsNullOrEmpty(r):
                    return 29;
                case "LO" when String.IsNullOrEmpty(r):
                    return 14;
                case "LOLO" when String.IsNullOrEmpty(r):
                    return 10;
                case "MAX" when String.IsNullOrEmpty(r):
                    return 17;
                case "MAXVALUE" when String.IsNullOrEmpty(r):
                    return 36;
                case "MESSAGE" when String.IsNullOrEmpty(r):
                    return 1;
                case "MIN" when String.IsNullOrEmpty(r):
                    return 18;
                case "MINVALUE" when String.IsNullOrEmpty(r):
                    return 35;
                case "NAME" when String.IsNullOrEmpty(r):
                    return 3;
                case "PRIORITY" when String.IsNullOrEmpty(r):
                    return 8;
                case "RETURNTIME" when String.IsNullOrEmpty(r):
                    return 21;
                case "SAGFACTOR" when String.IsNullOrEmpty(r):
                    return 55;
                case "SETEXPR" when String.IsNullOrEmpty(r):
                    return 58;
                case "STARTTIME" when String.IsNullOrEmpty(r):
                    return 5;
                case "STATE" when String.IsNullOrEmpty(r):
                    return 6;
                // TIME, VALUE and WATCHDOG match whatever the remainder is. Their inner switch
                // returns only for an empty remainder, and otherwise control breaks out to return
                // -1.
                case "TIME":
                    switch (r)
                    {
                        case "" when String.IsNullOrEmpty(r):
                            return 26;
                    }
                    break;
                case "TIMETOLEVELUP" when String.IsNullOrEmpty(r):
                    return 9;
                case "VALUE":
                    switch (r)
                    {
                        case "" when String.IsNullOrEmpty(r):
                            return 20;
                    }
                    break;
                case "VARIANCE" when String.IsNullOrEmpty(r):
                    return 16;
                case "WATCHDOG":
                    switch (r)
                    {
                        case "" when String.IsNullOrEmpty(r):
                            return 0;
                    }
                    break;
                    // This is reached for unknown heads and for guarded heads that carry a
                    // remainder, and the original prop is passed on unchanged.
                    default:
                        return base.GetPropertyIndex(prop);
                }
                // Only a dotted TIME, VALUE or WATCHDOG name gets here, so "Time.Foo" returns -1.
                return -1;            
        }
    }
}
