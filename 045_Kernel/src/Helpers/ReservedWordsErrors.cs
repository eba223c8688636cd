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
        ReservedFolderNames,

        // Names the document editors use for the same errors.
        KeyWord = KeyWords,
        ReservedKeywords = KeyWords,
        Reserved_Word = KeyWords,
        LogDiag = KeyWords,
        Object = ObjectsName,
        Object_Name = ObjectsName,
        ReservedObjects = ObjectsName,
        GenericTypeError = ObjectsName,
        NumberNotValid = InvalidDigitAsInitialChar,
        DataLogger = ServiceName,
        ReservedGraphics = GraphicName,
        ReservedServices = TriggerName,
        Function = TriggerName
    }
}
