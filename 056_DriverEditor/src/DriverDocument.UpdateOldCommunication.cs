/*
 * Converts a tag's legacy communication string into the driver's current '¨'-separated item
 * format, but only while the document needs its DLL recompiled. UpdateOldCommunication reads the
 * string from an ITag or a DynamicVector, splits it on tabs and splits the third field on '¨'. It
 * then hands the values to a builder chosen by DriverType. Each builder shown returns an empty
 * string when the value count is wrong, while the dispatcher returns null when nothing applies.
 */
using System;
using Editors;
using Newtonsoft.Json;
using System.Linq.Expressions;
using Kernel.Logic;
using Kernel.Tag;
using ConfigSuite;

namespace DriverEditor
{
    public partial class DriverDocument: AbstractDocument, Kernel.Helpers.IDriverDocument, Kernel.Helpers.IDriverAsDeviceDocument
	{
		public  String UpdateOldCommunication(ITypeString tag)
		{
			// Without a pending recompile every tag yields null, so callers can treat null as
			// "leave unchanged".
			if (NeedRecompileDll)
			{
				String communication="";
				// ITag is checked first; any other type falls back to DynamicVector, and a type
				// matching neither leaves communication null, which the emptiness check below
				// treats like an empty string.
				ITag newTag  = tag as ITag;
				if(newTag !=null)
					communication = newTag.Comm.ValueString;
	   			else	
					communication = (tag as DynamicVector)?.Comm;
				if(!String.IsNullOrEmpty(communication))
				{
					String[] strItems = communication.Split('\t');
					 
			   		 
			   		// Only the third tab field is used; with fewer than three fields the method
			   		// falls through to null.
			   		if(strItems.Length >2)
			   		{
			   			String[] strValues = strItems[2].Split('¨');
			   			String driverType = DriverType;
			   			// A driver type with no matching case also falls through to null.
			   			// "Allen-Bradley" and "AB" share one builder.
			   			switch(driverType)
			   			{
			   				case "Snmp":
			   					return BuildSnmpItem(strValues);
			   				case "Allen-Bradley":
			   				case "AB":
			   					return FormatTagEntry(strValues);
			   				case "Bacnet":
								return BuildObjectKey(strValues);
			   				case "Modbus":
			   					return BuildModbusItem(strValues);
			   				case "Siemens":
			   					return updateOldSiemensItems(strValues, tag.StringType);
			   				case "Mqtt":
			   					return BuildSimpleItem(strValues);
			   			}
			   			
			   			
			   		}
				}
   				
			}
			
			return null;
		}
		
		
		
		private string BuildSnmpItem(string[] strings)
   		{
			String communication = "";
			// Any count other than five returns "". Example: ["1","a","3","0","b"] gives
			// "¨v2¨a¨OID¨COLDSTART¨b", since "0" matches no trap case.
			if(strings != null && strings.Length == 5)
			{
				String version = "";
				// Each code switch maps unknown codes to a default name instead of failing.
				switch(strings[0])
				{
					case "1":
						version = "v2";
						break;
						
					case "2":
						version = "v3";
						break;
						
					default:
						version = "v1";
						break;
				}
				
				communication = "¨" + version + "¨" + strings[1] + "¨";
				
				string sValueType = "";
				switch(strings[2])
				{
					case "1":
						sValueType = "OCTETSTRING";
						break;
						
					case "2":
						sValueType = "OCTETSTRINGHEX";
						break;
						
					case "3":
						sValueType = "OID";
						break;
						
					case "4":
						sValueType = "IPADDRESS";
						break;
						
					case "5":
						sValueType = "COUNTER32";
						break;
						
					case "6":
						sValueType = "GAUGE";
						break;
						
					case "7":
						sValueType = "TIMETICKS";
						break;
						
					case "8":
						sValueType = "OPAQUE";
						break;
						
					case "9":
						sValueType = "COUNTER64";
						break;
						
					case "10":
						sValueType = "UINT";
						break;
						
					default:
						sValueType = "INT";
						break;
				}
				
				communication += sValueType + "¨";
				
				string sTrapType = "";
				switch(strings[3])
				{
					case "1":
						sTrapType = "WARMSTART";
						break;
						
					case "2":
						sTrapType = "LINKDOWN";
						break;
						
					case "3":
						sTrapType = "LINKUP";
						break;
						
					case "4":
						sTrapType = "AUTHFAIL";
						break;
						
					default:
						sTrapType = "COLDSTART";
						break;
				}
				
				communication += sTrapType + "¨" + strings[4];
			}
			
			return communication;
   		}
		
		private string BuildModbusItem(string[] strings)
		{
			string communication = "";
			// Modbus needs exactly four values; unknown area or type codes are copied through
			// verbatim.
			if (strings == null || strings.Length != 4)
				return communication;
			
			communication += "¨";
			switch (strings[1])
			{
				case "0":
					communication += "CoilStatus¨";
					break;
				case "1":
					communication += "InputStatus¨";
					break;
				case "2":
					communication += "InputRegister¨";
					break;
				case "3":
					communication += "HoldingRegister¨";
					break;
				default:
					communication = communication + strings[1] + "¨";
					break;
			}

			// The output order differs from the input: area (strings[1]) comes before address
			// (strings[0]). Example: ["5","3","1","x"] gives "¨HoldingRegister¨5¨Word¨x".
			communication = communication + strings[0] + "¨";

			switch (strings[2])
			{
				case "0":
					communication = communication + "bit" + "¨";
					break;
				case "1":
					communication = communication + "Word" + "¨";
					break;
				case "2":
					communication = communication + "DWord" + "¨";
					break;
				case "3":
					communication = communication + "String" + "¨";
					break;
				case "4":
					communication = communication + "Float" + "¨";
					break;
				default:
					communication = communication + strings[2] + "¨";
					break;
			}

			communication += strings[3];
			return communication;
		}
		
		private string BuildSimpleItem(string[] strings)
		{
			string communication = "";
			// Three values are re-joined unchanged behind a leading '¨'; any other count returns
			// "".
			if(strings != null && strings.Length == 3)
			{
				communication = "¨" + strings[0] + "¨" + strings[1] + "¨" + strings[2];
			}
			return communication;
		}

	}
}
