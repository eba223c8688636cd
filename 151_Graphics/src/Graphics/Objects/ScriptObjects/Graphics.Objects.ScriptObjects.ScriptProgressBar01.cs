/*
 * Wraps a GNetControl as the script object behind IProgressBar01, keeping that control in
 * m_oControl for later use.
 */
namespace Graphics.Objects.ScriptObjects
{
    using Graphics.Objects;

    public class ScriptProgressBar01 : ScriptAbstracGObject, IProgressBar01
    {
        private GNetControl m_oControl;
        public ScriptProgressBar01(GNetControl thisObject) : base(thisObject) {m_oControl = thisObject; }
    }
}
