/*
 * Lists six connection states, each given an explicit value from zero to five.
 */
using System.Reflection.Emit;

namespace DorvaRex
{
    public enum ConnectionState
    {
        NotInit = 0,
        DevOpened = 1,
        DialedUp = 2,
        InitAdapter = 3,
        Connecting = 4,
        Connected = 5,
    }
}
