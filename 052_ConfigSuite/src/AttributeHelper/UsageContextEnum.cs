/*
 * Names three contexts: alphabetical, categorized, or both at once.
 */
namespace ConfigSuite.AttributeHelper
{
    public enum UsageContextEnum
    {
        Alphabetical,
        Categorized,
        Both
    }
}
