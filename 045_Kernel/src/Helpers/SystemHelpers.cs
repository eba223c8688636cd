using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Net.NetworkInformation;

namespace Kernel.Helpers
{
    public abstract class NetworkHelper
    {
        /// <summary>
        /// Gets the local IP address.
        /// </summary>
        /// <returns></returns>
        public static string LocalIPAddress
        {
            get
            {
                try
                {
                    // This resolves the full host name through LocalMachineName, and a DNS failure
                    // inside that call is caught here too. Only the first IPv4 entry is used; IPv6
                    // entries are skipped.
                    IPAddress[] addresses = Dns.GetHostEntry(LocalMachineName).AddressList;

                    IPAddress address = null;
                    for (int i = 0; i < addresses.Length; i++)
                    {
                        address = addresses[i];
                        if (address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return address.ToString();
                        }
                    }
                }
                catch (SocketException)
                {
                    // Fallback when DNS fails. It returns the first IPv4 unicast address on any
                    // interface in enumeration order, which may be loopback or an interface that
                    // is down.
                    System.Net.NetworkInformation.NetworkInterface[] netInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                    for (int i = 0; i < netInterfaces.Length; i++)
                    {
                        foreach (System.Net.NetworkInformation.UnicastIPAddressInformation addrInfo in netInterfaces[i].GetIPProperties().UnicastAddresses)
                        {
                            if (addrInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                return addrInfo.Address.ToString();
                            }
                        }
                    }
                }
                catch
                {
                    // Any other failure gives "", the same result as finding no IPv4 address.
                    return "";
                }

                return "";
            }
        }

        /// <summary>
        /// Gets the local ip addresses.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalIpAddresses()
        {
            var ips = new List<string>();
            try
            {
                var host = Dns.GetHostName();
                // Unlike LocalIPAddress, this resolves the short host name and has no interface
                // fallback. On any failure the list is empty, not null.
                var hostAdresses = Dns.GetHostAddresses(host);

                foreach (var adress in hostAdresses)
                {
                    if (adress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ips.Add(adress.ToString());
                    }
                }
            }
            catch
            {
                //ignore
            }
            return ips;
        }

        /// <summary>
        /// Gets the local redundancy IP.
        /// </summary>
        /// <returns></returns>
        public static string GetRedundancyLocalIp()
        {
            var ipList = GetLocalIpAddresses();
            string localMachine;

            // Server1 is checked before Server2, so if this machine holds both configured
            // addresses, Server1 wins. If it holds neither, the first IPv4 address from
            // LocalIPAddress is returned, which may be "".
            if (ipList.Contains(ProjectSettingsHandler.Server1))
                localMachine = ProjectSettingsHandler.Server1;
            else if (ipList.Contains(ProjectSettingsHandler.Server2))
                localMachine = ProjectSettingsHandler.Server2;
            else localMachine = LocalIPAddress;

            return localMachine;
        }

        /// <summary>
        /// Gets the local machine name.
        /// </summary>
        /// <returns></returns>
        public static string LocalMachineName
        {
            get
            {
                IPHostEntry h;
                // Not caught here, so a DNS failure reaches the caller as an exception.
                h = Dns.GetHostEntry(Dns.GetHostName());

                return h.HostName;
            }
        }
    }

    ///<summary>
    /// ObjectReflector is a general purpose utility to find 
    /// out information about an object 
    ///</summary>
    public class ObjectReflector
    {
        private object _objTarget;
        private Type _targetType;
        private PropertyInfo[] _objectProperties;
        private List<String> _propertyNames;
        private Dictionary<string, Type> _propertyTypes;

        /// <summary>
        /// Creates and instance of ObjectReflector, used to find out about
        /// a particular object
        /// </summary>
        /// <param name="objectInstance">An instance of an object that 
        /// you want to find out about</param>
        public ObjectReflector(object objectInstance)
        {
            _objTarget = objectInstance;
            // A null objectInstance throws NullReferenceException here. The property list is built
            // once, from public instance properties only, so later lookups reflect the runtime
            // type at construction.
            _targetType = _objTarget.GetType();
            _objectProperties = _targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            _propertyNames = new List<string>();
            _propertyTypes = new Dictionary<string, Type>();

            foreach (PropertyInfo p in _objectProperties)
            {
                _propertyNames.Add(p.Name);
                // Dictionary.Add throws on a repeated name, so a type exposing two public
                // properties with the same name, such as one hidden by "new", cannot be reflected.
                _propertyTypes.Add(p.Name, p.PropertyType);
            }
        }

