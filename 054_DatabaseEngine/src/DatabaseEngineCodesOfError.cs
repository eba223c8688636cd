namespace DatabaseEngine
{
    /// <summary>
    /// The failures of the database engine that Errors.TableOfErrors describes.
    /// </summary>
    public enum DatabaseEngineCodesOfError
    {
        notOpenConnect,
        notValidQueryName,
        keyNotFound,
        errorRead,
        errorInsert
    }
}
