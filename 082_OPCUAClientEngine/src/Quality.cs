namespace OPCUAClientEngine
{
    /// <summary>
    /// OPC quality codes the engine gives its tags.
    /// </summary>
    public static class Quality
    {
        /// <summary>Bad: communication failure (OPC quality 0x18).</summary>
        public const int Bad_Communication_Error = 0x18;
    }
}
