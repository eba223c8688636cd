using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models;

/// <summary>
/// Adds tags to a document; DocName may be null, leaving the default document.
/// </summary>
public class AppendTagsDatabaseModel
{
    /// <summary>
    /// Имя документа в который необходимо включить теги. В случае, если имя документа не указано, документом будет дефолтный документ
    /// </summary>
    public string? DocName { get; set; }
    
    /// <summary>
    /// Словарь тегов для включения в чтение
    /// </summary>
    [Required(ErrorMessage = "Tags are required")]
    public Dictionary<string, string>? Tags { get; set; }
}
