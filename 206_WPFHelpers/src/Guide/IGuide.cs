namespace WPFHelpers.Guide;

/// <summary>
/// An object that names its page of the context guide (GuideHelper.OpenGuide).
/// </summary>
public interface IGuide
{
    string getIndex();
}
