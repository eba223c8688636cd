/*
 * Routes tag events for this gateway object, either writing a tag value into one of its configured
 * properties or calling one of its configured methods, and also combines validation and error
 * state from the base object and its content. ProcessEvent uses ev.Aux to pick the path: "Prop"
 * converts the tag value by the property's type name and sets it on targetObject through
 * reflection, while "Meth" invokes the method and can store the result in a tag. In both cases
 * ev.Id is an index into Config.ControlProperties or Config.ControlMethods. After deserialization,
 * each configured event script is passed to InitLogic.
 */
using Graphics.Dialogs.Controls;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Graphics.Objects
{
    /// <summary>
    /// 网关配置构型
    /// </summary>
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        #region << 属 性 >>

        /// <summary>
        /// 对象错误
        /// </summary>
        public override bool HasError
        {
            // The object reports an error if either the base object or its content has one.
            get { return base.HasError || content.HasError; }
        }

        #endregion << 属 性 >>

        #region << 事 件 处 理 >>

        /// <summary>
        /// 网关属性与方法的事件处理
        /// </summary>
        /// <param name="ev"> 事件消息</param>
        public void ProcessEvent(IEvent ev)
        {
            Int32 id = ev.Id;
            var tag = ev.Info as ITagProperty;
            // Events whose Info is not a tag, or whose Id is negative, are ignored.
            if (tag == null || id < 0)
            {
                return;
            }

            #region 1、为网关属性传值

            if (ev.Aux == "Prop")
            {
                // If Config or the list is null, the lifted comparison gives false and the method
                // returns. An Id past the end also returns: with Count 3 and Id 3, 3 < 3 is false.
                if (!(id < Config?.ControlProperties?.Count))
                {
                    return;
                }

                PropertiesConfiguration item = Config.ControlProperties[id];
                if (item == null)
                {
                    return;
                }

                object val = null;
                // The switch matches the short CLR type name, so every nullable type shows up as
                // "Nullable`1". Any type not listed, such as Byte or Decimal, leaves val null and
                // the event is dropped.
                string typeName = item.PropertyInfo.PropertyType.Name;
                switch (typeName)
                {
                    case "Int16":
                    case "Int32":
                    case "Int64":
                    case "UInt16":
                    case "UInt32":
                    case "UInt64":
                        val = tag.ValueInt;
                        break;

                    case "Single":
                    case "Double":
                        val = tag.ValueReal;
                        break;

                    case "Object":
                        val = tag.Value;
                        break;

                    case "Boolean":
                        val = tag.ValueBool;
                        break;

                    case "String":
                        val = tag.ValueString;
                        break;

                    case "DateTime":
                        val = tag.ValueDateTime;
                        break;

                    case "Nullable`1":
                        // A nullable DateTime property gets the tag's date value, and any other
                        // nullable property gets its boolean value.
                        if (item.PropertyInfo.PropertyType.FullName.Contains("System.DateTime"))
                        {
                            val = tag.ValueDateTime;
                        }
                        else
                        {
                            val = tag.ValueBool;
                        }

                        break;
                }

                if (val == null)
                {
                    return;
                }

                try
                {
                    Object obj = item.PropertyInfo.GetValue(targetObject, null);
                    // If the current value already equals the converted value, nothing is written,
                    // so the setter is not called again.
                    if (obj != null && obj.Equals(val))
                    {
                        return;
                    }
                    // While the object is loading, incoming values are read and compared but never
                    // written to the target.
                    if (isLoading)
                    {
                        return;
                    }
                    object temp = targetObject;
                    item.PropertyInfo.SetValue(temp, val, null);
                }
                catch (Exception e)
                {
                    // Reflection wraps exceptions thrown by the setter in an outer exception, so
                    // the inner message is logged when there is one. Failures are logged and not
                    // rethrown.
                    string message = e.InnerException != null ? e.InnerException.Message : e.Message;
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, message);
                }

                return;
            }

            #endregion end 为网关属性传值

            #region 2. 调用网关的对应方法

            if (ev.Aux != "Meth")
            {
                return;
            }

            if (!(id < Config?.ControlMethods?.Count))
            {
                return;
            }

            // 获取方法
            MethodsConfiguration method = Config.ControlMethods[id];
            Object returnValue;

            // 获取参数
            ParameterInfo[] parameterInfos = method.MethodInfo.GetParameters();
            // One argument slot per declared parameter; unset slots take the parameter type's
            // default value on invocation.
            Object[] parameters = new Object[parameterInfos.Length];
            returnValue = method.MethodInfo.Invoke(targetObject, parameters);
            if (string.IsNullOrEmpty(method.ReturnTag))
            {
                return;
            }

            var pp = method.ReturnTag;
            // A leading '@' on the return tag name is removed before the tag is looked up.
            if (pp.StartsWith("@"))
            {
                pp = pp.Substring(1);
            }

            ITagProperty returnTag = Kernel.Tag.ViewerTagManager.GetTagProperty(pp, 0, true);
            returnTag.Value = returnValue;

            #endregion end 调用网关的对应方法
        }

        #endregion << 事 件 处 理 >>

        #region << 验 证 方 法 >>

        /// <summary>
        /// 验证方法
        /// </summary>
        /// <param name="errors"> 错误列表</param>
        /// <param name="fileName"> 文件名称</param>
        /// <param name="filePath"> 文件路径</param>
        /// <returns> true-表示成功，false-表示失败</returns>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", String filePath = "")
        {
            // The non-short-circuit '&' makes content validation run and add its messages even
            // when base validation has already failed.
            return base.Validate(ref errors, fileName) & this.content.Validate(ref errors, nameof(this.Config), this.Name.Text, fileName);
        }

        #endregion << 验 证 方 法 >>

        /// <summary>
        /// 反序列化后初始化事件逻辑脚本
        /// </summary>
        [OnDeserialized]
        private void InitializeEvents(StreamingContext context)
        {
            // OnDeserialized runs after the whole object has been read back, so
            // content.ControlEvents is filled before each script is initialised.
            foreach (EventsConfiguration eventItem in content.ControlEvents)
            {
                InitLogic(eventItem.EventsScript);
            }
        }
    }
}
