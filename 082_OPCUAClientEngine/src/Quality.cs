namespace OPCUAClientEngine
{
    /// <summary>
    /// OPC quality codes the engine gives its tags.
    /// </summary>
    public static class Quality
    {
        /// <summary>Communication failure: Kernel's TagQualities.CommError (NotConnected), as 083 and LibUA set it.</summary>
        public const int Bad_Communication_Error = (int)Kernel.Tag.TagQualities.CommError;
    }
}
