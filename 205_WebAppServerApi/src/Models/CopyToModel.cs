using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Копирование из одного массива строк в другой
    /// </summary>
    public class CopyToModel
    {
        /// <summary>
        /// Исходная строка
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Индекс в исходной строке
        /// </summary>
        public int SourceIndex { get; set; }
        /// <summary>
        /// Массив строк назначения
        /// </summary>
        public string[] Destination { get; set; }
        /// <summary>
        /// Индекс в массиве назначения
        /// </summary>
        public int DestinationIndex { get; set; }
        /// <summary>
        /// Количестов копируемых символов строки
        /// </summary>
        public int Count { get; set; }
    }
}
