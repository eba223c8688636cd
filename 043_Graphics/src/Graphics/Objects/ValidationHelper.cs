/*
 * Checks a tag string with TagsValidationRules.ValidateScript, passing the fixed flags false,
 * true, true, and returns its result.
 */
using ConfigSuite.Internationalization;
using Editors.Controls.Validation;

namespace Graphics.Objects
{
    public abstract class ValidationHelper
    {
        public static bool ValidateTag(string _tag)
        {
            TagsValidationRules tvr = new TagsValidationRules();
            return tvr.ValidateScript(_tag, false, true, true);
        }
    }
}
