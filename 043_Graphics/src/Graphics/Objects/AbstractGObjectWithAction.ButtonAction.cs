namespace Graphics.Objects
{
    public abstract partial class AbstractGObjectWithAction
    {
        /// <summary>
        /// Web page code of an action button's built-in action, run on mouse up before the user
        /// code, as the desktop click does it: flip the toggle tag (a "false" or "0" value becomes
        /// 1, anything else 0), open the target screen, close the own screen. Each statement
        /// starts with <paramref name="indent"/>. Screen tags of the target are not passed.
        /// </summary>
        private string GenerateButtonActionCode(string indent)
        {
            GButton button = this as GButton;
            if (button == null)
                return "";

            GButtonAction action = button.ButtonAction;
            string code = "";

            if (action.ToogleTag.IsEnabledChecked && !string.IsNullOrEmpty(action.ToogleTag.Expr))
            {
                string tagValue = "ScriptTagValues[GetKey(\"" + action.ToogleTag.Expr.Trim().ToUpper().Replace("@", "").Replace("#", "") + ";0\")]";
                string oldValue = Name.Text + "toggle";
                code += indent + "var " + oldValue + " = " + tagValue + ";";
                code += indent + tagValue + " = (" + oldValue + " != null && (" + oldValue + ".toString().trim().toLowerCase() == \"false\" || "
                    + oldValue + ".toString().trim() == \"0\")) ? 1 : 0;";
            }

            if (action.ActionTarget.IsEnabledChecked && !string.IsNullOrEmpty(action.ActionTarget.SelectedValue))
                code += indent + "JalsaTia.Open(\"" + action.ActionTarget.SelectedValue.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\");";

            if (action.SelfClose.Value)
                code += indent + "JalsaTia.Close();";

            return code == "" ? "" : code + "\n";
        }
    }
}
