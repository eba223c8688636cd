/*
 * Defines plain property containers for tag values, alarm settings, tag property filters, a single
 * tag name and a tag copy request; none holds logic or checks its values.
 */
using System;
using System.Text.Json.Serialization;
using SmartVision.Application.GrpcService.Protos;

namespace WebAppServerApi.Models
{
    public class DynamicTagModel
    {
        public string TagName { get; set; }
        public string Property { get; set; }
        /// <summary>
        /// Value is typed object, so any boxed value or null fits.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// PropKeys and PropValues are separate arrays; nothing here ties their lengths together or
        /// pairs entries by index.
        /// </summary>
        public string[] PropKeys { get; set; }
        public object[] PropValues { get; set; }
        public int Index { get; set; }
        public string PropertyName { get; set; }
    }
    public class AlarmModel
    {
        public string Tag { get; set; }
        public string Message { get; set; }
        public int Priority { get; set; }
        public double Limit { get; set; }
        public double Variance { get; set; }
        public int TimeToLevelUp { get; set; }
        public int Time { get; set; }
        public double Deadband { get; set; }
    }
    public class SVTagModel
    {
        /// <summary>
        /// Strings and arrays left unset stay null, and the bools default to false.
        /// </summary>
        public string TagName { get; set; }
        public string PropKey { get; set; }
        public string[] PropValues { get; set; }
        public bool Satisfies { get; set; }
        public bool ExcludeMembers { get; set; }
    }
    public class SVTagDocumentModel
    {
        public string TagName { get; set; }
    }
    public class SVTagCopyModel
    {
        public string TagToCopy { get; set; }
        public string TagToPaste { get; set; }
        public bool CopyAllProperties { get; set; }
    }
}
