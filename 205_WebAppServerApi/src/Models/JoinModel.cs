using System;
using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Модель из набора строк, соединяет их в единую строку, используя разделитель строк (литерал)
    /// </summary>
    public class JoinModel
    {
        /// <summary>
        /// Разделитель строк
        /// </summary>
        public string Separator { get; set; }
        /// <summary>
        /// Значения
        /// </summary>
        public Object Values { get; set; }

        /// <summary>
        /// Набор строк для преобразования
        /// </summary>
        public string[] Value { get; set; }

        /// <summary>
        /// Начальный индекс из набора строк, с которого должно выполняться преобразование (если задано)
        /// </summary>
        public int StartIndex { get; set; }
        /// <summary>
        /// Количество элементов, для выполнения преобразования (если задано)
        /// </summary>
        public int Count { get; set; }

    }
}
