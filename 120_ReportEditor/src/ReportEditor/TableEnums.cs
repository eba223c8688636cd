/*
 * Declares the fixed choices a report offers for table alignment, page orientation, output
 * destination and page size.
 */
namespace ReportEditor
{
    public enum TableAlignmentModes
    {
        Left,
        Center,
        Right
    }
    public enum eReportOrientation
    {
        Portrait,
        Landscape
    }

    public enum eReportOutput
    {
        File,
        Printer,
        MAPI
    }

    public enum eReportPageSize
    {
        A4,
        Letter
    }
}
