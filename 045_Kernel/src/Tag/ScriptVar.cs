/*
 * Wraps an arbitrary boxed value together with a declared CLR type, so script code can handle
 * numbers, text, booleans and dates through one value type. Inbound implicit conversions store a
 * value and stamp its exact type. The Is* checks and the operators read that declared type to
 * choose a path: mixed numbers widen to double, and DateTime offsets count as seconds. Outbound
 * conversions that fail are logged through RuntimeLogger and answered with a default value rather
 * than an exception. The IConvertible members let code that expects that interface read the
 * payload.
 */
using System;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Helpers;
using Kernel.Messages;

namespace Kernel.Tag {
	/// <summary>
	/// Represents any C# variable in a common way.
	/// </summary>
	public struct ScriptVar : IComparable, IConvertible {

		#region Properties
		/// <summary>
		/// Current Variable Value.
		/// </summary>
		public Object ScriptVarValue {
			get {
				return var;
			}
			set {
				// This setter leaves scriptVarType untouched, so a caller that stores a different
				// kind of value must also call SetVarType. ToBoolean unboxes by the declared type
				// and assumes the two agree.
				var = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the variable.
		/// </summary>
		internal Type scriptVarType { get; set; }

		/// <summary>
		/// VALUE_TYPE, GetVarType and SetVarType all read or write the same declared type. That
		/// declared type drives operator dispatch, while ValueEqualsTo looks at the runtime type of
		/// the stored value instead.
		/// </summary>
		public Type VALUE_TYPE => scriptVarType;

		public Type GetVarType() => scriptVarType;

		public void SetVarType(Type type) => scriptVarType = type;
		#endregion

		#region Standalone Constructor
		/// <summary>
		/// Boxed payload. In a default-constructed ScriptVar both it and scriptVarType are null,
		/// and the Is* checks dereference the type, so a value should come from the constructor or
		/// an implicit conversion first.
		/// </summary>
		object var;
		/// <summary>
		/// Stores the pair as given, without checking that the value's runtime type matches type;
		/// the inbound implicit conversions are the paths that keep the two in step.
		/// </summary>
		public ScriptVar(Object value, Type type) {
			scriptVarType = type;
			var = value; }
		#endregion

		#region Combinations
		/// <summary>
		/// Converts the variable to Integer
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator int(ScriptVar var) {
			// The two text checks run before Convert.ToInt32 so that an empty string, or the exact
			// literal tested here, yields 0 instead of a FormatException. A null payload reads as
			// empty through ToString, so it also gives 0.
			try {
				if (var.ToString() == "?????")
					return 0;
				if (String.IsNullOrEmpty(var.ToString()))
					return 0;
				// Convert.ToInt32 rounds fractional values to the nearest even integer, so 2.5
				// becomes 2 and 3.5 becomes 4. Strings parse with the current culture, and
				// out-of-range values throw OverflowException into the catch below.
				return Convert.ToInt32(var.var);
			}
			catch (Exception ex) {
				// The message names the declared type, or "var" when none is set, plus the target
				// type. The exception is logged rather than rethrown, so evaluation continues with
				// the fallback 0.
				MessageData msg = new MessageData(
						string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "int", ex)
						, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
			}

			return 0;
		}

		/// <summary>
		/// Converts the variable to Short
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator short(ScriptVar var) {
			// Unlike the int conversion there is no empty-text shortcut, so an empty string
			// reaches Convert.ToInt16, throws FormatException, is logged and gives 0. A value like
			// 70000 overflows the short range and likewise returns 0.
			try {
				return Convert.ToInt16(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "short", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to Long Integer
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator long(ScriptVar var) {
			// Convert.ToInt64 rounds a double half to even, as the int conversion does, so 2.5
			// gives 2 and -2.5 gives -2.
			try {
				return Convert.ToInt64(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "long", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to Float
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator float(ScriptVar var) {
			// Convert.ToSingle narrows doubles silently, so digits beyond float precision are
			// dropped without any log entry; only thrown exceptions are logged.
			try {
				return Convert.ToSingle(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "float", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to Double
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator double(ScriptVar var) {
			try {
				return Convert.ToDouble(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "double", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to Unsigned Integer
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator uint(ScriptVar var) {
			// Negative payloads such as -1 throw OverflowException in Convert.ToUInt32 and come
			// back as 0 after logging. A returned 0 therefore cannot tell a real zero from a
			// failed conversion.
			try {
				return Convert.ToUInt32(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "uint", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to Unsigned Short
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator ushort(ScriptVar var) {
			try {
				return Convert.ToUInt16(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "ushort", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to Unsigned Long
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator ulong(ScriptVar var) {
			try {
				return Convert.ToUInt64(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "ulong", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Converts the variable to DateTime
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator DateTime(ScriptVar var) {
			// Strings parse with the current culture. A numeric payload makes Convert.ToDateTime
			// throw InvalidCastException, which is logged and mapped to DateTime.MinValue.
			try {
				return Convert.ToDateTime(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "DateTime", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Converts the variable to PhiDateTime
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator PhiDateTime(ScriptVar var) {
			// Fills the wrapper's _inner field with the converted DateTime; the arithmetic
			// operators use this conversion to reach a date operand's ticks. On failure _inner
			// becomes DateTime.MinValue, matching the plain DateTime conversion.
			try {
				PhiDateTime dt;
				PhiDateTime temp;
				temp._inner = Convert.ToDateTime(var.var);
				dt = temp;
				return dt;
			}
			catch (Exception ex) {
				PhiDateTime dt;
				PhiDateTime temp;
				temp._inner = DateTime.MinValue;
				dt = temp;
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "DateTime", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return dt;
			}
		}

		/// <summary>
		/// Converts the variable to String
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator string(ScriptVar var) {
			try {
				// Convert.ToString gives an empty string for a null payload, otherwise the value's
				// text in the current culture. So 1.5 may read "1,5" under a culture that uses a
				// comma as the decimal separator.
				return Convert.ToString(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "string", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return "";
			}
		}

		/// <summary>
		/// Converts the variable to Bool
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator bool(ScriptVar var) {
			// As in the int conversion, empty text and the tested literal short-circuit to false.
			// For strings Convert.ToBoolean accepts only "true" or "false" in any case, so "1"
			// throws FormatException, is logged and gives false. Numeric payloads map nonzero to
			// true.
			try {
				if (var.ToString() == "?????")
					return false;
				if (String.IsNullOrEmpty(var.ToString()))
					return false;
				return Convert.ToBoolean(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "bool", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return false;
			}
		}

		/// <summary>
		/// Converts the variable to Char;
		/// </summary>
		/// <param name="var"></param>
		public static implicit operator char(ScriptVar var) {
			try {
				// Convert.ToChar accepts a one-character string or an integer code within the char
				// range. Longer strings, bools and doubles throw, are logged, and fall back to
				// '\0'.
				return Convert.ToChar(var.var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, var.scriptVarType != null ? var.scriptVarType.Name : "var", "char", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return '\0';
			}
		}
		#endregion

		#region Creates a new ScriptVar using an assigned value
		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(int value) {
			// Each inbound conversion records the exact CLR type of its source: (ScriptVar)5 is
			// Int32 while (ScriptVar)(short)5 is Int16. The operators keep integer arithmetic only
			// when both declared types are int, so adding those two gives a double.
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(int);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "int", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(short value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(short);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "short", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(long value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(long);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "long", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(float value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(float);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "float", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(double value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(double);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "double", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(uint value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(uint);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "uint", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(ushort value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(ushort);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "ushort", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(ulong value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(ulong);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "ulong", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(DateTime value) {
			// The date is boxed as a DateTime with that declared type, and the arithmetic
			// operators recognise it through IsDateTime.
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(DateTime);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "DateTime", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(string value) {
			// A null string is stored as a null payload with declared type string, so IsString is
			// true and ToString returns "" for it.
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(string);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "string", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(bool value) {
			// Booleans get declared type Boolean, which IsNumeric also accepts. That is why the +,
			// - and * operators test IsBoolean before their numeric branches.
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(bool);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "bool", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}

		/// <summary>
		/// </summary>
		/// <param name="value"></param>
		public static implicit operator ScriptVar(char value) {
			try {
				ScriptVar var = new ScriptVar();
				var.scriptVarType = typeof(char);
				var.var = value;
				return var;
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(string.Format(StringTable.ScriptVarException, "char", "ScriptVar", ex)
					, RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return (ScriptVar)0;
			}
		}
		#endregion

		#region IComparable Methods
		/// <summary>
		/// Delegates to the payload's own IComparable, unwrapping a ScriptVar argument first.
		/// Payload types must match exactly: an int payload against a long payload throws
		/// ArgumentException inside Int32.CompareTo. The catch turns that, like a null or
		/// non-comparable payload, into 1.
		/// </summary>
		public int CompareTo(Object obj) {
			IComparable value = (this.var as IComparable);
			try {
				if (obj is ScriptVar)
					return value.CompareTo(((ScriptVar)obj).var);
				return value.CompareTo(obj);
			}
			catch (Exception) {
				return 1;
			}
		}
		#endregion

		#region Overrides
		/// <summary>
		/// A null payload reads as "", which the int and bool conversions rely on to treat a
		/// missing value as empty.
		/// </summary>
		public override String ToString() {
			if (var != null)
				return var.ToString();
			return "";
		}

		/// <summary>
		/// Both use ValueType's field-by-field behaviour, so Equals needs an identical payload and
		/// declared type, unlike the == operator, which converts across types. For example, int 5
		/// and double 5.0 are == but not Equals.
		/// </summary>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override bool Equals(Object obj) {
			return base.Equals(obj);
		}
		#endregion

		#region Value Methods

		public bool IsNumeric() {
			switch (scriptVarType.Name.ToString()) {
			case "Int32":
				return true;
			case "UInt32":
				return true;
			case "Int64":
				return true;
			case "UInt64":
				return true;
			case "Int16":
				return true;
			case "UInt16":
				return true;
			case "Single":
				return true;
			case "Double":
				return true;
			case "Boolean":
				return true;
			}
			return false;
		}

		/// <summary>
		/// Like IsNumeric, these compare Type.Name strings rather than Type objects and need a
		/// non-null declared type.
		/// </summary>
		public bool IsBoolean() {
			return scriptVarType.Name.ToString() == "Boolean";
		}

		public bool IsDateTime() {
			return scriptVarType.Name.ToString() == "DateTime";
		}

		public bool IsString() {
			return scriptVarType.Name.ToString() == "String";
		}
		#endregion

		#region Operator Overloads

		#region Unary (Increment, Decrement)
		/// <summary>
		/// Only a declared int stays int. Every other numeric type, including short and long, comes
		/// back as a double, so a long 7 incremented yields 8.0 typed Double. Strings and dates are
		/// returned unchanged.
		/// </summary>
		public static ScriptVar operator ++(ScriptVar var) {
			if (var.IsNumeric()) {
				if (var.scriptVarType == typeof(int))
					return (ScriptVar)((int)var + 1);
				return (ScriptVar)((double)var + 1);
			}
			else if (var.scriptVarType.Name.ToString() == "Boolean") {
				return (ScriptVar)true;
			}

			return var;
		}

		/// <summary>
		/// Mirrors the increment: int 0 gives int -1, float 0.5 gives double -0.5, and strings or
		/// dates pass through unchanged.
		/// </summary>
		public static ScriptVar operator --(ScriptVar var) {
			if (var.IsNumeric()) {
				if (var.scriptVarType == typeof(int))
					return (ScriptVar)((int)var - 1);
				return (ScriptVar)((double)var - 1);
			}
			else if (var.scriptVarType.Name.ToString() == "Boolean") {
				return (ScriptVar)false;
			}

			return var;
		}
		#endregion

		#region 4 Arithmetic Operations (Plus, Minus, Multiply, Divide)

		#region Adds two given variables
		/// <summary>
		/// Adds two variables according to their types
		/// <para>var[int] + var[int] = int</para>
		/// <para>var[int] + var[double] = double</para>
		/// <para>var[string] + var[string] = string</para>
		/// <para>var[bool] + var[bool] = bool</para>
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		public static ScriptVar operator +(ScriptVar var1, ScriptVar var2) {
			MessageData msg = null;

			#region Non-Numeric Values

			// + operator in string is used like concatenation of strings
			if (var1.IsString() || var2.IsString()) {
				// Concatenation wins over every other rule because it is tested first: "a" + 5
				// gives "a5", and "x" + true gives "xTrue".
				return (ScriptVar)(var1.ToString() + var2.ToString());
			} // + operator on boolean variables always gives true
			else if (var1.IsBoolean() || var2.IsBoolean()) {
				// Reached only when neither side is a string, so any bool operand, even false +
				// false or true + 3, yields true.
				return (ScriptVar)true;
			}
			#endregion

			#region DateTime + DateTime, DateTime + Numeric
			if (var1.IsDateTime()) {
				/*Addition with two Datetimefields*/
				if (var2.IsDateTime()) {
					// Both dates are read through the wrapper conversion and their tick counts
					// summed. The result is an absolute date whose ticks are that total, and a sum
					// at or below zero falls back to DateTime.MinValue.
					long firstTicks = ((PhiDateTime)var1)._inner.Ticks;
					long secondTicks = ((PhiDateTime)var2)._inner.Ticks;
					long value = firstTicks + secondTicks;
					if (value <= 0L)
						return (ScriptVar)DateTime.MinValue;
					return (ScriptVar)(new DateTime(value));
				}

				/*Addition with one Datetimefield and a number of seconds*/
				if (var2.IsNumeric()) {
					// The number counts as seconds, and one second is ten million 100-nanosecond
					// ticks, so 1.5 becomes 15,000,000 ticks; the cast to long truncates any
					// fraction of a tick. The zero check returns DateTime.MinValue before AddTicks
					// could throw for a result earlier than the first representable date.
					long time = (long)((double)var2 * 10000000.0);
					PhiDateTime dt = (PhiDateTime)var1;
					if (dt._inner.Ticks + time <= 0L)
						return (ScriptVar)DateTime.MinValue;
					return (ScriptVar)dt._inner.AddTicks(time);
				}
			}
			#endregion

			#region Numeric + DateTime, Numeric + Numeric
			if (var1.IsNumeric()) {
				/*Addition with a number of seconds and one Datetimefield*/
				if (var2.IsDateTime()) {
					// Same as the date-plus-seconds branch with the operands swapped, so 60 + date
					// and date + 60 give the same result.
					long time = (long)((double)var1 * 10000000.0);
					PhiDateTime dt = (PhiDateTime)var2;
					if (dt._inner.Ticks + time <= 0L)
						return (ScriptVar)DateTime.MinValue;
					return (ScriptVar)dt._inner.AddTicks(time);
				}

				if (var2.IsNumeric()) {
					// Integer arithmetic is kept only when both declared types are int. So 7 + 2
					// gives int 9, while int 7 plus long 2 widens both to double and gives 9.0.
					if (var1.scriptVarType == typeof(int) && var2.scriptVarType == typeof(int))
						return (ScriptVar)((int)var1 + (int)var2);
					return (ScriptVar)((double)var1 + (double)var2);
				}
			}
			#endregion

			// Reaching this point means no rule matched. A char plus an int is one such case,
			// since Char is neither string, bool, date nor numeric; the error is logged and int 0
			// is returned.
			msg = new MessageData(String.Format(StringTable.InvalidOperator, "+", var1.scriptVarType.Name, var2.scriptVarType.Name), "");
			RuntimeLogger.Log(MessageSeverity.Error, msg);

			return (ScriptVar)0;
		}
		#endregion

		#region Subtracts two given variables
		/// <summary>
		/// Subtracts two variables according to their types
		/// <para>var[int] - var[int] = int</para>
		/// <para>var[int] - var[double] = double</para>
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		public static ScriptVar operator -(ScriptVar var1, ScriptVar var2) {
			MessageData msg = null;

			#region Non-Numeric Values

			// - operator is invalid for boolean variables
			if (var1.IsBoolean() || var2.IsBoolean()) {
				// Any bool operand makes subtraction return false before the other rules run, so
				// even a string minus a bool gives false rather than the string fallback below.
				return (ScriptVar)false;
			}
			#endregion

			#region DateTime - DateTime, DateTime - Numeric
			if (var1.IsDateTime()) {
				/*SUBTRACTION with two Datetimefields */
				if (var2.IsDateTime()) {
					// The tick difference is returned as a DateTime, not a span, so the result is
					// the minimum date plus the gap. Equal dates, or a left date earlier than the
					// right, give DateTime.MinValue.
					long firstTicks = ((PhiDateTime)var1)._inner.Ticks;
					long secondTicks = ((PhiDateTime)var2)._inner.Ticks;
					long value = firstTicks - secondTicks;
					if (value <= 0L)
						return (ScriptVar)DateTime.MinValue;
					return (ScriptVar)(new DateTime(value));
				}

				/*SUBTRACTION with one Datetimefield and a number of seconds*/
				if (var2.IsNumeric()) {
					// Seconds become ticks as in addition and are subtracted. The zero check keeps
					// AddTicks from throwing when the offset reaches past the earliest
					// representable date.
					long time = (long)((double)var2 * 10000000.0);
					PhiDateTime dt = (PhiDateTime)var1;
					if (dt._inner.Ticks - time <= 0L)
						return (ScriptVar)DateTime.MinValue;
					return (ScriptVar)dt._inner.AddTicks(-time);
				}
			}
			#endregion

			#region Numeric - DateTime, Numeric - Numeric
			if (var1.IsNumeric()) {
				/*SUBTRACTION with a number of seconds and one Datetimefield*/
				if (var2.IsDateTime()) {
					// Operand order is not kept here: 30 - date subtracts 30 seconds from the
					// date, exactly as date - 30 does.
					long time = (long)((double)var1 * 10000000.0);
					PhiDateTime dt = (PhiDateTime)var2;
					if (dt._inner.Ticks - time <= 0L)
						return (ScriptVar)DateTime.MinValue;
					return (ScriptVar)dt._inner.AddTicks(-time);
				}

				if (var2.IsNumeric()) {
					// Both int gives int, as 3 - 5 gives -2; int 3 minus double 0.5 widens and
					// gives 2.5.
					if (var1.scriptVarType == typeof(int) && var2.scriptVarType == typeof(int))
						return (ScriptVar)((int)var1 - (int)var2);
					return (ScriptVar)((double)var1 - (double)var2);
				}
			}
			#endregion

			// Strings reach this point because subtraction has no text rule. After logging, a
			// string on the left yields "" and anything else int 0, so "abc" - 1 gives "" and 1 -
			// "abc" gives 0.
			msg = new MessageData(String.Format(StringTable.InvalidOperator, "-", var1.scriptVarType.Name, var2.scriptVarType.Name), "");
			RuntimeLogger.Log(MessageSeverity.Error, msg);

			// - operator is invalid for string variables
			if (var1.IsString())
				return (ScriptVar)"";
			return (ScriptVar)0;
		}
		#endregion

		#region Multiplies two given variables
		/// <summary>
		/// Multiplies two variables according to their types
		/// <para>var[int] * var[int] = int</para>
		/// <para>var[int] * var[double] = double</para>
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		public static ScriptVar operator *(ScriptVar var1, ScriptVar var2) {
			MessageData msg = null;

			#region Boolean Values
			// Bools act as a mask. If either operand converts to false through ToBoolean the
			// result is int 0; otherwise the non-bool operand is returned unchanged, or int 1 when
			// both are bools. So true * 7 gives 7, false * 7 gives 0, 0 * true gives 0, and "abc"
			// * true returns "abc".
			if (var1.IsBoolean() || var2.IsBoolean()) {
				if (!var1.ToBoolean(null) || !var2.ToBoolean(null))
					return (ScriptVar)0;
				if (!var1.IsBoolean())
					return var1;
				if (!var2.IsBoolean())
					return var2;
				return (ScriptVar)1;
			}
			#endregion

			#region Numeric Values
			if (var1.IsNumeric() && var2.IsNumeric()) {
				// Mixed numeric types widen, so int 2 * double 2.5 gives double 5.0.
				if (var1.scriptVarType == typeof(int) && var2.scriptVarType == typeof(int))
					return (ScriptVar)((int)var1 * (int)var2);
				return (ScriptVar)((double)var1 * (double)var2);
			}
			#endregion

			// * operator can't be used on non-numeric values
			msg = new MessageData(String.Format(StringTable.InvalidOperator, "*", var1.scriptVarType.Name, var2.scriptVarType.Name), "");
			RuntimeLogger.Log(MessageSeverity.Error, msg);

			// Non-bool operands that are not both numeric, such as strings or dates, reach the
			// log; a string on the left then yields "" and anything else int 0.
			if (var1.IsString())
				return (ScriptVar)"";
			return (ScriptVar)0;
		}
		#endregion

		#region Divides two given variables
		/// <summary>
		/// Divides two variables according to their types
		/// <para>var[int] / var[int] = int</para>
		/// <para>var[int] / var[double] = double</para>
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		public static ScriptVar operator /(ScriptVar var1, ScriptVar var2) {
			MessageData msg = null;

			#region Numeric Values
			if (var1.IsNumeric() && var2.IsNumeric()) {
				// The divisor is tested as a double, so 0, 0.0 and false all count as zero. A zero
				// divisor skips the int branch, which keeps integer division from raising
				// DivideByZeroException. Control then continues to the double division below after
				// the error is logged.
				if ((double)var2 == 0) {
					msg = new MessageData(StringTable.DivideByZero, "");
					RuntimeLogger.Log(MessageSeverity.Error, msg);
				}
				else if (var1.scriptVarType == typeof(int) && var2.scriptVarType == typeof(int))
					return (ScriptVar)((int)var1 / (int)var2);

				// Integer division truncates toward zero, so int 7 / int 2 gives 3. With any
				// non-int operand the division is done in double, giving 3.5 for int 7 / long 2.
				return (ScriptVar)((double)var1 / (double)var2);
			}
			#endregion

			// / operator can't be used on non-numeric values
			msg = new MessageData(String.Format(StringTable.InvalidOperator, "/", var1.scriptVarType.Name, var2.scriptVarType.Name), "");
			RuntimeLogger.Log(MessageSeverity.Error, msg);

			// As with multiplication, a string on the left yields "" after logging, and anything
			// else int 0.
			if (var1.IsString())
				return (ScriptVar)"";
			return (ScriptVar)0;
		}
		#endregion


		#endregion

		#region Relational Comparison Operator Overloads

		#region Greater Than Operations
		/// <summary>
		/// Greater Than Operation
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		/// <returns></returns>
		public static bool operator >(ScriptVar var1, ScriptVar var2) {
			// Equal declared types compare the payloads through CompareTo. Differing numeric types
			// compare as doubles, and every other mix compares the ToString texts with
			// culture-sensitive string ordering. So int 10 > string "9" is false, because "10"
			// sorts before "9" as text.
			if (var1.scriptVarType == var2.scriptVarType)
				return var1.CompareTo(var2) > 0;
			if (var1.IsNumeric()) {
				if (var2.IsNumeric())
					return (double)var1 > (double)var2;
				return var1.ToString().CompareTo(var2.ToString()) > 0;
			}

			return var1.ToString().CompareTo(var2.ToString()) > 0;
		}
		#endregion

		#region Greater Than or Equal Operations
		/// <summary>
		/// Greater Than or Equal Operation
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		/// <returns></returns>
		public static bool operator >=(ScriptVar var1, ScriptVar var2) {
			// Uses the same three tiers as the > operator: int 3 >= short 3 takes the double
			// branch because the declared types differ, and is true.
			if (var1.scriptVarType == var2.scriptVarType)
				return var1.CompareTo(var2) >= 0;
			if (var1.IsNumeric()) {
				if (var2.IsNumeric())
					return (double)var1 >= (double)var2;

				return var1.ToString().CompareTo(var2.ToString()) >= 0;
			}

			return var1.ToString().CompareTo(var2.ToString()) >= 0;
		}
		#endregion

		#region Less Than Operations
		/// <summary>
		/// Less Than Operation
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		/// <returns></returns>
		public static bool operator <(ScriptVar var1, ScriptVar var2) {
			// string "apple" < string "banana" compares the payloads directly and is true; int 2 <
			// double 2.5 widens to double and is true.
			if (var1.scriptVarType == var2.scriptVarType)
				return var1.CompareTo(var2) < 0;
			if (var1.IsNumeric()) {
				if (var2.IsNumeric())
					return (double)var1 < (double)var2;
				return var1.ToString().CompareTo(var2.ToString()) < 0;
			}

			return var1.ToString().CompareTo(var2.ToString()) < 0;
		}
		#endregion

		#region Less Than or Equal Operations
		/// <summary>
		/// Less Than or Equal Operation
		/// </summary>
		/// <param name="var1"></param>
		/// <param name="var2"></param>
		/// <returns></returns>
		public static bool operator <=(ScriptVar var1, ScriptVar var2) {
			// Two dates compare their DateTime payloads. A date against a number falls to
			// comparing their texts.
			if (var1.scriptVarType == var2.scriptVarType)
				return var1.CompareTo(var2) <= 0;
			if (var1.IsNumeric()) {
				if (var2.IsNumeric())
					return (double)var1 <= (double)var2;
				return var1.ToString().CompareTo(var2.ToString()) <= 0;
			}

			return var1.ToString().CompareTo(var2.ToString()) <= 0;
		}
		#endregion

		#region Equality Operations
		public static bool operator ==(ScriptVar var1, ScriptVar var2) {
			// Differing numeric types compare as doubles, and since Boolean counts as numeric,
			// true == 1 is true in that branch. The bool branch is reached only when the other
			// side is text, a date or a char. There both sides go through ToBoolean, so true ==
			// "yes" is true while true == "0" is false.
			if (var1.scriptVarType == var2.scriptVarType)
				return var1.CompareTo(var2) == 0;

			if (var1.IsNumeric() && var2.IsNumeric()) {
				return (double)var1 == (double)var2;
			}
			else if (var1.IsBoolean() || var2.IsBoolean()) {
				return var1.ToBoolean(null) == var2.ToBoolean(null);
			}

			// Remaining mixes compare the two texts, so string "5" == char '5' is true.
			return var1.ToString().CompareTo(var2.ToString()) == 0;
		}
		#endregion

		#region Inequality Operations
		public static bool operator !=(ScriptVar var1, ScriptVar var2) {
			// Repeats the tiers of == with each result negated, so for the same operands the two
			// operators always give opposite answers.
			if (var1.scriptVarType == var2.scriptVarType)
				return var1.CompareTo(var2) != 0;

			if (var1.IsNumeric() && var2.IsNumeric()) {
				return !((double)var1 == (double)var2);
			}
			else if (var1.IsBoolean() || var2.IsBoolean()) {
				return !(var1.ToBoolean(null) == var2.ToBoolean(null));
			}


			return var1.ToString().CompareTo(var2.ToString()) != 0;
		}
		#endregion

		#region EqualsTo input method
		/// <summary>
		/// Picks a parser from the runtime type of the stored value, not the declared type, then
		/// compares the parsed input with it. The payload must be non-null for GetType. Parsing
		/// uses the current culture, and input that fails to parse returns false.
		/// </summary>
		public bool ValueEqualsTo(String input) {
			object t = ScriptVarValue;
			Int32 i; Int64 l; float f; Double d;
			bool b;
			DateTime dt;

			switch (Type.GetTypeCode(t.GetType())) {
			case TypeCode.DateTime:
				if (DateTime.TryParse(input, out dt))
					return dt == (DateTime)t;
				return false;
			// bool.TryParse accepts "true" or "false" in any case, with surrounding whitespace
			// allowed. Numbers other than 0 and 1, such as 2, fail both parses and give false.
			case TypeCode.Boolean:
				if (bool.TryParse(input, out b))
					return b == (bool)t;
				// boolean values may also be given as 0 or 1
				if (Int32.TryParse(input, out i) && (i == 0 || i == 1))
					return (i == 1) == (bool)t;
				return false;
			case TypeCode.Int32:
				if (Int32.TryParse(input, out i))
					return i == (Int32)t;
				return false;
			case TypeCode.Int64:
				if (Int64.TryParse(input, out l))
					return l == (Int64)t;
				return false;
			case TypeCode.Single:
				if (float.TryParse(input, out f))
					return f == (float)t;
				return false;
			case TypeCode.Double:
				if (Double.TryParse(input, out d))
					return d == (Double)t;
				return false;
			// Every other runtime type, including Int16, UInt32, Char and String, lands here. A
			// payload that is not a string counts as null text. Null and empty match each other,
			// and strings otherwise compare ordinally ignoring case, so "ABC" matches "abc".
			default:
				string temp = t as String;
				if (String.IsNullOrEmpty(input) && String.IsNullOrEmpty(temp))
					return true;
				if (input == null || temp == null)
					return false;

				return String.Equals(input, temp, StringComparison.OrdinalIgnoreCase);
			}
		}
		#endregion

		#endregion


		#endregion

		#region IConvertible Interface Methods
		/// <summary>
		/// Only bool, string, DateTime, int, double and float declared types are inspected; any
		/// other declared type, such as long or short, yields false. Strings are false only for "0"
		/// or "false" in any case, so an empty string is true. A DateTime is false only when its
		/// payload is null. The provider is ignored.
		/// </summary>
		public bool ToBoolean(IFormatProvider provider) {
			bool result;

			if (scriptVarType == typeof(bool))
				result = (bool)var;
			else if (scriptVarType == typeof(string)) {
				if (ToString() == "0")
					result = false;
				else if (ToString().ToUpper() == "FALSE")
					result = false;
				else
					result = true;
			}
			else if (scriptVarType == typeof(DateTime)) {
				if (ToString() == "")
					result = false;
				else
					result = true;
			}
			else if (scriptVarType == typeof(int))
				result = (int)var != 0;
			else if (scriptVarType == typeof(double))
				result = (double)var != 0;
			else if (scriptVarType == typeof(float))
				result = (float)var != 0;
			else {
				result = false;
			}

			return result;
		}

		public byte ToByte(IFormatProvider provider) {
			return 0;
		}

		public char ToChar(IFormatProvider provider) {
			try {
				return Convert.ToChar(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "char", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return '\0';
			}
		}

		/// <summary>
		/// Reached through IConvertible rather than a cast. It follows the implicit DateTime
		/// conversion: failures are logged and give DateTime.MinValue.
		/// </summary>
		public DateTime ToDateTime(IFormatProvider provider) {
			DateTime result = DateTime.MinValue;
			try {
				result = Convert.ToDateTime(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "DateTime", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				result = DateTime.MinValue;
			}
			return result;
		}

		public decimal ToDecimal(IFormatProvider provider) {
			return 0;
		}

		/// <summary>
		/// IConvertible counterpart of the implicit double conversion; the provider is ignored, and
		/// failures are logged and give 0.
		/// </summary>
		public double ToDouble(IFormatProvider provider) {
			try {
				return Convert.ToDouble(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "double", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		public short ToInt16(IFormatProvider provider) {
			return 0;
		}

		public int ToInt32(IFormatProvider provider) {
			try {
				return Convert.ToInt32(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "Int32", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		public long ToInt64(IFormatProvider provider) {
			try {
				return Convert.ToInt64(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "Int64", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		public sbyte ToSByte(IFormatProvider provider) {
			return 0;
		}

		public float ToSingle(IFormatProvider provider) {
			return 0;
		}

		/// <summary>
		/// Ignores the provider and returns the payload's own ToString. It needs a non-null
		/// payload, whereas the parameterless override maps null to "".
		/// </summary>
		public string ToString(IFormatProvider provider) {
			return var.ToString();
		}

		public Object ToType(Type conversionType, IFormatProvider provider) {
			return null;
		}

		/// <summary>
		/// The unsigned conversions reject negative payloads with OverflowException, so -3 becomes
		/// 0 after logging.
		/// </summary>
		public ushort ToUInt16(IFormatProvider provider) {
			try {
				return Convert.ToUInt16(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "Uint16", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		public uint ToUInt32(IFormatProvider provider) {
			try {
				return Convert.ToUInt32(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "UInt32", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		public ulong ToUInt64(IFormatProvider provider) {
			try {
				return Convert.ToUInt64(var);
			}
			catch (Exception ex) {
				MessageData msg = new MessageData(String.Format(StringTable.ScriptVarException, scriptVarType != null ? scriptVarType.Name : "var", "UInt64", ex),
					RuntimeSource.System.ToString(), ex);
				RuntimeLogger.Log(MessageSeverity.Error, msg);
				return 0;
			}
		}

		/// <summary>
		/// Maps the declared type, not the payload's runtime type, to a TypeCode. Any declared type
		/// outside the listed primitives, and a null type, gives TypeCode.Empty.
		/// </summary>
		public TypeCode GetTypeCode() {
			if (scriptVarType == typeof(byte))
				return TypeCode.Byte;
			if (scriptVarType == typeof(bool))
				return TypeCode.Boolean;
			if (scriptVarType == typeof(char))
				return TypeCode.Char;
			if (scriptVarType == typeof(DateTime))
				return TypeCode.DateTime;
			if (scriptVarType == typeof(decimal))
				return TypeCode.Decimal;
			if (scriptVarType == typeof(double))
				return TypeCode.Double;
			if (scriptVarType == typeof(Int16))
				return TypeCode.Int16;
			if (scriptVarType == typeof(Int32))
				return TypeCode.Int32;
			if (scriptVarType == typeof(Int64))
				return TypeCode.Int64;
			if (scriptVarType == typeof(object))
				return TypeCode.Object;
			if (scriptVarType == typeof(sbyte))
				return TypeCode.SByte;
			if (scriptVarType == typeof(float))
				return TypeCode.Single;
			if (scriptVarType == typeof(string))
				return TypeCode.String;
			if (scriptVarType == typeof(UInt16))
				return TypeCode.UInt16;
			if (scriptVarType == typeof(UInt32))
				return TypeCode.UInt32;
			if (scriptVarType == typeof(UInt64))
				return TypeCode.UInt64;

			return TypeCode.Empty;
		}
		#endregion
	}
}
