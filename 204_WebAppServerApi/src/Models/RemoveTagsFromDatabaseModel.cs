using System.ComponentModel.DataAnnotations;

namespace WebAppServerApi.Models;

/// <summary>
/// Removes tags from a document; DocName may be null, leaving the default document.
/// </summary>
public class RemoveTagsFromDatabaseModel
{
    /// <summary>
    /// Имя документа из которого необходимо удалить теги. В случае, если имя документа не указано, документом будет дефолтный документ
    /// </summary>
    public string? DocName { get; set; }
        
    /// <summary>
    /// Лист тегов, которые необходимо удалить
    /// </summary>
    [Required(ErrorMessage = "Tags are required")]
    public List<string>? Tags { get; set; }
}
