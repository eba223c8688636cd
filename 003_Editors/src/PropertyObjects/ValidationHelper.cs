/*
 * Checks a tag string by passing it to a new TagsValidationRules' ValidateScript with three fixed
 * flags.
 */
using Editors.Controls.Validation;

namespace Editors.PropertyObjects;

public abstract class ValidationHelper
{
    public static bool ValidateTag(string _tag)
    {
        var rule = new TagsValidationRules();
        return rule.ValidateScript(_tag, false, true, false);
    }
}
