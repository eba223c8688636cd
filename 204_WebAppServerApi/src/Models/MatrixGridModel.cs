/*
 * Wraps a single dataSource string property, with no other state or behavior.
 */
namespace WebAppServerApi.Models
{
    public class MatrixGridModel
    {
        public string dataSource { get; set; }
    }
}
