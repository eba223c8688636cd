/*
 * Turns C# method text into JavaScript text through chains of string substitution. A CsToJsObject
 * holds a function name, its C# body and a return type, and can wrap them back into a C# method
 * through a template. ThreatJsCode runs a fixed sequence of treatments over a code string, some
 * gated by substring checks, and then logs a warning for calls that have no web counterpart. The
 * replacement tables map C# fragments to JavaScript text. Bracketed tokens in their values, such
 * as [P0], [R)] and [TDV], are markers left for the code that applies the tables, not literal
 * output.
 */
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigSuite.Internationalization;

namespace WPFHelpers.Compilers
{
	public partial class CsToJsObject :IDisposable
	{
		/// <summary>
		/// Read-only from outside; only the parameterized constructor sets it, after ILogicalUnit
		/// has been replaced.
		/// </summary>
		string m_functionName ;
		string  m_csCode ;
		string  m_jsCode ;
		bool  m_canAssingValueToTag ;
		/// <summary>
		/// Return type text placed first in the C# method template; the parameterized constructor
		/// defaults it to "void".
		/// </summary>
		string m_methodType;
		bool m_disposed;

	
		public string FunctionName { get { return m_functionName; } }
		public string CsCode { get { return m_csCode; } set { m_csCode = value; } }
		public string JsCode { get { return m_jsCode; } set { m_jsCode = value; } }
		public bool CanAssingValueToTag { get { return m_canAssingValueToTag; } set { m_canAssingValueToTag = value; } }
		public string MethodType { get { return m_methodType; } set { m_methodType = value; } }
		/// <summary>
		/// Starts every string at empty rather than null, so GetCsMethod can call EndsWith on the
		/// name.
		/// </summary>
		public CsToJsObject()
		{
			m_functionName = "";
			m_csCode = "";
			m_jsCode = "";
            m_methodType = "";
        }

		/// <summary>
		/// Every ILogicalUnit in the name and the body becomes object, so "Run(ILogicalUnit u)" is
		/// stored as "Run(object u)". A null functionName or csCode throws on Replace. JsCode
		/// starts empty and is filled later through its setter.
		/// </summary>
		public CsToJsObject(string functionName, string csCode, bool canAssingValueToTag = false, string methodType = "void")
		{
			m_jsCode = "";
			m_functionName = functionName.Replace("ILogicalUnit","object");
			m_csCode = csCode.Replace("ILogicalUnit", "object");
            m_canAssingValueToTag = canAssingValueToTag;
			m_methodType = methodType;
        }

		public string GetCsMethod()  
		{
			// A name that already ends with ")" carries its own parameter list, e.g. "Init(object
			// u)", and takes the first template; a bare name such as "Init" takes the second. Both
			// templates get the return type, the name and the body, in that order.
			if (m_functionName.EndsWith(")")) {
				return CsToJs.csModuleMethosTemplate1.Format(m_methodType, m_functionName, m_csCode);
			} else {
				return CsToJs.csModuleMethosTemplate2.Format(m_methodType, m_functionName, m_csCode);
			}

		}

