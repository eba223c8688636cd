/*
 * Holds constant names for Modbus data kinds and the integer log levels passed to SendLogEvent.
 */
namespace DorvaRex
{
    class ModbusIdEx //Extends the module's ModBusID class
    {
        //READ
        public const string DISCRETE        = "Discrete";
        public const string COIL            = "Coil";
        public const string HOLDINGREGISTER = "HoldingRegister";
        public const string INPUTREGISTER   = "InputRegister";

        //WRITE
        public const string MULTCOIL        = "MultCoil";
        public const string MULTHOLDINGREGISTER = "MultHolding";
    }

    class FullLogLevel
    {
        /// <summary>
        /// Levels run from critical at 0 to debug at 4; Runtime emits only LL_ERROR and LL_DEBUG.
        /// </summary>
        public const int LL_CRITICAL    = 0;
        public const int LL_ERROR       = 1;
        public const int LL_WARNING     = 2;
        public const int LL_INFORM      = 3;
        public const int LL_DEBUG       = 4;
    }

}
