namespace ReportEditor
{
    /// <summary>
    /// The colour dialog of the report view's SetColor command, opened with the custom colours
    /// section shown.
    /// </summary>
    public class CustomColorDialog : System.Windows.Forms.ColorDialog
    {
        public CustomColorDialog()
        {
            FullOpen = true;
        }
    }
}