		/// <summary>
		/// The output depends on step order: the gated treatments run first, then the
		/// dialog-result, list, operator and foreach treatments run on every input, and the
		/// declaring treatment runs both at the start and again after them. Each gate is a
		/// case-sensitive substring test on the current text, so a step runs whenever its trigger
		/// appears anywhere, even inside a string literal.
		/// </summary>
		public string ThreatJsCode(string code, Dictionary<string, string> TemplateChildrenWebNames = null, string functionName = "")
		{
			code = JSCodeDeclaringTreatment(code);

			// "Date." also matches inside longer member chains, so text such as "x.StartDate.Day"
			// enters the date treatment too.
			if (code.Contains("DateTime") || code.Contains("Date."))
			{
				code = JSCodeDateTreatment(code);
			}

			// The gate tests the name without a parenthesis, but JSTimeSpanTreatment rewrites only
			// "System.TimeSpan.FromSeconds(", so other uses pass through unchanged.
			if (code.Contains("System.TimeSpan.FromSeconds"))
			{
				code = JSTimeSpanTreatment(code);
			}

			// Both spellings are tested, so either the C# ToString or a lowercase toString
			// triggers the treatment.
			if (code.Contains("toString") || code.Contains("ToString"))
			{
				code = JSCodeToStringTreatment(code);
			}

			if (code.Contains("File.") || code.Contains("Directory."))
			{
				code = JSCodeSystemIOTreatment(code);
			}

			if (code.Contains("System.Net."))
			{
				code = JSCodeSystemNetTreatment(code);
			}

			if (code.Contains("SVDBConnection"))
			{
				// Renames every occurrence, including longer identifiers that contain
				// SVDBConnection.
				code = code.Replace("SVDBConnection", "SVDatabase");
			}

            // Runs only when a date construction or FormatDate and a lowercase toString both
            // appear. Because it comes after the date and ToString treatments, it sees the text
            // they produced.
            if (code.Contains("new Date") || code.Contains("FormatDate") )
            {
                if (code.Contains("toString"))
                {
                    code = JSCodeDateToStringTreatment(code);
                }
            }

            if (code.Contains("System.Decimal.Parse"))
            {
                // Replace covers every occurrence, e.g. "System.Decimal.Parse(s)" becomes
                // "parseFloat(s)".
                code = code.Replace("System.Decimal.Parse", "parseFloat");
            }

            if (code.Contains("System.Boolean.Parse"))
            {
                code = code.Replace("System.Boolean.Parse", "ParseBoolean");
            }

            // From here on, the treatments run on every input without a substring gate.
            code = JSCodeDialogResultTreatment(code);

            code = JSCodeListTreatment(code);

            

            // The optional web-name map is forwarded as given, including null, with the flag fixed
            // to false.
            code = JSCodeOperatorsTreatment(code, TemplateChildrenWebNames, false);

            code = JSCodeForeachTreatment(code);

			// Runs the declaring treatment a second time so it also sees text produced by the
			// list, operator and foreach steps above.
			code = JSCodeDeclaringTreatment(code);

            //remove the index declaring, if any...
            if(    code.Contains("var index ") || code.Contains("var index=")
                || code.Contains("var index,") || code.Contains("var index;"))
            {
                // Applied only when one of the four spellings above declares index; a use of index
                // without a var declaration does not trigger it.
                code = RemoveSpecificStringFromCode("indexMTV", code, "index");
            }
            
            // Runs on the fully treated text, so a call is reported only if it survives all
            // rewrites; the returned code is not changed by this check.
            CheckInvalidMethods(code, functionName);

			// The result is only returned; m_jsCode is left as it was.
			return code;
		}


		/// <summary>
		/// Logs one warning per function when DorvaRex.BrowseItem( appears, whatever the number of
		/// calls.
		/// </summary>
		void CheckInvalidMethods(string code, string functionName)
		{
			// Substring test, so the warning is also issued when the text appears inside a string
			// literal.
			if (code.Contains("DorvaRex.BrowseItem("))
			{
				// The function name goes into the message so the warning can be traced to the
				// method that used the call.
				Kernel.Messages.MessageData msg = new Kernel.Messages.MessageData(StringTable.WebFunction_NotSupported.Format(
					"DorvaRex.BrowseItem()"), functionName);
				Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, msg);
			}
		}



