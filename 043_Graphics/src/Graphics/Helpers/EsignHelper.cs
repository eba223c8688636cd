using ConfigSuite.Security;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.Messages;
using System.IO;
using System.Linq;
using System.Windows;
using WPFHelpers.Dialogs;
using static ConfigSuite.Internationalization.StringTable;
namespace Graphics.Helpers
{
    /// <summary>
    /// All members are static, so EsignCommentary is shared across every caller of the dialog.
    /// </summary>
    public class EsignHelper
    {
        #region Properties
        /// <summary>
        /// Holds the comment from the last dialog the user accepted; any other outcome of the
        /// dialog resets it to "".
        /// </summary>
        public static string EsignCommentary = "";
        #endregion

        #region Constructors
        public EsignHelper() { }
        #endregion

        #region Public methods

        /// <summary>
        /// Método para mostrar ventana de esignatura de un objeto
        /// </summary>
        /// <param name="docName">Nombre del documento en que se encuentra el objeto</param>
        /// <param name="objName">Nombre del objeto</param>
        /// <returns>Indica si se firmó</returns>
        public static bool ShowEsignWindow(string docName, string objName)
        {
            //no se requiere firma electronica
            if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled) return false;
            //parámetros inválidos
            if (string.IsNullOrEmpty(objName) || string.IsNullOrEmpty(docName))
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(ShowESignWindow_Error_Parameters, "SVSecurity.ShowEsignWindow"));
                return false;
            }

            // Unlike the public overload below, this path signs only while the viewer is running,
            // so the file lookup in GetEsignObject is never used from here.
            if (!Kernel.Tag.ViewerTagManager.IsRunning) return false;
            // verficar que el graficoy objeto se encuentre en la lista
            IObjectSecurity aObject = GetEsignObject(docName, objName, "SVSecurity.ShowEsignWindow");
            if (aObject != null) return ShowEsignWindow(aObject);
            return false;

        }
        /// <summary>
        /// Método para validar firma de un objeto
        /// </summary>
        /// <param name="docName">Nombre del documento en que se encuentra el objeto</param>
        /// <param name="objName">Nombre del objeto</param>
        /// <param name="user">Usuario de quien firma</param>
        /// <param name="password">Contraseña de quien firma</param>
        /// <param name="message">Mensaje a mostrar de quien se firma</param>
        /// <param name="comment">Comentario de quien firma</param>
        /// <param name="actionTrue">Acción si se firmó correctamente</param>
        /// <param name="actionFalse">Acción si falla la firma</param>
        /// <returns>Indica si se firmó correctamente</returns>
        public static bool ValidateEsign(string docName, string objName, string user, string password, string message, string comment, string actionTrue, string actionFalse)
        {
            //no se requiere firma electronica
            if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled) return false;
            //parámetros inválidos
            if (string.IsNullOrEmpty(objName) || string.IsNullOrEmpty(docName))
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(ShowESignWindow_Error_Parameters, "SVSecurity.ValidateEsign"));
                return false;
            }
            //no esta corriendo
            if (!Kernel.Tag.ViewerTagManager.IsRunning) return false;
            // verficar que el graficoy objeto se encuentre en la lista
            IObjectSecurity aObject = GetEsignObject(docName, objName, "SVSecurity.ValidateEsign");
            // Signing with given credentials goes through SecurityHandler and never touches
            // EsignCommentary, which only the dialog path sets.
            if (aObject != null) return Kernel.Security.SecurityHandler.CanEsignObject(aObject, user, password, message, comment, actionTrue, actionFalse);
            return false;
        }

        /// <summary>
        /// Método para obtener el objeto que se requiere firmar
        /// </summary>
        /// <param name="docName">Nombre del documento en que se encuentra el objeto</param>
        /// <param name="objName">Nombre del objeto</param>
        /// <param name="functioNameLog">Nombre de la función que se registra en el log</param>
        /// <returns>El objeto que se requiere firmar</returns>
        public static IObjectSecurity GetEsignObject(string docName, string objName, string functioNameLog)
        {
            //si la pantalla del objeto esta corriendo
            if (Kernel.Tag.ViewerTagManager.IsRunning) return Kernel.AppClient.ServiceClientHelper.GetIObjectSecurity(docName, objName, functioNameLog);

            // Starts as the name without extension; CreateDocument below receives this path
            // unchanged when the .gra file sits directly in the graphics folder.
            string documentName = System.IO.Path.Combine(Kernel.Helpers.Paths.GraphicsPath, docName);
            //existe el archivo
            if (!System.IO.File.Exists(System.IO.Path.Combine(Kernel.Helpers.Paths.GraphicsPath, $"{docName}.gra")))
            {
                //buscar el archivo en las subcarpetas
                documentName = FindCaseInsensitiveFile(Kernel.Helpers.Paths.GraphicsPath, $"{docName}.gra");
            }
            //si la pantalla esta en la GD
            GDocument aDocument = new GEditor().CreateDocument(documentName.Replace(".gra", "")) as GDocument;
            if (aDocument != null)
            {
                //objeto creado en la GD
                Graphics.Objects.IGraphicObject aObjet = aDocument.Items.FirstOrDefault(obj => obj.Name.Text == objName);
                if (aObjet != null) return aObjet;

                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(ShowESignWindow_Error_ObjectName, functioNameLog, objName, docName));
                return null;
            }

            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(ShowESignWindow_Error_GraphicName, functioNameLog, docName));
            return null;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Depth-first search for fileName under path, checking path itself before any subfolder
        /// and returning the first match, or "" when nothing is found. Matching relies on
        /// File.Exists, so case sensitivity follows the file system.
        /// </summary>
        private static string FindCaseInsensitiveFile(string path, string fileName)
        {
            if (File.Exists(Path.Combine(path, fileName)))
            {
                return Path.Combine(path, fileName);
            }
            // Subfolders are visited in the order Directory.GetDirectories returns them, so with
            // duplicate names in two subfolders the first one listed wins.
            string[] temp = Directory.GetDirectories(path);
            for (int i = 0; i < temp.Length; i++)
            {
                string temp1 = temp[i];
                string found = FindCaseInsensitiveFile(temp1, fileName);
                if (found != "")
                {
                    return found;
                }
            }
            return "";
        }
        #endregion

        #region Esign window
        /// <summary>
        /// Método para mostrar ventana de esignatura de un objeto
        /// </summary>
        /// <param name="obj">El objeto que se tiene que firmar</param>
        /// <param name="commentary">Comentario a mostrar en el esign</param>
        /// <returns>Indica si se firmó</returns>
        public static bool ShowEsignWindow(IObjectSecurity obj, string commentary = "")
        {
            //parámetros inválidos
            if (obj == null) return false;
            //mostrar ventana de login
            LoginDialog login = new LoginDialog(esignObj: obj, commentary: commentary);
            bool? result = login.ShowDialog();
            // ShowDialog gives null or false when the dialog is closed without accepting, and both
            // clear the comment so an earlier signer's text is never kept.
            EsignCommentary = (result != null && result.Value) ? login.Comment : "";
            // A null result counts as not signed.
            return result.GetValueOrDefault();
        }
        #endregion
    }
}
