/*
 * Serializable holder for a list of strings, written under the data member name DbValues. The
 * property returns the list itself, and it stays null until assigned.
 */
using ConfigSuite;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Kernel.DataBaseHelper
{
    [DataContract(Name = "DbItem", Namespace = "Kernel.DataBaseHelper")]
    [Serializable]
    
    public class DbItem
    {
        [DataMember(Name = "DbValues", Order = 1)]
        private List<string> dbValues;

        public List<string> DbValues
        {
            get { return dbValues; }
            set { dbValues = value; }
        }
    }
}
