using System.ComponentModel;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        private readonly LinkGraphicToCodeError linkGraphicToCodeError = new LinkGraphicToCodeError();

        [Browsable(false)]
        public LinkGraphicToCodeError LinkGraphicToCodeError
        {
            get { return linkGraphicToCodeError; }
        }

        /// <summary>
        /// Page script for a fixed position or size: a value that is a number is set once as a
        /// literal call, as the constant visible/enable values are; an expression gets its
        /// function from BuildResizeScript.
        /// </summary>
        private string BuildTagScript(string expression, string prop)
        {
            double value;
            if (string.IsNullOrEmpty(expression) || !double.TryParse(expression, out value))
                return "";
            return "\t\t\t" + Name.Text + ".set_" + prop + "(" + expression + ");\n";
        }
    }

    /// <summary>
    /// The link between a screen object and the screen's script view, with the compilation errors
    /// reported for it in the editor.
    /// </summary>
    public class LinkGraphicToCodeError
    {
        private readonly LinkScriptToGraphicObject linkScriptToGraphicObject = new LinkScriptToGraphicObject();
        private readonly RuleCompileGraphic ruleCompileGraphic = new RuleCompileGraphic();

        public LinkScriptToGraphicObject LinkScriptToGraphicObject
        {
            get { return linkScriptToGraphicObject; }
        }

        public RuleCompileGraphic RuleCompileGraphic
        {
            get { return ruleCompileGraphic; }
        }
    }

    public class LinkScriptToGraphicObject
    {
        /// <summary>The script view object the graphic object is linked to.</summary>
        public object SourceObjectToScript { get; set; }

        public bool SourceObjectToScriptIsNull
        {
            get { return SourceObjectToScript == null; }
        }
    }

    public class RuleCompileGraphic
    {
        private readonly System.Collections.Generic.List<string> compilationErrors = new System.Collections.Generic.List<string>();

        public void ClearCompilationError()
        {
            compilationErrors.Clear();
        }

        public void AddCompilationError(string error)
        {
            compilationErrors.Add(error);
        }
    }
}
