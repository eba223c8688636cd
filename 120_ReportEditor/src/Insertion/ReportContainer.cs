/*
 * Keeps report objects in one list that a data contract serializer can write out and read back,
 * with the element classes declared so entries of those types round-trip.
 */
using System.Collections.Generic;

namespace Insertion
{
    [System.Runtime.Serialization.DataContract(Name = "ReportContainer", Namespace = "ReportEditor")]
    [System.Runtime.Serialization.KnownType(typeof(System.Windows.Media.MatrixTransform))]
    [System.Runtime.Serialization.KnownType(typeof(global::ReportEditor.Objects.RImage))]
    [System.Runtime.Serialization.KnownType(typeof(global::ReportEditor.Objects.RChart))]
    [System.Runtime.Serialization.KnownType(typeof(global::ReportEditor.Objects.RTable))]
    internal class ReportContainer
    {
        /// <summary>
        /// The element type is object, so each concrete type stored here must be listed as a
        /// KnownType above to serialize.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ReportObjects")]
        System.Collections.Generic.List<object> reportObjects;

        public void AddReportObject(object reportObject)
        {
            this.reportObjects.Add(reportObject);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller's changes alter the container.
        /// </summary>
        public System.Collections.Generic.List<object> GetReportObjects()
        {
            return reportObjects;
        }

        public ReportContainer()
        {
            reportObjects = new System.Collections.Generic.List<object>();
        }
    }
}
