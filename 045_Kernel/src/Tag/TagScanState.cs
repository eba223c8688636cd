namespace Kernel.Tag
{
    /// <summary>
    /// Where ScreenTagEnumerator's character scan stands: outside a tag, inside a tag's members,
    /// inside a quoted string, inside a comment, or in the call text after a tag.
    /// </summary>
    public enum TagScanState
    {
        scanStart,
        scanMember,
        singleQuota,
        annotation,
        memberCall
    }
}
