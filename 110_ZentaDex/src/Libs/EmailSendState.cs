namespace ZentaDex.Libs
{
    /// <summary>
    /// Result written to the status tag of SendEmail/SendEmailAsync: 0 sent, -1 unexpected error,
    /// -2 cancelled, a positive value for the check that refused the mail.
    /// </summary>
    public enum EmailSendState
    {
        INTERNALERROR = -1,
        INVALIDSENDER = 1,
        INVALIDHOST = 2,
        INVALIDUSERNAME = 3,
        INVALIDRECIPIENTS = 4,
        INVALIDSENDERADDRESS = 5,
        ATTACHMENTNOTFOUND = 6,
        ATTACHMENTSIZELIMIT = 7
    }
}
