/*
 * Declares an object exposing a readable and writable GNumberOfDecimals setting.
 */
namespace Graphics.Objects.Properties
{
    public interface INumberOfDecimals
    {
        GNumberOfDecimals NumberOfDecimals { get; set; }
    }
}
