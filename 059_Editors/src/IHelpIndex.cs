/*
 * Supplies a help index string; IPropertyContainer inherits it, so every property container
 * provides one.
 */
#nullable disable

namespace Editors
{
    public interface IHelpIndex
    {
        string getIndex();
    }
}
