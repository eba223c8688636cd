namespace Kernel.Helpers
{
    /// <summary>
    /// Why a name is rejected; None means the name is accepted.
    /// </summary>
    public enum ReservedWordsErrors
    {
        None,
        KeyWords,
        ObjectsName, 
        ReservedFileNames,
        SharpKeyWords,
        SharpCompilerReservedWords,
        InvalidDigitAsInitialChar,
        DllReservedName,
        ServiceName,
        GraphicName,
        TriggerName,
        ReservedFolderNames
    }
}
