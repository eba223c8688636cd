using System;
using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Shared request for many string operations; each operation reads only its own fields, and
    /// omitted ints and chars arrive as zero or the null character.
    /// </summary>
    public class SourceModel
    {
        /// <summary>
        /// Text the selected operation works on.
        /// </summary>
        public string Source {  get; set; }
        /// <summary>
        /// В случае метода Equals, объект сравнения
        /// </summary>
        public Object SourceObject { get; set; }
        /// <summary>
        /// Text to look for or compare with.
        /// </summary>
        public string Value { get; set; }
        public int StartIndex { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// Set of single characters, any of which may match.
        /// </summary>
        public char[] AnyOf { get; set; }
        /// <summary>
        /// Общая ширина результирующей строки (при выполнении методов PadLeft/PadRight)
        /// </summary>
        public int TotalWidth { get; set; }
        /// <summary>
        /// Символ заполнения (при выполнении методов PadLeft/PadRight)
        /// </summary>
        public char PaddingChar { get; set; }
        /// <summary>
        /// Устаревшее значение (при выполнении метода Replace)
        /// </summary>
        public string OldValue { get; set; }
        /// <summary>
        /// Новое значение (при выполнении метода Replace)
        /// </summary>
        public string NewValue { get; set; }
        /// <summary>
        /// Разделитель строки (при выполнении метода Split)
        /// </summary>
        public char[] Separator { get; set; }
        /// <summary>
        /// Длина строки (при пполнении метода Substring)
        /// </summary>
        public int Len { get; set; }
        /// <summary>
        /// Удаляемые символы с конца строки (При выполнении метода TrimEnd). В случае нуля, 
        /// обрезаются пробельные символы
        /// </summary>
        public string[] TrimChars { get; set; }
    }
}
