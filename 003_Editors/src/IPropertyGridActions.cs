/*
 * Declares a single hook, OnBeforeShowOnPropertyGrid, with no arguments or result.
 */
namespace Editors
{
    public interface IPropertyGridActions
    {
        void OnBeforeShowOnPropertyGrid();
    }
}
