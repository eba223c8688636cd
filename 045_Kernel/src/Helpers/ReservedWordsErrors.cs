namespace Kernel.Helpers
{
    /// <summary>
    /// Why a name is rejected; None means the name is accepted. The names after "=" are those the
    /// document editors use for the same errors.
    /// </summary>
    public enum ReservedWordsErrors
    {
        None,
        KeyWords,
        KeyWord = KeyWords,
        ReservedKeywords = KeyWords,
        Reserved_Word = KeyWords,
        LogDiag = KeyWords,
        ObjectsName, 
        Object = ObjectsName,
        Object_Name = ObjectsName,
        ReservedObjects = ObjectsName,
        GenericTypeError = ObjectsName,
        ReservedFileNames,
        SharpKeyWords,
        SharpCompilerReservedWords,
        InvalidDigitAsInitialChar,
        NumberNotValid = InvalidDigitAsInitialChar,
        DllReservedName,
        ServiceName,
        DataLogger = ServiceName,
        GraphicName,
        ReservedGraphics = GraphicName,
        TriggerName,
        ReservedServices = TriggerName,
        Function = TriggerName,
        ReservedFolderNames
    }
}
