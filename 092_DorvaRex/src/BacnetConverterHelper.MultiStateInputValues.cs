/*
 * Converts a raw value for a named multi-state input property into the type that property takes
 * when written: float, unsigned or signed integer, boolean, text, or a BacnetBitString parsed from
 * text. The first character of the property name selects a group, and exact, case-sensitive
 * comparisons inside that group pick the conversion. A null argument or an unmatched name yields
 * null.
 */
using System.IO.BACnet;
using System;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {


        /// <summary>
        /// The property name i must be a string, because it is cast directly below. The value o
        /// goes through Convert, which throws when it cannot parse the value, for example "abc" for
        /// an unsigned property.
        /// </summary>
        static object ConvertMultiStateInputProperty(object i, object o)
        {

            if (i == null || o == null) return null;
            object t = null;
            // An empty name becomes '\0', falls to default and returns null. A lower-case name
            // such as "present_value" also matches no case.
            char ss = ((string)i).Length > 0 ? ((string)i)[0] : '\0';
            switch (ss)
            {
                case 'P':
                    if (i as string == ("Present_Value"))
                    {
                        // Present_Value becomes a float, so "3" or 3 gives 3f. String input is
                        // parsed with the current culture.
                        t = Convert.ToSingle(o);

                    }
                    else if (i as string == "Profile_Name")
                    {
                        t = o.ToString();
                    }
                    break;
                case 'A':
                    if (i as string == "Acked_Transitions")
                    {
                        // Bit-string properties are parsed from the text form of o, so that text
                        // must be in a format BacnetBitString.Parse accepts.
                        t = BacnetBitString.Parse(o.ToString());

                    }
                    else if (i as string == "Alarm_Values")
                    {
                        t = Convert.ToUInt32(o);
                    }
                    break;
                case 'D':
                    if (i as string == "Description" || i as string == "Device_Type")
                    {
                        t = o.ToString();

                    }
                    break;
                case 'E':
                    if (i as string == "Event_Message_Texts_Config" || i as string == "Event_Message_Texts")
                    {
                        t = o.ToString();

                    }
                    else if (i as string == "Event_Enable")
                    {
                        t = BacnetBitString.Parse(o.ToString());


                    }
                    else if (i as string == "Event_Time_Stamps")
                    {
                        // Event_Time_Stamps is passed on as plain text and is not parsed into
                        // timestamps.
                        t = o.ToString();
                    }
                    else if (i as string == "Event_Detection_Enable")
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any case, and any nonzero
                        // number counts as true.
                        t = Convert.ToBoolean(o);
                    }
                    else if (i as string == "Event_State")
                    {
                        t = Convert.ToUInt32(o);
                    }
                    break;
                case 'F':
                    if (i as string == "Fault_Values")
                    {
                        t = Convert.ToUInt32(o);
                    }
                    break;
                case 'N':
                    if (i as string == ("Number_Of_States"))
                    {
                        t = Convert.ToUInt32(o);

                    }
                    else if (i as string == "Notification_Class" || i as string == ("Notify_Type"))
                    {
                        t = Convert.ToUInt32(o);

                    }
                    break;
                case 'O':
                    if (i as string == ("Out_Of_Service"))
                    {
                        t = Convert.ToBoolean(o);

                    }
                    else if (i as string == "Object_Identifier")
                    {
                        t = o.ToString();

                    }
                    else if (i as string == "Object_Name")
                    {
                        t = o.ToString();
                    }
                    else if (i as string == "Object_Type")
                    {
                        t = Convert.ToUInt32(o);
                    }
                    break;
                case 'R':
                    if (i as string == ("Reliability"))
                    {
                        t = Convert.ToUInt32(o);

                    }
                    break;
                case 'S':
                    if (i as string == ("Status_Flags"))
                    {
                        t = BacnetBitString.Parse(o.ToString());


                    }
                    else if (i as string == ("State_Text"))
                    {
                        t = o.ToString();

                    }
                    break;
                case 'T':
                    if (i as string == ("Time_Delay_Normal"))
                    {
                        t = Convert.ToUInt32(o);

                    }
                    else if ((string)i == "Time_Delay")
                    {
                        // Time_Delay is signed Int32, while Time_Delay_Normal above is UInt32, so
                        // -1 succeeds here but throws for Time_Delay_Normal.
                        t = Convert.ToInt32(o);
                    }
                    break;
                default:
                    break;
            }
            // A name whose first letter matches a case but whose full text matches no branch, such
            // as "Priority", leaves t null.
            return t;

        }






    }
}