		/// <summary>
		/// Each call builds a new dictionary, so a caller can change it without affecting other
		/// callers.
		/// </summary>
		Dictionary<string, string> ReplaceInCsAndToJsTable()
		{
			// Keys overlap as prefixes, so specific forms are listed before general ones.
			// "DateTime.get_Now();" yields a bare call at a statement end, while " =
			// DateTime.Now." wraps the call in parentheses so the member access that follows still
			// applies to the date. JavaScript months are zero-based, hence the + 1 in the month
			// entries: January gives getMonth() 0 and Month 1. The leap-year entry tests
			// divisibility by 4, then by 100, then by 400. For example, 2024 gives true, 2000
			// gives true, and 1900 passes the 4 test but fails the 100 and 400 tests, giving
			// false.
			return new Dictionary<string, string>
			{
				{ "$$DateTime", "" },
				{ ".ctor", "" },
				{ "System.DateTime", "DateTime" },
				{ "System.Convert.ToDate(", "FormatDate(" },
				{ "System.Convert.ToDateTime(", "ParseDateExact(" },
				{ "System.Convert.ToDateTime$", "ParseDateExact$" },
				{ "Convert.ToDate(", "FormatDate(" },
				{ "Convert.ToDateTime(", "FormatDate(" },
				{ "ToDate(", "FormatDate(" },
                { "ToDateTime(", "FormatDate(" },
                //Dates
                { "DateTime.get_Now();", "ReformatDate(new Date(), \"\");" },
				{ "DateTime.Now;", "ReformatDate(new Date(), \"\");" },

				{ " = DateTime.get_Now().", " = (ReformatDate(new Date(), \"\"))." },
				{ " = DateTime.Now.", " = (ReformatDate(new Date(), \"\"))." },
				{ "DateTime.get_Now()", "(ReformatDate(new Date(), \"\"))" },
                
				{ "DateTime.get_MaxValue", "3155378975999999999" },
				{ "DateTime.MaxValue", "3155378975999999999" },
				{ "DateTime.get_MinValue", "0" },
                { "DateTime.MinValue", "0" },
                {
                    "new DateTime().",
                    "ReformatDate(new Date(1000, 0, 1, 0, 0, 0, 0), \"\"); {0} = {0}."
                },
				{ "new DateTime()", "ReformatDate(new Date(1000, 0, 1, 0, 0, 0, 0), \"\")" },
				{ "new DateTime(", "ReformatDate(new Date([M][F)]" },
				{ "Date.Date_formatFR", "ReformatDate_FR" },

				{ ".Date", "[R]new Date(ThreatVarToJSDate(([TDV]))).getDate() + \"/\" + "
				        + "(new Date(ThreatVarToJSDate(([TDV]))).getMonth() + 1) + \"/\" + "
				        + "new Date(ThreatVarToJSDate(([TDV]))).getFullYear() + \" 12:00:00 AM\""},
				
				{ ".DayOfWeek", "[R]new Date(ThreatVarToJSDate(([TDV]))).getDay()"},
				
				{ ".Day", "[R]new Date(ThreatVarToJSDate(([TDV]))).getDate()"},

				{ ".Hour", "[R]new Date(ThreatVarToJSDate(([TDV]))).getHours()"},
				
                { ".Millisecond", "[R]new Date(ThreatVarToJSDate(([TDV]))).getMilliseconds()"},
				
				{ ".Minute", "[R]new Date(ThreatVarToJSDate(([TDV]))).getMinutes()"},
				
				{ ".Month", "[R](new Date(ThreatVarToJSDate(([TDV]))).getMonth() + 1)"},
				
				{ ".Second", "[R]new Date(ThreatVarToJSDate(([TDV]))).getSeconds()"},
				
				{ ".Year", "[R]new Date(ThreatVarToJSDate(([TDV]))).getFullYear()"},
				
				{ ".get_Date()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getDate() + \"/\" + "
                        +"(new Date(ThreatVarToJSDate(([TDV]))).getMonth() + 1) + \"/\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getFullYear() + \" 12:00:00 AM\""},
			        
                { ".get_Day()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getDate()"},
            
                { ".get_DayOfWeek()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getDay()"},
            
                { ".get_Hour()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getHours()"},
			        
                { ".get_Millisecond()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getMilliseconds()"},
            
                { ".get_Minute()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getMinutes()"},
            
                { ".get_Month()", "[R](new Date(ThreatVarToJSDate(([TDV]))).getMonth() + 1)"},
				
                { ".get_Second()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getSeconds()"},
            
                { ".get_Year()", "[R]new Date(ThreatVarToJSDate(([TDV]))).getFullYear()"},
			        
                { ".get_TimeOfDay()", "[R](new Date(ThreatVarToJSDate(([TDV]))).getHours() + \":\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getMinutes() + \":\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getSeconds() + \":\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getMilliseconds())"},

                { ".TimeOfDay", "[R](new Date(ThreatVarToJSDate(([TDV]))).getHours() + \":\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getMinutes() + \":\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getSeconds() + \":\" + "
                        +"new Date(ThreatVarToJSDate(([TDV]))).getMilliseconds())"},

                { ".AddDays(", "[R]DateTime_AddDays([TDV], "},
                { ".AddHours(", "[R]DateTime_AddHours([TDV], "},
				{ ".AddMilliseconds(", "[R]DateTime_AddMilliseconds([TDV], "},
				{ ".AddMinutes(", "[R]DateTime_AddMinutes([TDV], "},
				{ ".AddMonths(", "[R]DateTime_AddMonths([TDV], "},
				{ ".AddSeconds(", "[R]DateTime_AddSeconds([TDV], "},
				{ ".AddYears(", "[R]DateTime_AddYears([TDV], "},

                { ".Equals", " == " },
				
                { "DateTime.IsLeapYear(", "([P] % 4 == 0 ? ([P] % 100 != 0 ? true : ([P] % 400 == 0 ? true : false)) : false)[R)]" },

                { "DateTime.ParseExact$$", "ParseDateExact$$" },
                { "DateTime.Parse", "Date.parse[F]" },
                { "System.Windows.Forms.DateTimePickerFormat", "DateTimePickerFormat" },

				{ "DateTimePickerFormat.Long", "1" },
				{ "DateTimePickerFormat.Short", "2" },
				{ "DateTimePickerFormat.Time", "4" },
				{ "DateTimePickerFormat.Custom", "8" },

				{ "new DateTime", "FormatDate" },
				{ "DateTime(", "FormatDate(" }
			};
		}

