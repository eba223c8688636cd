/*
 * Carries a success flag and five string results as plain get/set properties over private fields,
 * with no validation and no links between the values.
 */
namespace WPFHelpers.Compilers
{
    public class SkcResult
    {
        bool fSuccess;
        string fOutput;
        string fJsCode;
        string fErrorMessage;
        string fJsCodeFormatted;
        string fCsCodeFormatted;

        /// <summary>
        /// Nothing sets this from the other fields, so a caller must set it explicitly.
        /// </summary>
        public bool Success
        {
            get { return fSuccess; }
            set { fSuccess = value; }
        }

        public string Output
        {
            get { return fOutput; }
            set { fOutput = value; }
        }

        public string JsCode
        {
            get { return fJsCode; }
            set { fJsCode = value; }
        }

        public string ErrorMessage
        {
            get { return fErrorMessage; }
            set { fErrorMessage = value; }
        }

        public string JsCodeFormatted
        {
            get { return fJsCodeFormatted; }
            set { fJsCodeFormatted = value; }
        }

        public string CsCodeFormatted
        {
            get { return fCsCodeFormatted; }
            set { fCsCodeFormatted = value; }
        }

        /// <summary>
        /// Leaves every field at its default, so Success reads false and all five strings read null
        /// until assigned.
        /// </summary>
        public SkcResult()
        {

        }
    }
}
