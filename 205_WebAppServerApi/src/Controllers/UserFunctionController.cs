/*
 * Runs a named static method from a fixed user-function assembly for a POST request and returns
 * the result as a JSON string. The request names a type, a method and one string per parameter.
 * Each string is converted according to the CLR type name of the matching method parameter. The
 * method is then invoked through reflection. Its result is stored under "returnValue", or the
 * message of a thrown exception under "exception". A missing assembly or a parameter count
 * mismatch returns null instead of JSON, and a type or method that is not found yields an empty
 * object "{}".
 */
using Kernel.Helpers;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using WebAppServerApi.Helpers;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class UserFunctionController : ControllerBase
    {
        [HttpPost("executeUserFunction")]
        public object ExecuteUserFunction([FromBody] UserFunctionModel model)
        {

            // Collects the response keys; it is serialized as it stands, so it stays empty when
            // the type or method lookup fails.
            var json = new Dictionary<string, object>();
            string[]? args = null;

            try
            {
                // The file name is appended directly to FunctionLibraryPath, so that path must
                // already end with a directory separator.
                var a = Assembly.LoadFile(Paths.FunctionLibraryPath + "ValroVo.CustomLogic.UserFunction.dll");

                System.Type? t;
                object? returnValue;

                if (a != null)
                {
                    // libName is appended after the fixed prefix and a dot, so it may include
                    // further namespace parts before the type name.
                    t = a.GetType("ValroVo." + model.libName);

                    if (t != null)
                    {
                        // The lookup is by name only; if the name is overloaded, reflection throws
                        // AmbiguousMatchException, which the catch block reports as "exception".
                        MethodInfo? methodInfo = t.GetMethod(model.functionName);

                        if (methodInfo != null)
                        {
                            // If the request has no parameters array, this throws
                            // NullReferenceException, which the catch block turns into an
                            // "exception" entry.
                            object[] functionParams = new object[model.parameters.Length];
                            ParameterInfo[]? functionParamInfos = methodInfo.GetParameters();

                            if (functionParamInfos != null)
                            {
                                // Arity must match exactly; optional or params parameters still
                                // need a string supplied.
                                if (functionParamInfos.Length == model.parameters.Length)
                                {
                                    string parameterType;

                                    for (int i = 0; i < functionParamInfos.Length; i++)
                                    {
                                        // The switch uses Type.Name, so a double[] parameter
                                        // matches "Double[]" and a by-ref string matches
                                        // "String&".
                                        parameterType = functionParamInfos[i].ParameterType.Name;

                                        switch (parameterType)
                                        {
                                            case "Double":
                                            case "Single":

                                                var double1 = Converters.ConvertToDouble(model.parameters[i]);
                                                // If ConvertToDouble returns null, the slot stays
                                                // null. For a float parameter, ChangeType narrows
                                                // the double, so "2.5" becomes 2.5f.
                                                if (double1 != null) functionParams[i] = Convert.ChangeType(double1.Value, functionParamInfos[i].ParameterType); break;

                                            case "Int":
                                            case "Int16":
                                            case "Int32":
                                            case "Int64":
                                            case "UInt16":
                                            case "UInt32":
                                            case "UInt64":

                                                var int1 = Converters.ConvertToInt(model.parameters[i]);
                                                // As with doubles, a null conversion leaves the slot
                                                // null. Otherwise the int result is widened or
                                                // narrowed to the exact parameter type.
                                                if (int1 != null) functionParams[i] = Convert.ChangeType(int1.Value, functionParamInfos[i].ParameterType); break;

                                            case "String":

                                                functionParams[i] = model.parameters[i];
                                                break;

                                            case "String&":
                                                functionParams[i] = model.parameters[i];
                                                // continue moves on to the next parameter just as
                                                // break would, because nothing follows the switch
                                                // inside the loop.
                                                continue;

                                            case "DateTime":
                                                DateTime result;
                                                // An unparseable date leaves the slot null, and a
                                                // null for a non-nullable value type makes Invoke
                                                // throw.
                                                if (DateTime.TryParse(model.parameters[i], out result) == true) functionParams[i] = result; break;

                                            case "Boolean":
                                                bool result1;
                                                if (bool.TryParse(model.parameters[i], out result1) == true) functionParams[i] = result1; break;

                                            case "Boolean[]":
                                                // Elements are split on commas with no trimming. A
                                                // bad element makes bool.Parse throw, and the
                                                // exception message is returned.
                                                args = model.parameters[i].Split(',');
                                                functionParams[i] = Array.ConvertAll<string, bool>(args, bool.Parse); break;

                                            case "Double[]":
                                            case "Single[]":
                                                args = model.parameters[i].Split(',');
                                                // Each element is parsed as double and then cast to
                                                // the element type, so "1.5,2" for a float[] becomes
                                                // {1.5f, 2f}.
                                                functionParams[i] = ConvertArray(Array.ConvertAll<string, double>(args, double.Parse), functionParamInfos[i].ParameterType.GetElementType()!); break;

                                            case "Int[]":
                                            case "Int16[]":
                                            case "Int32[]":
                                            case "Int64[]":
                                            case "UInt16[]":
                                            case "UInt32[]":
                                            case "UInt64[]":
                                                args = model.parameters[i].Split(',');
                                                // Elements are parsed as int first and then
                                                // converted, so "1,2,3" for a long[] becomes a long
                                                // array {1, 2, 3}.
                                                functionParams[i] = ConvertArray(Array.ConvertAll<string, int>(args, int.Parse), functionParamInfos[i].ParameterType.GetElementType()!); break;

                                            case "DateTime[]":
                                                args = model.parameters[i].Split(',');
                                                functionParams[i] = Array.ConvertAll<string, DateTime>(args, DateTime.Parse); break;

                                            case "Object[]":
                                                args = model.parameters[i].Split(',');
                                                object[] items = new object[args.Length];

                                                for (int j = 0; j < args.Length; j++)
                                                {
                                                    string item = args[j];

                                                    // Each element gets the first type that parses:
                                                    // "3,2.5,true,x" becomes 3 (int), 2.5f (float), true
                                                    // (bool) and "x" (string).
                                                    if (int.TryParse(item, out int intValue)) items[j] = intValue;
                                                    else if (float.TryParse(item, out float floatValue)) items[j] = floatValue;
                                                    else if (bool.TryParse(item, out bool boolValue)) items[j] = boolValue;
                                                    else items[j] = item;
                                                }

                                                functionParams[i] = items; break;

                                            default:

                                                string parameter = model.parameters[i];

                                                // A BaseType of null means the parameter is declared
                                                // as object itself or as an interface type.
                                                if (functionParamInfos[i].ParameterType.BaseType == null)
                                                {
                                                    if (parameter.StartsWith('[') == true && parameter.EndsWith(']') == true)
                                                    {
                                                        // bracketed list of values
                                                        functionParams[i] = parameter.Substring(1, parameter.Length - 2).Split(',');
                                                    }
                                                    else
                                                    {
                                                        // A value without both brackets is passed as the raw
                                                        // string.
                                                        functionParams[i] = parameter;
                                                    }
                                                }
                                                else if (functionParamInfos[i].ParameterType.BaseType.Name == "Array")
                                                {
                                                    // parameter is an Array
                                                    functionParams[i] = parameter.Split(',');
                                                }
                                                else
                                                {
                                                    // Any other type receives the raw string; if it is
                                                    // not assignable, Invoke throws ArgumentException
                                                    // and its message is reported.
                                                    functionParams[i] = parameter;
                                                }
                                                break;

                                        }
                                    }

                                    // A null target means only static methods work. An exception
                                    // thrown inside the called method arrives wrapped in
                                    // TargetInvocationException.
                                    returnValue = methodInfo.Invoke(null, functionParams);
                                    json["returnValue"] = returnValue;
                                }
                                else
                                {
                                    // A count mismatch returns null rather than a JSON error
                                    // object.
                                    return null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // InnerException is preferred so that a failure inside the invoked function
                // reports that function's own message, not the reflection wrapper's.
                json["exception"] = (ex.InnerException ?? ex).Message;
            }

            // Newtonsoft serializes the return value with its default settings, so a complex
            // object is written as nested JSON.
            return JsonConvert.SerializeObject(json);
        }

        /// <summary>
        /// Builds a new array of elementType and converts each element with Convert.ChangeType. An
        /// out-of-range value, such as a negative number for an unsigned type, throws
        /// OverflowException.
        /// </summary>
        private static Array ConvertArray(Array values, System.Type elementType)
        {
            Array result = Array.CreateInstance(elementType, values.Length);
            for (int k = 0; k < values.Length; k++)
                result.SetValue(Convert.ChangeType(values.GetValue(k), elementType), k);
            return result;
        }
    }
}
