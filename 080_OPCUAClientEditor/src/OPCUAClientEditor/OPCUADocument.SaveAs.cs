using Editors;

namespace OPCUAClientEditor
{
    // Taken from 081's version of the document (the rest of 081 repeats 080's).
    public partial class OPCUADocument
    {
        /// <summary>
        /// A device document is saved as a device (its folder and channel file); any other
        /// document through the plain save-as dialog.
        /// </summary>
        public override void SaveAs()
        {
            if (this.IsDriverDevice)
            {
                base.SaveAsDevice();
            }
            else
            {
                base.SaveAs();

            }
        }
    }
}
