/*
 * Holds a document name, tag name, type string and three integer dimensions; nothing checks or
 * links them.
 */
using System;
using System.Text.Json.Serialization;


namespace WebAppServerApi.Models
{
    public class ManipulateRuntimeModel
    {
        public string DocName { get; set; }
        public string TagName { get; set; }
        public string Type { get; set; }
        
        public int Dim1 { get; set; }

        public int Dim2 { get; set; }

        public int Dim3 { get; set; }
    }
    
}
