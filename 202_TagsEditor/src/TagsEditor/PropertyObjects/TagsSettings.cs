
/*
 * Defines three tag view model kinds and two settings interfaces, the second adding members and a
 * selected member to the first.
 */
namespace TagsEditor.PropertyObjects
{
    public enum EnumTagViewModelType
    {
        Tag,
        DataType,
        Vector,
    }

    public interface ITagsSettings
    {
        bool IsDataType { get; }
        void SelectAlarmsSettings();
    }

    public interface ITPropertyWithMembers : ITagsSettings
    {
        TagViewModel Members { get; }
        TProperty SelectedMember { get; }
    }
}
