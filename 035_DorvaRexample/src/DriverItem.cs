using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    /// <summary>
    /// This class defines the tags that will be read or written by the driver.
    /// This class follows the information sent from the manifest file --> driverTags section.
    /// Remove any parameter you does not need and add new parameters if you need more.
    /// It will be instantiated  by the Runtime method GetPLCTags(), in case of a writing it will be instantiated by UZ OPC.
    /// Status is used to point out if a writing was succesfull (0) or not (!=0) and it is mapped with respective run-time code on manifest. Also, set Status
    /// by runtime method 'Read' if the tags are incorrect (Ex: '0.DB1.2.0%1' incorrect addr, means you did not wrote something on the driver memory.)
    /// Obs: UZ OPC always will update all tags, if you need to limit this behavior see the remarks of method 'Read' in Runtime.cs file.
    /// </summary>
    public class DriverItem
    {
        /// <summary>
        /// Read assigns Values[0] without creating the list, so each item must already hold a list
        /// with at least one element; a null or empty list makes Read throw, log, and return 2.
        /// </summary>
        public List<object> Values { get; set; }
        /// <summary>
        /// Zero means the write succeeded; any other value is a failure and maps to a run-time code
        /// declared in the manifest.
        /// </summary>
        public int Status { get; set; }
    }
}
