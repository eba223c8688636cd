using ICSharpCode.AvalonEdit;

namespace ScriptEditor
{
    /// <summary>
    /// The script box of the service view: the script editor under the names the view's undo
    /// steps use.
    /// </summary>
    public class ScriptBox : TextEditor
    {
        public string Script
        {
            get { return Text; }
            set { Text = value; }
        }

        public int CaretPos
        {
            get { return CaretOffset; }
            set { CaretOffset = value; }
        }
    }
}
