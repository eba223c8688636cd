/*
 * Describes a referenced object with string settings for server, remote PC, trigger, action and
 * enable, a nullable logical expression, and an observable item list.
 */
namespace OPCHDAClientEditor
{
    using System.Collections.ObjectModel;
    using OPCHDAClientEditor.OPCHDAKernel;

    public interface IOPCHDA : Kernel.Tag.IReferencedObject
    {
        string Server { get; set; }

        string RemotePC { get; set; }

        string Trigger { get; set; }

        string Action { get; set; }

        string Enable { get; set; }

        Kernel.Logic.ILogicalExpr? EnableLogic { get; set; }

        ObservableCollection<OPCHDAItemProperties> ItemsList { get; set; }
    }
}
