/*
 * Converts between this tag's stored value and the script-facing ScriptVar: the getter picks a
 * typed accessor by the declared tag Type, and the setter converts an incoming ScriptVar to the
 * runtime type of the current Value before handing it to SetValue. Date-time text is rebuilt from
 * its parts using the project's date format, separator and time format, while integers and doubles
 * go through ParserHelper and other types through Convert.ChangeType. The target type comes from
 * VALUE_TYPE, so conversion depends on what Value already holds. Any exception during conversion
 * is swallowed and SetValue is not reached.
 */
using System;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

namespace Kernel.Tag;

/// <summary>
/// 标签值域设置信息
/// 为字符串,浮点,整数,日期,布尔 5种类型
/// </summary>
public partial class TagProperty : ITagProperty, IComparable, IDisposable, ICloneable
{
    /// <summary>
    /// 脚本对象返回
    /// </summary>
    public ScriptVar ValueScript
    {
        get
        {
            // The branch follows the declared Type, not the runtime type of Value; an unknown Type
            // yields a ScriptVar built from a null string.
            return Type switch
            {
                EnumTagType.Integer => ValueInt,
                EnumTagType.Float => ValueReal,
                EnumTagType.String => ValueString,
                EnumTagType.Boolean => ValueBool,
                EnumTagType.DateTime => ValueDateTime,

                _ => (string)null,
            };
        }

        set
        {
            // 添加异常捕获处理，当异常出现时，忽略该属性赋值
            try
            {
                // When both sides already report the same type, this raw value goes to SetValue
                // unchanged.
                object newValue = value.ScriptVarValue;

                // 如果类型不同，类型转换
                if (value.VALUE_TYPE != VALUE_TYPE)
                {
                    // 特殊处理时间格式
                    if (VALUE_TYPE.Name == "DateTime")
                    {
                        // Text holding ':' is read as a time, with a date when '/' or '-' also
                        // appears; otherwise it is read as a date only if it holds the configured
                        // separator, and any other text passes through unconverted.
                        string strDateTime = newValue.ToString();

                        // 值中包含时间分隔符
                        if (strDateTime.Contains(":"))
                        {
                            // 同时包含日期
                            if (strDateTime.Contains("/") || strDateTime.Contains("-"))
                            {
                                string dateFormat = ProjectSettingsHandler.DateFormat;
                                string dateSeparator = ProjectSettingsHandler.DateSeparator;
                                string[] strArray = strDateTime.Split(dateSeparator);
                                // The last date part still carries the time after a space, as in
                                // "c h:m:s PM", so it is split off; a trailing AM or PM token is
                                // left out of the numbers.
                                string[] dtValue = strArray[strArray.Length - 1].Split(' ');
                                strArray[strArray.Length - 1] = dtValue[0];
                                dtValue = dtValue[1].Split(':');
                                // Slots are filled as year, month, day, hour, minute, second; the
                                // constructor reads all six, so the input needs three date parts
                                // and three time parts.
                                int[] dateNums = new int[strArray.Length + dtValue.Length];
                                string[] dtFormat = dateFormat.Split(dateSeparator);

                                // 按照日期格式的首项确定年月日的位置
                                if (dtFormat[0].Contains("d") || dtFormat[0].Contains("D"))
                                {
                                    dateNums[0] = int.Parse(strArray[2]);
                                    dateNums[1] = int.Parse(strArray[1]);
                                    dateNums[2] = int.Parse(strArray[0]);
                                }
                                else if (dtFormat[0].Contains("m") || dtFormat[0].Contains("M"))
                                {
                                    dateNums[0] = int.Parse(strArray[2]);
                                    dateNums[1] = int.Parse(strArray[0]);
                                    dateNums[2] = int.Parse(strArray[1]);
                                }
                                else if (dtFormat[0].Contains("y") || dtFormat[0].Contains("Y"))
                                {
                                    dateNums[0] = int.Parse(strArray[0]);
                                    dateNums[1] = int.Parse(strArray[1]);
                                    dateNums[2] = int.Parse(strArray[2]);
                                }

                                // 处理时间（只使用几个主要的分隔符间隔）
                                for (int i = 0; i < dtValue.Length; i++)
                                {
                                    dateNums[i + strArray.Length] = int.Parse(dtValue[i]);
                                }

                                // A PM hour below 12 is moved to the 24-hour clock, so 3 PM
                                // becomes 15, and 12 AM becomes 0.
                                if (strDateTime.Contains("PM") && dateNums[3] < 12)
                                {
                                    dateNums[3] += 12;
                                }
                                else if (strDateTime.Contains("AM") && dateNums[3] == 12)
                                {
                                    dateNums[3] = 0;
                                }
                                // DateTime accepts hours 0 to 23, so an hour of 24 wraps to 0.
                                if (dateNums[3] == 24)
                                {
                                    dateNums[3] = 0;
                                }

                                DateTime dt = new DateTime(dateNums[0], dateNums[1], dateNums[2],
                                    dateNums[3], dateNums[4], dateNums[5]);

                                // Formatting and re-parsing with the configured formats keeps only
                                // the fields those formats show, so seconds are dropped when
                                // TimeFormat omits them.
                                strDateTime = dt.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat);

                                // 按照配置格式对日期时间进行格式化
                                newValue = DateTime.ParseExact(strDateTime, ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat,
                                        System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                            else
                            {
                                // 仅有时间，按照配置的时间格式进行格式化
                                newValue = DateTime.ParseExact(strDateTime, ProjectSettingsHandler.TimeFormat,
                                        System.Threading.Thread.CurrentThread.CurrentCulture);
                            }
                        }
                        else if (strDateTime.Contains(ProjectSettingsHandler.DateSeparator))
                        {
                            // 未指定时间，使用短格式 C#要求必须有所有的分割符，这里先补齐各项位数再确定格式
                            char splitChar = ProjectSettingsHandler.DateSeparator[0];
                            // ParseExact needs every field at its full width, so each
                            // one-character part is padded, turning "7" into "07".
                            string[] strArray = strDateTime.Split(splitChar);
                            strDateTime = "";
                            for (int i = 0; i < strArray.Length; i++)
                            {
                                strDateTime = strDateTime + (strArray[i].Length == 1 ? "0" + strArray[i] : strArray[i])
                                    + (i < strArray.Length - 1 ? ProjectSettingsHandler.DateSeparator : "");
                            }

                            // 只有月和日且年份在格式末尾时，补上当前年份
                            if (strArray.Length == 2
                                && ProjectSettingsHandler.DateFormat.IndexOf("y") > ProjectSettingsHandler.DateFormat.IndexOf("M")
                                && ProjectSettingsHandler.DateFormat.IndexOf("y") > ProjectSettingsHandler.DateFormat.IndexOf("d"))
                            {
                                // Runs only for two parts when the year sits after both month and
                                // day in the format; the padded parts get a trailing separator and
                                // the current year.
                                strArray = strDateTime.Split(splitChar);
                                strDateTime = strArray[0] + splitChar + strArray[1] + splitChar;
                                if (ProjectSettingsHandler.DateFormat.IndexOf("yyyy") > 0)
                                {
                                    strDateTime = strDateTime + DateTime.Now.Year;
                                }
                                else
                                {
                                    // A format without "yyyy" after its first character gets the
                                    // last two digits of the four-digit year.
                                    strDateTime = strDateTime + DateTime.Now.Year.ToString().Substring(2);
                                }
                            }

                            // 按照配置格式对日期进行格式化
                            newValue = DateTime.ParseExact(strDateTime, ProjectSettingsHandler.DateFormat,
                                    System.Threading.Thread.CurrentThread.CurrentCulture);
                        }
                    }

                    // 特殊处理Int 类型
                    else if (VALUE_TYPE.Name == "Int32")
                    {
                        // The text form of the incoming value is parsed rather than cast, so
                        // numeric text and non-integer values both reach ParserHelper.
                        newValue = ParserHelper.ConvertToInt(value.ScriptVarValue.ToString());
                    }

                    // 特殊处理 Double 类型
                    else if (VALUE_TYPE.Name == "Double")
                    {
                        newValue = ParserHelper.ConvertToDouble(value.ScriptVarValue.ToString());
                    }
                    else
                    {
                        // Covers the remaining targets such as string and bool; when Value is null
                        // the target is object.
                        newValue = System.Convert.ChangeType(value.ScriptVarValue, VALUE_TYPE);
                    }
                }

                // Reached only when every conversion above succeeded.
                SetValue(newValue, true, true);
            }
            catch (Exception)
            { }
        }
    }

    /// <summary>
    /// 获取值类型
    /// </summary>
    private System.Type VALUE_TYPE
    {
        get
        {
            // The result tracks whatever Value holds at the moment of the call, so a null Value
            // makes the setter convert toward object.
            if (Value != null)
            {
                return Value.GetType();
            }
            else
            {
                return typeof(object);
            }
        }
    }
}
