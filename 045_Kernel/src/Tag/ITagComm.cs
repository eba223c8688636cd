/*
 * Declares the Comm property and the CommUri that ITag inherits and then redeclares with identical
 * signatures.
 */
using ConfigSuite.AttributeHelper;

namespace Kernel.Tag
{
    public interface ITagComm
    {
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty Comm { get; }

        [ShowOnTagViewer(false)]
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        Kernel.Helpers.ICommURI CommUri { get;}
    }
}
