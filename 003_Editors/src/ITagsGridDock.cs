/*
 * Declares one parameterless operation, RenameOpenedTagsGrid, with no result.
 */
namespace Editors
{
    public interface ITagsGridDock
    {
        void RenameOpenedTagsGrid();
    }
}
