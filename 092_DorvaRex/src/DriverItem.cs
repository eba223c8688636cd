/*
 * Describes one data point by an object name, an instance number and a property name, and carries
 * a list of values and an integer status alongside. Every property reads and writes its own field
 * directly, except IsSystemParameters, which is computed from the object name.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    using System;

    public class DriverItem
    {
        private string? @object;

        public string? Object
        {
            get
            {
                return @object;
            }
            set
            {
                @object = value;
            }
        }

        private UInt32 instance;

        public UInt32 Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        private string? property;

        public string? Property
        {
            get
            {
                return property;
            }
            set
            {
                property = value;
            }
        }
        /// <summary>
        /// Null until assigned; the setter stores the given list reference, so later changes made
        /// through either reference are seen by both.
        /// </summary>
        private List<object>? values;
        
        public List<object>? Values
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }

        /// <summary>
        /// Zero until set; no meaning is attached to its values here.
        /// </summary>
        private int status; 

        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public Boolean IsSystemParameters
        {
            // Exact, case-sensitive ordinal compare, so "system_parameters" or a null Object
            // yields false.
            get { return @object=="System_Parameters"; }
        }

    }
    
}
