namespace DataPointSys
{
    /// <summary>
    /// A reserved hot key: its modifiers and the key name (Key.ToString()).
    /// </summary>
    public class QFunctionKey
    {
        public bool HasAltMod { get; set; }
        public bool HasShiftMod { get; set; }
        public bool HasCtrlMod { get; set; }
        public string Key { get; set; }
    }
}
