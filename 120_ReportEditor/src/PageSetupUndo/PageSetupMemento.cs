/*
 * Undoes or redoes page setup changes. The constructor snapshots a printer settings object
 * together with its DEVNAMES and DEVMODE buffers. Restore first builds a redo memento from the
 * document's current settings. It then writes the saved buffers back and recomputes the page width
 * from paper size and orientation.
 */
namespace PageSetupUndo
{
    class PageSetupMemento : HistoryModel.FlagMemento
    {
    System.Drawing.Printing.PrinterSettings _settings;
    ReportEditor.ReportDocument _doc;
    ReportEditor.ReportView _reportView;
    ReportEditor.ReportPrinterSettings _printerSettings;
    byte[] _devNames;
    byte[] _devMode;

    public PageSetupMemento(ReportEditor.ReportDocument doc, ReportEditor.ReportPrinterSettings printerSettings, ReportEditor.ReportView view)
    {
        _doc = doc;
        System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
        printerSettings.GetPrinterSettings(ref settings);
        _settings = settings;
        _devNames = printerSettings.buffer_devNames;
        _devMode = printerSettings.buffer_devMode;
        _reportView = view;
        _printerSettings = printerSettings;
    }
    public override Memento.IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList al)
        {

            // Store State to return as Redo
            PageSetupMemento redo = new PageSetupMemento(_doc, _doc.RPrinterSettings, _reportView);

            // State to Restore
            _doc.RPrinterSettings.buffer_devNames = _devNames;
            _doc.RPrinterSettings.buffer_devMode = _devMode;

            ReportEditor.eReportPageSize pageSize;
            // In DEVMODE, paper size 1 is letter and orientation 2 is landscape; any other paper
            // code falls back to A4. Both values are read from the settings object captured by the
            // constructor, not from the buffers just written.
            if (_printerSettings.devMode.dmPaperSize == 1)
                pageSize = ReportEditor.eReportPageSize.Letter;
            else
                pageSize = ReportEditor.eReportPageSize.A4;

            ReportEditor.eReportOrientation pageOrientation = ReportEditor.eReportOrientation.Portrait;

            if (_printerSettings.devMode.dmOrientation == 2)
                pageOrientation = ReportEditor.eReportOrientation.Landscape;

            _reportView.SetPageWidth(pageOrientation, pageSize);

            return redo;
        }
    }
}
