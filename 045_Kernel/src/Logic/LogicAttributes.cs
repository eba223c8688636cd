// The attributes that the generated screen logic puts on its methods (166 LogicClassMethod,
// 155 RequiredTagList, 027 WebService, 133 the method-description set). They only describe the
// method to the editor/web layer; nothing in the tree reads them. Kernel.dll holds them, as the
// logic compiler references it when it compiles a project's logic at run time.
using System;

namespace Kernel.Logic
{
    [AttributeUsage(AttributeTargets.Method)]
    public class LogicClassMethodAttribute : Attribute
    {
        public LogicClassMethodAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RequiredTagListAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class WebServiceAttribute : Attribute
    {
        public WebServiceAttribute(string name) { Name = name; }
        public string Name { get; }
        public string[] InputParams { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ScreenTagAttribute : Attribute
    {
    }

    public enum MethodType
    {
        EventHandler,
        SinglePropertyGetter,
        Execution
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class LogicalUnitMethodAttribute : Attribute
    {
        public LogicalUnitMethodAttribute(MethodType type) { Type = type; }
        public MethodType Type { get; }
    }

    public enum SubscriptionTypeEnum
    {
        Static
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class EventSubscriptionAttribute : Attribute
    {
        public string SubscriptionName { get; set; }
        public string Description { get; set; }
        public SubscriptionTypeEnum SubscriptionType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MethodAttribute : Attribute
    {
        public bool IsSubscribed { get; set; }
        public bool BindingOnly { get; set; }
        public string EventCategory { get; set; }
        public string PreviousVersionIdString { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CustomActionAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class InstructionsAttribute : Attribute
    {
        public string Description { get; set; }
    }
}
