/*
 * Maps numeric type codes to type names, type names to byte sizes, and the last part of a device
 * address to a bit number, and finishes a driver item by setting its status and passing it to the
 * read or write callback. The names that ResolveDataTypeName returns are the same ones
 * GetDataTypeSize matches, so a code can be turned into a name and then into a size.
 */
namespace DorvaRex {

    /// <summary>
    /// Runtime.
    /// </summary>
    public partial class Runtime {

        /// <summary>
        /// Converting device type code to attribute name.
        /// </summary>
        /// <param name="type">Device type code.</param>
        /// <returns><see cref="System.String">String</see>.</returns>
        private string ResolveDataTypeName( 
            string type
        ){

            // A null code skips the switch and comes back as null; any code outside "0" to "12"
            // comes back as it was, so "13" stays "13" and "DINT" stays "DINT".
            if ( type != null ) {
                switch ( type ) {

                    case "0":
                        return "BOOL";

                    case "1":
                        return "SINT";

                    case "2":
                        return "INT";

                    case "3":
                        return "DINT";

                    case "4":
                        return "REAL";

                    case "5":
                        return "STRING";

                    case "6":
                        return "LINT";

                    case "7":
                        return "USINT";

                    case "8":
                        return "UINT";

                    case "9":
                        return "UDINT";

                    case "10":
                        return "ULINT";

                    case "11":
                        return "LREAL";

                    case "12":
                        return "DWORD";

                }
            }

            return type;
        }

        /// <summary>
        /// Size of the data type in bytes.
        /// </summary>
        /// <param name="type">Attribute name.</param>
        /// <param name="isArray"><see cref="System.Int32">Int</see>. Flag is Array.</param>
        /// <returns><see cref="System.Int32">Int</see>.</returns>
        private int GetDataTypeSize(
            string type,
            int isArray,
            bool showErrorMessage
        ){

            // Matching is case-sensitive, and a null name matches no case, so "dint" or null falls
            // through to the default of 2.
            switch(type){
                case "SINT": return 1;
                case "INT": return 2;
                case "DINT": return 4;
                case "LINT": return 8;
                case "USINT": return 1;
                case "UINT": return 2;
                case "UDINT": return 4;
                case "ULINT": return 8;
                case "REAL": return 4;
                case "LREAL": return 8;
                case "STRING": return 2;
                case "DWORD": return 4;
                // The BOOL size depends on both flags: isArray 1 gives 1, isArray 0 with
                // showErrorMessage true gives 4, and anything else gives 2, including isArray 0
                // with the flag false or any other isArray value.
                case "BOOL": {
                    if ( isArray == 1 ) {
                        return 1;
                    } else if ( isArray == 0 && showErrorMessage ) {
                        return 4;
                    } else {
                        return 2;
                    }
                }
            }

            return 2;
        }

        /// <summary>
        /// Bit position named by the last part of a device address.
        /// </summary>
        /// <param name="address">Device address.</param>
        /// <returns><see cref="System.Int32">Int</see>. Bit position, -1 for an unknown member.</returns>
        private int ParseTagAddress(
            string address
        ){
            // An address with no '/' returns this 0.
            int index = 0;

            if ( address == null || !address.Contains("/") )
                return index;

            // Only the text after the last '/' is used, so "T4:0/DN" gives "DN".
            string[] simpleAddr = address.Split('/');
            string addrm = simpleAddr[simpleAddr.Length - 1];

            // A numeric last part is returned directly as the bit, so "N7:0/5" gives 5. A failed
            // parse sets index back to 0, which is what the last return uses.
            if ( int.TryParse(addrm, out index) )
                return index;

            string addrName = addrm.ToUpper();
            // The prefix is read from the whole address, uppercased, so "t4:0/dn" works like
            // "T4:0/DN". Prefixes are checked in the order T, C, R, and only the first letter
            // counts.
            string fullName = address.ToUpper();

            // With a T prefix the member picks the bit: "T4:0/DN" gives 13. A member not in the
            // table gives -1.
            if ( fullName.StartsWith("T") ) {
                switch ( addrName ) {
                    case "EN":
                        return 15;
                    case "TT":
                        return 14;
                    case "DN":
                        return 13;
                }
                return -1;
            }

            // With a C prefix, counter members map to bits 15 down to 10, for example "C5:0/OV"
            // gives 12.
            if ( fullName.StartsWith("C") ) {
                switch ( addrName ) {
                    case "CU":
                        return 15;
                    case "CD":
                        return 14;
                    case "DN":
                        return 13;
                    case "OV":
                        return 12;
                    case "UN":
                        return 11;
                    case "UA":
                        return 10;
                }
                return -1;
            }

            // With an R prefix, members map to bits 15 down to 8, for example "R6:0/FD" gives 8.
            if ( fullName.StartsWith("R") ) {
                switch ( addrName ) {
                    case "EN":
                        return 15;
                    case "EU":
                        return 14;
                    case "DN":
                        return 13;
                    case "EM":
                        return 12;
                    case "ER":
                        return 11;
                    case "UL":
                        return 10;
                    case "IN":
                        return 9;
                    case "FD":
                        return 8;
                }
                return -1;
            }

            // Any other prefix with a non-numeric member gives 0, not -1.
            return index;
        }

        /// <summary>
        /// Event caller.
        /// </summary>
        /// <param name="item">Driver element of the object.</param>
        /// <param name="status">Status.</param>
        /// <param name="isRead">Flag is Read.</param>
        private void NotifyFinished( 
            DriverItem item, int status, bool isRead
        ){

            // A null item is ignored and neither callback runs.
            if ( item == null ) 
                return;

            item.Status = status;
            // Values is replaced by a new empty list, so the callback gets the status but none of
            // the earlier values.
            item.Values = new System.Collections.Generic.List<object>();

            if ( isRead ) {
                // The delegate is read into a local once, so the null check and the call use the
                // same delegate.
                var rd = this.readFinishCallback;
                if ( rd != null ) {
                    rd( item );
                }
            } else {
                var rd = this.writeFinishCallback;
                if ( rd != null ) {
                    rd( item );
                }
            }
        }
    }
}
