/*
 * Holds the settings of one method entry as plain mutable properties: a name, a description, a
 * type string, a method kind of OpcUaMethodItemType and a value string, none of which are checked
 * or tied to each other.
 */
using LibUA.Core;
using Kernel;
using Kernel.Helpers;
using System;

namespace LibUA
{
    public class MethodItem
    {
        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private String description;
        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        private String type;
        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        private OpcUaMethodItemType methodType;
        public OpcUaMethodItemType MethodType
        {
            get { return methodType; }
            set { methodType = value; }
        }

        private String value;
        public String Value
        {
            // Both accessors use this.value because the setter's implicit parameter, also named
            // value, hides the field.
            get { return this.value; }
            set { this.value = value; }
        }

        public MethodItem()
        {

        }
    }
}
