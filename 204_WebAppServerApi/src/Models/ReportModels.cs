namespace WebAppServerApi.Models
{
    /// <summary>Modello per il salvataggio di un file di report</summary>
    public class SaveFileModel
    {
        /// <summary>Nome del file di report</summary>
        public string ReportFile { get; set; }

        /// <summary>Percorso del file</summary>
        public string Path { get; set; }
    }

    /// <summary>Modello per il cambio formato di un report</summary>
    public class ChangeFormatModel
    {
        /// <summary>Nome del file di report</summary>
        public string ReportFileName { get; set; }
        /// <summary>Nuovo formato</summary>
        public string NewFormat { get; set; }
        /// <summary>
        /// Defaults to false when the client leaves it out of the request.
        /// </summary>
        public bool Delete { get; set; }
    }

    /// <summary>Rappresenta il modello della pagina di stampa</summary>
    public class PrintModel
    {
        /// <summary>Nome del file di report da stampare</summary>
        public string ReportFileName { get; set; }
    }
}
