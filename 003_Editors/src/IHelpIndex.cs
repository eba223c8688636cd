/*
 * Supplies a single string index, and IPropertyContainer inherits it.
 */
namespace Editors
{
    public interface IHelpIndex
    {
        string getIndex();
    }
}
