using System;
using System.Collections.Generic;
using System.Globalization;
using Kernel.Alarm;

namespace Kernel.Helpers
{
    /// <summary>
    /// Fixed character sets and tables shared by the script parser, the editors and the drivers.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Characters no folder or group name may hold (the Windows set, so names stay valid on
        /// every system).
        /// </summary>
        public static readonly char[] InvalidFolderChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '\0', '\t', '\r', '\n' };

        /// <summary>
        /// Separators that split a script line into identifiers and type names.
        /// </summary>
        public static readonly char[] Operators = { ' ', '\t', '\r', '(', ')', '{', '}', '[', ']', ';', ',', '+', '-', '*', '/', '%', '=', '<', '>', '!', '&', '|', '^', '~', '?', ':' };

        /// <summary>
        /// The same separators without the braces, so a lone "{" stays a token.
        /// </summary>
        // The characters that end a tag name in a screen's text.
        public static readonly char[] TagTerminators = Operators;
        public static readonly char[] OperatorsWithoutOpenCloseBrace = { ' ', '\t', '\r', '(', ')', '[', ']', ';', ',', '+', '-', '*', '/', '%', '=', '<', '>', '!', '&', '|', '^', '~', '?', ':' };

        public static readonly char[] OperatorsBasicArithmetic = { '+', '-', '*', '/', '%' };

        /// <summary>
        /// Whether the script and expression editors offer word completion while typing.
        /// </summary>
        public static bool CanUseAutocomplete = true;

        /// <summary>
        /// Number format user-typed values are parsed with: the current culture's.
        /// </summary>
        public static IFormatProvider CurrentFloatFormat => CultureInfo.CurrentCulture.NumberFormat;

        /// <summary>
        /// Alarm type names of the alarm history export, with the flag of each.
        /// </summary>
        public static readonly Dictionary<string, AlarmFields> AlarmFieldsMappings = new Dictionary<string, AlarmFields>
        {
            { "LoLo", AlarmFields.LoLo }, { "Lo", AlarmFields.Lo }, { "Hi", AlarmFields.Hi }, { "HiHi", AlarmFields.HiHi },
            { "Deviation", AlarmFields.Deviation }, { "Freeze", AlarmFields.Freeze }, { "WatchDog", AlarmFields.WatchDog },
            { "True", AlarmFields.True }, { "False", AlarmFields.False }, { "Enumeration", AlarmFields.Enumeration }
        };

        /// <summary>
        /// Column titles of an alarm history CSV export, in the order of the fields
        /// AlarmHistItem.ConvertToCsvLineFields(null) gives (the header names it also reads).
        /// </summary>
        public static readonly string[] CsvAlarmsHeaders = { "TAGNAME", "TYPE", "STATE", "PRIORITY", "TAGVALUE", "STARTTIME", "RETURNTIME", "ACKTIME" };

        /// <summary>
        /// Type folders of the drivers whose older documents the driver editor converts itself;
        /// the other drivers are described by a JSON manifest in the driver configuration folder.
        /// </summary>
        public static readonly HashSet<string> SupportedDrivers = new HashSet<string>
        {
            "Snmp", "Allen-Bradley", "AB", "Bacnet", "Modbus", "Siemens", "Mqtt"
        };

        /// <summary>
        /// Type names a script variable may be declared with.
        /// </summary>
        public static readonly HashSet<string> CSharpTypes = new HashSet<string>
        {
            "bool", "byte", "sbyte", "char", "decimal", "double", "float", "int", "uint", "long", "ulong",
            "short", "ushort", "string", "object", "var", "dynamic", "DateTime", "TimeSpan",
            "Boolean", "Byte", "SByte", "Char", "Decimal", "Double", "Single", "Int16", "UInt16",
            "Int32", "UInt32", "Int64", "UInt64", "String", "Object"
        };

        /// <summary>
        /// Byte length of each built-in PLC data type of a driver structure.
        /// </summary>
        public static readonly Dictionary<string, int> PlcTypesDic = new Dictionary<string, int>
        {
            { "BOOL", 1 }, { "BYTE", 1 }, { "SINT", 1 }, { "USINT", 1 }, { "CHAR", 1 },
            { "WORD", 2 }, { "INT", 2 }, { "UINT", 2 },
            { "DWORD", 4 }, { "DINT", 4 }, { "UDINT", 4 }, { "REAL", 4 }, { "TIME", 4 },
            { "LWORD", 8 }, { "LINT", 8 }, { "ULINT", 8 }, { "LREAL", 8 }
        };
    }
}