        /// <summary>
        /// Get a collection of each of the propertynames and their
        /// corresponding types ie i.e.Example1 (System.Int32) etc
        /// </summary>
        /// <returns></returns>
        public string GetPropertyNameAndTypeList()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _objectProperties.Length; i++)
            {
                PropertyInfo prop = _objectProperties[i];
                sb.Append(string.Format("{0} ({1}){2}", prop.Name, prop.PropertyType.ToString(), Environment.NewLine));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Get a collections of the property names
        /// </summary>
        /// <returns></returns>
        public List<string> GetPropertyNames()
        {
            // This returns the internal list itself, so a caller who changes it also changes what
            // PropertyExists sees.
            return _propertyNames;
        }

        /// <summary>
        /// Gets the short name of the object, ie Name
        /// </summary>
        /// <returns></returns>
        public string GetObjectShortName()
        {
            return _objTarget.GetType().Name;
        }

        /// <summary>
        /// Gets the long name of the object, ie Namespace.objectName
        /// </summary>
        /// <returns></returns>
        public string GetObjectLongName()
        {
            return _objTarget.GetType().ToString();
        }

        /// <summary>
        /// Gets a property's value from the target object, an exception
        /// will be thrown if this isn't possible, such as the property 
        /// name isn't valid or the value is wrong type etc
        /// </summary>
        /// <typeparam name="T">The expected type fo the property</typeparam>
        /// <param name="propertyName">The name of the property</param>
        /// <returns></returns>
        public T GetPropertyValue<T>(string propertyName)
        {
            // GetProperty returns null for an unknown name, which turns into a
            // NullReferenceException here. It throws AmbiguousMatchException when more than one
            // property matches, and the cast throws InvalidCastException on a type mismatch.
            return (T)_targetType.GetProperty(propertyName).GetValue(_objTarget, null);
        }

        /// <summary>
        /// Gets a specified property's value as a string
        /// </summary>
        /// <param name="propertyName">The name of the property whose value
        /// you want to retrieve</param>
        /// <returns></returns>
        public string GetPropertyValueAsString(string propertyName)
        {
            //Null values always evaluate with a string.Empty representation. 
            if (_targetType.GetProperty(propertyName).GetValue(_objTarget, null) == null)
            {
                return string.Empty;
            }

            // The getter runs a second time here, so a property whose value changes between reads
            // may return something different from the value the null check saw.
            return _targetType.GetProperty(propertyName).GetValue(_objTarget, null).ToString();
        }

        /// <summary>
        /// Uses reflection to invoke a method of the target and return the
        /// value.
        /// </summary>
        /// <typeparam name="T">An explicit generic parameter that has to 
        /// be supplied by the client. This will usually be the type of the
        /// object returned by the method or you can specify the object type.</typeparam>
        /// <param name="methodName">The name of the method that you want to invoke</param>
        /// <param name="parameters">The parameters to be passed to the method (can be an empty array)</param>
        /// <exception cref="Exception">If the method doesn't exist on the object, parameters are wrong or
        /// anything else goes wrong...</exception>
        /// <returns></returns>
        public T GetMethodValue<T>(string methodName, object[] parameters)
        {
            // Overloaded method names make GetMethod throw AmbiguousMatchException. Exceptions
            // raised by the method itself arrive wrapped in TargetInvocationException.
            return (T)_targetType.GetMethod(methodName).Invoke(_objTarget, parameters);
        }

        /// <summary>
        /// Gets the number of properties on the object.
        /// Could be handy for client code loops where they need to get values from all properties!
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfProperties()
        {
            return _objectProperties.Length;
        }

        /// <summary>
        /// Determines whether a property exists or not with a specified name
        /// </summary>
        /// <param name="propertyName">Property name, case sensitive</param>
        /// <returns></returns>
        public bool PropertyExists(string propertyName)
        {
            if (_propertyNames.Contains(propertyName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the expected property type by the property name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public Type GetPropertyType(string propertyName)
        {
            if (PropertyExists(propertyName))
            {
                return _propertyTypes[propertyName];
            }

            return null;
        }

        /// <summary>
        /// Sets a property with the specified name with a specified value
        /// ie SetProperty("fish", "tank");
        /// or SetProperty("Cost", 6.99);
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        public void SetPropertyValue<T>(string propertyName, T value)
        {
            // A read-only property or an incompatible value makes SetValue throw, and an unknown
            // name throws NullReferenceException.
            _targetType.GetProperty(propertyName).SetValue(_objTarget, value, null);
        }
    }

    public class ParserHelper
    {
        private static Dictionary<string, string> InvalidLeftToRightMarkCharacter = new Dictionary<string, string>
        {
            { "\u200B", "Zero-Width Space" },
            { "\u200C", "Zero Width Non-Joiner" },
            { "\u200D", "Zero Width Joiner" },
            { "\u200E", "Left-To-Right Mark" },
            { "\u200F", "Right-To-Left Mark" }
        };

        public static string ParseInvalidsCharacter(string functionName, string line)
        {
            foreach (var i in InvalidLeftToRightMarkCharacter.Keys)
            {
                // A null line throws NullReferenceException here.
                if (line.Contains(i))
                {
                    // One warning is logged per kind of character found, not per occurrence;
                    // Replace then removes every occurrence of that character.
                    var msg = string.Format(StringTable.Script_InvalidCharacter, functionName, InvalidLeftToRightMarkCharacter[i]);
                    Logger.Log(LogLevel.MessageSeverity.Warning, msg);
                    line = line.Replace(i, "");
                }
            }
            return line;
        }

        public static int ConvertToInt(string sValue)
        {
            int value;
            if (int.TryParse(sValue, out value))
                return value;
            else
            {
                double d;
                // Used only when the text is not a whole number. The parse goes by the current
                // culture, and Math.Round rounds halves to even, so "2.5" gives 2 and "3.5" gives
                // 4 where the dot is the decimal separator.
                if (double.TryParse(sValue, out d))
                {
                    d = Math.Round(d);
                    // A rounded value outside the Int32 range makes Convert.ToInt32 throw
                    // OverflowException.
                    value = Convert.ToInt32(d);
                    return value;
                }
                else
                {
                    bool b;
                    // Reached only when neither numeric parse succeeds. "true" and "false", in any
                    // letter case, map to 1 and 0; anything else, including null, throws a plain
                    // Exception.
                    if (bool.TryParse(sValue, out b))
                        return b ? 1 : 0;
                    else
                        throw new Exception();
                }
            }
        }

        /// <summary>
        /// Parses the string and converts the string in a <see cref="Double"/>,
        /// first with the current culture and then with the invariant culture.
        /// </summary>
        /// <param name="input">The string to convert</param>
        /// <exception cref="Exception"/>
        /// <returns></returns>
        public static double ConvertToDouble(string input)
        {
            double result;
            // The current culture is tried first, without group separators, so an input that is
            // valid in both cultures takes its current-culture meaning. Under a "," decimal
            // culture "1,5" parses there as 1.5, and "1.5" fails there and is read by the
            // invariant parse as 1.5 rather than as 15.
            if (double.TryParse(input, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                return (result);
            }
            if (double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                return (result);
            }
            // A plain Exception with no message is thrown when both cultures reject the input;
            // null also ends here.
            throw (new Exception());
        }

        /// <summary>
        /// Method called to convert a string to a double even if the decimal point character is not ','.
        /// The method will check the current culture the string will be converted in
        /// </summary>
        /// <param name="inputValue">Input value as a string with decimal value</param>
        /// <param name="outputValue">Output value as a double</param>
        /// <returns>True if the convertion has been successfull False otherwise</returns>
        public static bool TryToConvertStringToDouble(string inputValue, out double outputValue)
        {
            if (inputValue != null)
            {
                string viewDecimalPoint = CultureInfo.CurrentCulture.NumberFormat?.NumberDecimalSeparator;

                // Each comma becomes a dot under a "." culture, and each dot a comma under a ","
                // culture, so "1,5" and "1.5" both parse as 1.5. Any group separators are swapped
                // too, so "1,000.5" under a "." culture becomes "1.000.5" and fails to parse.
                string stringToConvert = viewDecimalPoint == "." ? inputValue.Replace(",", viewDecimalPoint) : viewDecimalPoint == "," ? inputValue.Replace(".", viewDecimalPoint) : inputValue;

                // This parse uses the current culture's default number styles, not
                // NumberStyles.Any as ConvertToDouble does.
                return double.TryParse(stringToConvert, out outputValue);
            }
            else
            {
                // A null input reaches double.TryParse unchanged, which returns false and sets
                // outputValue to 0.
                string stringToConvert = inputValue;
                return double.TryParse(stringToConvert, out outputValue);
            }
        }
    }
}