		#region REPLACE_CS_AND_TO_JS



		/// <summary>
		/// Built on each call. The culture entries read CurrentCulture when the dictionary is
		/// created, so the separator and the culture name are fixed as quoted literals in that
		/// snapshot.
		/// </summary>
		Dictionary<string, string> ReplaceOperators()
		{
			// SVString.Remove(, SVString.Insert(, SVDatabase. and SVString. are turned into
			// placeholders first and restored later, so that, applied in listed order, the generic
			// entries between them, such as ".Remove(" to a filter call, leave those calls alone.
			// The setter entries, with four spacing variants each, come before the bare getter
			// entries; otherwise ".Text = x" would first become ".get_Text() = x". CultureInfo
			// getter chains are first reduced to property form, and that form then becomes a
			// quoted literal, e.g. "\",\"" for a comma separator.
			return new Dictionary<string, string>
			{
				{ "SVString.Remove(", "{.REMOVEISAMETHODOFARRAYS}" },
				{ "SVString.Insert(", "{.INSERTISAMETHODOFARRAYS}" },
				{ "SVDatabase.", "SVDatabaseDOT" },
				{ "SVString.", "SVStringDOT" },
				{ "$$Object", "" },
				{ "$$Double", "" },
				{ "$$String", "" },
				{ "$$Single", "" },
				{ "$$Int32", "" },

				{ ".ctor", "" },
				{ "new List<", "[][R)]" },
				{ "new List <", "[][R)]" },
				{ "new JSList(), ", "(" },
				{ "new JSList(", "[][R)]" },
				{ "new System.Collections.Generic.List(", "[][R)]" },
				{ "new System.Collections.Generic.List<", "[][R)]" },
				{ "new System.Collections.Generic.List$1(", "[][R)]" },
				{ "System.Collections.Generic.List<", "var[R>]" },
				{ "List<", "var[R>]" },
				{ "List <", "var[R>]" },

				{ "new System.Collections.Generic.Dictionary<", "new JSDictionary()[R)]" },
				{ "new System.Collections.Generic.Dictionary$2(", "new JSDictionary()[R)]" },
				{ "new Dictionary<", "new JSDictionary()[R)]" },
				{ "System.Collections.Generic.Dictionary<", "var[R>]" },
				{ "Dictionary<", "var[R>]" },

				{ "System.Linq.Enumerable.Count$1$$IEnumerable$1", "[PI0][P1].length[R)][F]" },

				{ ".Count()", ".length" },
				{ ".Count", ".length" },
				{ ".get_Count()", ".length" },

				{ ".Add(", ".push(" },
				{ ".AddRange(", ".push(..." },
				{ ".Clear(", ".splice(0" },
				{ ".Contains(", ".includes(" },
				{ ".ForEach(", ".forEach(" },
				{ ".GetRange(", ".slice(" },
				{ ".IndexOf(", ".indexOf(" },
				{ ".Insert(", ".splice([P0], 0, [P1][R)]" },
				{ ".LastIndexOf(", ".lastIndexOf(" },
				{ ".Remove(", " = {0}.filter(item => item !== [P0][R)]" },
				{ ".RemoveAll(", ".splice(0" },
				{ ".RemoveAt(", ".splice([P0], 1[R)]" },
				{ ".Reverse(", ".reverse(" },
				{ ".Sort(", ".sort(" },
				{ ".ToArray(", "[R)]" },
				{ ".get_Item(", "[[P)0]][R)]" },

				{ "SVDatabaseDOT", "SVDatabase." },
				{ "SVStringDOT", "SVString." },
				{ "{.INSERTISAMETHODOFARRAYS}", "SVString.Insert("},
				{ "{.REMOVEISAMETHODOFARRAYS}", "SVString.Remove("},

				{ "new TimeSpan(", "moment.duration(" },
				{ "new System.TimeSpan(", "moment.duration(" },
				{ "TimeSpan ", "var " },

                { "Date.op_Subtraction(", "[P0] - [P1][R)+]" },
                { "DateTime.op_Subtraction(", "new Date([P0]) - new Date([P1])[R)+]" },
                { "DateTime.op_Subtraction$", "new Date([P0]) - new Date([P1])[R)+]$" },

				{ "new System.Windows.", "\"\"[R)]" },
				{ "System.Windows.", "var [R ]" },

				{ "SVString.Format(", "String.prototype.format(" },
				{ "System.String.Format(", "String.prototype.format(" },
				{ "String.Format(", "String.prototype.format(" },
				{ "System.String.Width(", "String.prototype.width(" },
				{ "String.Width(", "String.prototype.width(" },

				{ "System.Globalization.CultureInfo.get_CurrentCulture().get_NumberFormat().get_NumberDecimalSeparator()",
				  "System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator" },
				{ "System.Globalization.CultureInfo.get_CurrentCulture().get_Name()",
				  "System.Globalization.CultureInfo.CurrentCulture.Name" },
				{ "System.Globalization.CultureInfo.get_CurrentCulture()",
				  "System.Globalization.CultureInfo.CurrentCulture.Name" },
				{ "System.Globalization.CultureInfo.get_InvariantCulture().get_NumberFormat().get_NumberDecimalSeparator()",
				  "System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator" },
				{ "System.Globalization.CultureInfo.get_InvariantCulture().get_Name()",
				  "System.Globalization.CultureInfo.InvariantCulture.Name" },
				{ "System.Globalization.CultureInfo.get_InvariantCulture()",
				  "System.Globalization.CultureInfo.InvariantCulture.Name" },
				

				{ "System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator",
                  "\""+System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator +"\"" },
				{ "System.Globalization.CultureInfo.CurrentCulture.Name",
				  "\""+System.Globalization.CultureInfo.CurrentCulture.Name +"\""},
				{ "System.Globalization.CultureInfo.CurrentCulture",
				  "\""+System.Globalization.CultureInfo.CurrentCulture.Name +"\""},
				{ "System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator",
				  "\""+System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator +"\"" },
				{ "System.Globalization.CultureInfo.InvariantCulture.Name",
				  "\""+System.Globalization.CultureInfo.InvariantCulture.Name +"\"" },
				{ "System.Globalization.CultureInfo.InvariantCulture",
				  "\""+ System.Globalization.CultureInfo.InvariantCulture.Name +"\""},

				{ "System.Convert.ToString(", "[P0].toString([P1][R)]" },

				{ "Kernel.Tag.ScriptVar.op_Implicit(", "[P0][R)+]" },

				{ "System.Single.Parse(", "parseFloat(" },
				{ "System.Single.Parse$$", "parseFloat$$" },

				{ "Microsoft.Toolkit.HighPerformance.Helpers.BitHelper", "BitHelper" },
				{ "BitHelper.IsBitSet(", "IsBitSet(" },

				{ ".IsVisible = ", ".set_IsVisible([F)]" },
				{ ".IsVisible= ", ".set_IsVisible([F)]" },
				{ ".IsVisible =", ".set_IsVisible([F)]" },
				{ ".IsVisible=", ".set_IsVisible([F)]" },

				{ ".IsEnabled = ", ".set_IsEnabled([F)]" },
				{ ".IsEnabled= ", ".set_IsEnabled([F)]" },
				{ ".IsEnabled =", ".set_IsEnabled([F)]" },
				{ ".IsEnabled=", ".set_IsEnabled([F)]" },

				{ ".Text = ", ".set_Text([F)]" },
				{ ".Text= ", ".set_Text([F)]" },
				{ ".Text =", ".set_Text([F)]" },
				{ ".Text=", ".set_Text([F)]" },

				{ ".Top = ", ".set_Top([F)]" },
				{ ".Top= ", ".set_Top([F)]" },
				{ ".Top =", ".set_Top([F)]" },
				{ ".Top=", ".set_Top([F)]" },

				{ ".Left = ", ".set_Left([F)]" },
				{ ".Left= ", ".set_Left([F)]" },
				{ ".Left =", ".set_Left([F)]" },
				{ ".Left=", ".set_Left([F)]" },

				{ ".Width = ", ".set_Width([F)]" },
				{ ".Width= ", ".set_Width([F)]" },
				{ ".Width =", ".set_Width([F)]" },
				{ ".Width=", ".set_Width([F)]" },

				{ ".Height = ", ".set_Height([F)]" },
				{ ".Height= ", ".set_Height([F)]" },
				{ ".Height =", ".set_Height([F)]" },
				{ ".Height=", ".set_Height([F)]" },

				{ ".Angle = ", ".set_Angle([F)]" },
				{ ".Angle= ", ".set_Angle([F)]" },
				{ ".Angle =", ".set_Angle([F)]" },
				{ ".Angle=", ".set_Angle([F)]" },

				{ ".CenterMarker = ", ".set_CenterMarker([F)]" },
				{ ".CenterMarker= ", ".set_CenterMarker([F)]" },
				{ ".CenterMarker =", ".set_CenterMarker([F)]" },
				{ ".CenterMarker=", ".set_CenterMarker([F)]" },

				{ ".IsVisible", ".get_IsVisible()" },
				{ ".IsEnabled", ".get_IsEnabled()" },
				{ ".Text", ".get_Text()" },
				{ ".Top", ".get_Top()" },
				{ ".Left", ".get_Left()" },
				{ ".Width", ".get_Width()" },
				{ ".Height", ".get_Height()" },
				{ ".Angle", ".get_Angle()" },
				{ "SVDatabase.Select", "Array.from(SVDatabase.Select[F)]" }
			};
		}

