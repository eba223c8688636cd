/*
 * Base type for editor references. Subclasses override GetReferenceInfo to supply display text,
 * and the KnownType list lets DataContractSerializer read those subclasses wherever an
 * EditorReference is declared.
 */
using System;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "EditorReference", Namespace = "Kernel.Messages")]
    [KnownType(typeof(ScriptEditorReference))]
    [KnownType(typeof(TagEditorReference))]
    [KnownType(typeof(GraphicEditorReference))]
    [KnownType(typeof(EventsEditorReference))]
    [KnownType(typeof(AlarmEditorReference))]
    [KnownType(typeof(FunctionLibraryEditorReference))]
    [KnownType(typeof(OPCHDAEditorReference))]
    [KnownType(typeof(DriverEditorReference))]
    [KnownType(typeof(ReportEditorReference))]
    [KnownType(typeof(HistoryEditorReference))]
    [KnownType(typeof(TunnelingEditorReference))]
    [KnownType(typeof(RecipeEditorReference))]
    [KnownType(typeof(DataBaseEditorReference))]
    [KnownType(typeof(OPCDAEditorReference))]
    [KnownType(typeof(OPCUAEditorReference))]
    [KnownType(typeof(VXLEditorReference))]
    [KnownType(typeof(PIEditorReference))]
    [KnownType(typeof(RuntimeReference))]
    [KnownType(typeof(PIEditorReference))]
    public class EditorReference : IComparable
    {
        /// <summary>
        /// Returns an empty string for references that carry no info.
        /// </summary>
        public virtual string GetReferenceInfo()
        {
            return "";
        }

        /// <summary>
        /// Returns 0 only when obj has the same runtime type and Equals reports a match, otherwise
        /// -1, and never a positive value. Without an Equals override, a match means the same
        /// instance.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj != null)
            {
                if (GetType().Equals(obj.GetType()))
                {
                    if (Equals(obj)) return 0;
                }
            }
            return -1;
        }
    }
}
