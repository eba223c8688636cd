/*
 * Pairs a target path with row-by-row cell data for CSV export.
 */
namespace WebAppServerApi.Models;

public class TrendExportToCsvModel
{
    public string Path { get; set; } = null!;
    public List<List<object>> Data { get; set; } = null!;
}
