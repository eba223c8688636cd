/*
 * Formats an OPC DA server error for display, naming the action and the server; a message
 * containing 0x80070005 is replaced by a fixed permissions explanation, and any other message is
 * quoted as is.
 */
using System;

namespace Kernel.Helpers
{
    public class ExceptionsTreatments
    {
        #region Public methods

        public static string GetoOpcDaError(string serverName, string action, Exception e)
        {
            string Message;
            if (e.Message.Contains("0x80070005"))
            {
                Message = $"Error to {action} to server '{serverName}'. Reason: 'The OPC client has no permissions to launch the server or it has no permissions to access the server. (0x80070005)";
            }
            else
            {
                Message = $"Error to {action} to server '{serverName}'. Reason: '{e.Message}'";
            }
            return Message;
        }
        #endregion
    }
}
