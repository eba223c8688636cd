using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models;

/// <summary>
/// Wrapper holding the driver request models; it has no members of its own.
/// </summary>
public class TordaLinModel
{
    #region models

    /// <summary>
    /// Sets up a communication driver on a channel, with optional configuration and tag links.
    /// </summary>
    public class DriverModel
    {
        /// <summary>
        /// Название канала в который необходимо включить драйвер
        /// </summary>
        [Required(ErrorMessage = "Channel name is required")]
        public string ChannelName { get; set; }

        /// <summary>
        /// Имя документа в который необходимо включить драйвер. В случае, если имя документа не указано, документом будет дефолтный документ
        /// </summary>
        public string? DocName { get; set; }
        
        /// <summary>
        /// Тип драйвера связи:
        /// SVLib.Sockets-As-Client;
        /// SVLib.Sockets-As-Server;
        /// SVLib.Serial-Port
        /// </summary>
        public string Type { get; set; }
        
        /// <summary>
        /// Словарь, описывающий конфигурацию драйвера
        /// </summary>
        public Dictionary<string, string>? Configurations { get; set; }
        
        /// <summary>
        /// Словарь списков, описывающий связь конфигурационных параметров драйвера с тегом: ключ - наименование конфигурационного параметра драйвера, значение - словарь {TAG name -> TAG group name}
        /// </summary>
        public Dictionary<string, Dictionary<string, string>>? ConfigurationsTags { get; set; }
        
        /// <summary>
        /// Лист тегов, которые необходимо включить в чтение и запись
        /// </summary>
        [Required(ErrorMessage = "Tags are required")]
        public List<string> Tags { get; set; }
    }

    /// <summary>
    /// Turns periodic reading or writing of one tag on or off.
    /// </summary>
    public class DriverReadWriteModel
    {
        /// <summary>
        /// Имя документа с тегом в котором проводится чтение (Read) или запись (Write)
        /// В случае, если имя документа не указано, документом будет дефолтный документ
        /// </summary>
        public string? DocName { get; set; }
        
        /// <summary>
        /// Тип операции (Read или Write)
        /// </summary>
        [Required(ErrorMessage = "Type is required")]
        public string Type { get; set; }
        
        /// <summary>
        /// Регулировка периодичности тега (записывается ли тег драйвером) 
        /// </summary>
        [Required(ErrorMessage = "Enable is required")]
        public bool Enable { get; set; }
        
        /// <summary>
        /// Название тега в котором проводится чтение (Read) или запись (Write)
        /// </summary>
        [Required(ErrorMessage = "Tag is required")]
        public string Tag { get; set; }
        
        /// <summary>
        /// Время периодического опроса в миллисекундах
        /// </summary>
        [Required(ErrorMessage = "Time is required")]
        public int Time { get; set; }
    }
    #endregion
}
