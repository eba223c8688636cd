using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models
{
    /// <summary>
    /// Request for finding a position of Value or of any AnyOf character in Source. StartIndex and
    /// Count are plain ints, so when a client omits them they arrive as zero.
    /// </summary>
    public class IndexModel
    {
        /// <summary>
        /// Text that is searched.
        /// </summary>
        public string Source { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Начальный индекс, с которого должен начинатсья поиск (если требуется)
        /// </summary>
        public int StartIndex { get; set; }
        /// <summary>
        /// Количество символов для выполнения поиска искомой строки (Value) (если требуется)
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Массив из отдельных символов Если требуется implement поиск индекса любого из символов
        /// используя метода IndexOfAny
        /// </summary>
        public char[] AnyOf { get; set; }
    }
}
