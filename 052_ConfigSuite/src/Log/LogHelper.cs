namespace ConfigSuite.Log
{
    /// <summary>
    /// A class that handles Logs
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Static, so a pause affects every user of the class in the process.
        /// </summary>
        private static bool _pauseOutPut = false;
        private static bool _pauseLog = false;

        /// <summary>
        /// Defines if the <see cref="LogHelper"/> output must be written to <see langword="stdout"/>.
        /// True to pause the output.
        /// </summary>
        public static bool PauseOutPut
        {
            get => _pauseOutPut;
            set => _pauseOutPut = value;
        }

        /// <summary>
        /// Defines if the <see cref="LogHelper"/> output must be temporarly disabled.
        /// True to do so.
        /// </summary>
        public static bool PauseLog
        {
            get => _pauseLog;
            set => _pauseLog = value;
        }
    }
}