		/// <summary>
		/// Returns the table that rewrites System.IO path, file and directory calls into SVFile
		/// calls.
		/// </summary>
		Dictionary<string, string> SVFile()
		{
			// Existing "SVFile." text is parked as "SVFileNOREPLACE." before the "File." entries
			// and restored after them, because "SVFile.Exists(" contains "File.Exists(" and would
			// otherwise be rewritten a second time. The SVFile calls produced from
			// Path.GetFileName are parked the same way. The System.IO. and IO. prefixes are
			// stripped first, so the short File., Directory. and Path. keys match both spellings.
			return new Dictionary<string, string>
			{
				{ "$$String", "" },

				{ "$$Int32", "" },
				{ ".ctor", "" },
				{ "System.IO.Path.", "Path." },
				{ "IO.Path.", "Path." },

				{ "System.IO.File.", "File." },
				{ "IO.File.", "File." },
				{ "System.IO.Directory.", "Directory." },
				{ "IO.Directory.", "Directory." },

				{ "Path.GetFileName(", "SVFile.GetFileName(" },
				{ "Path.GetFileNameWithoutExtension(", "SVFile.GetFileNameWithoutExtension(" },
				{ "SVFile.", "SVFileNOREPLACE." },

				{ "File.AppendAllText(", "SVFile.Write2([P0], [P1][R)]" },
				
				{ "File.Copy(", "SVFile.Copy2([P0], [P1][R)]" },
				{ "File.Create(", "SVFile.Create([P0][R)]" },
				{ "File.Delete(", "SVFile.DeleteFile2(" },
				{ "File.Exists(", "SVFile.FileExists(" },
				{ "File.Move(", "SVFile.Move2([P0], [P1][R)]" },

				{ "File.Open(", "SVFile.Open([P0], true[R)]" },
				{ "File.OpenRead(", "SVFile.Open([P0], false[R)]" },
				{ "File.OpenText(", "SVFile.Open([P0], false[R)]" },
				{ "File.OpenWrite(", "SVFile.Open([P0], true[R)]" },

				{ "File.ReadAllLines(", "SVFile.ReadBuffer([R)]" },
				{ "File.ReadAllText(", "SVFile.ReadBuffer([R)]" },
				{ "File.ReadLines(", "SVFile.ReadBuffer([R)]" },

				{ "File.WriteAllText(", "SVFile.Write(" },

				{ "SVFileNOREPLACE.", "SVFile." },

				{ "Directory.CreateDirectory(", "SVFile.CreateDirectory([P0][R)]" },
				{ "Directory.Delete(", "SVFile.DeleteDirectory([P0][R)]" },
				{ "Directory.EnumerateDirectories(", "SVFile.GetDirectories([P0][R)]" },
				{ "Directory.EnumerateFiles(", "SVFile.GetFiles([P0][R)]" },
				
                { "Directory.Exists(", "SVFile.DirectoryExists(" },
				{ "Directory.GetDirectories(", "SVFile.GetDirectories([P0][R)]" },
				{ "Directory.GetDirectoryRoot(", "SVFile.GetDirectoryRoot([P0][R)]" },
				{ "Directory.GetFiles(", "SVFile.GetFiles([P0][R)]" },
				{ "Directory.Move(", "SVFile.MoveDirectory(" }
			};
		}

		/// <summary>
		/// Has one entry: the parameterless host-name call becomes SVGetHostName().
		/// </summary>
		Dictionary<string, string> ReplaceSystemNetDns()
		{
			return new Dictionary<string, string>
			{
				{ "System.Net.Dns.GetHostName()", "SVGetHostName()"}
			};
		}
		#endregion

		/// <summary>
		/// Has one entry, which maps the start of an int array creation to the "[R;" marker; being
		/// static, it can be called without an instance.
		/// </summary>
		static Dictionary<string, string> ReplaceInvalidNonSensicalCharacters()
		{
			return new Dictionary<string, string>
			{
				{ "new int[", "[R;" }
			};
		}

		//START OF BIG AND SPECIFIC FUNCS
		string JSTimeSpanTreatment(string code)
		{
			// string.Replace already rewrites every occurrence, and the new text cannot contain
			// the old, so the check below finds none and the loop exits after its first pass.
			while (true)
			{
				code = code.Replace("System.TimeSpan.FromSeconds(", "JsTimeSpanFromSeconds(");

				if (!code.Contains("System.TimeSpan.FromSeconds(")) { break; }
			}

			return code;
		}
	}
}
