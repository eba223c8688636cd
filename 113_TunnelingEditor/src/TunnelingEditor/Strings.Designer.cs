namespace TunnelingEditor
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), DebuggerNonUserCode]
    internal class Strings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Strings()
        {

        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("TunnelingEditor.Strings", typeof(Strings).Assembly);
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture { get => resourceCulture; set => resourceCulture = value; }
        internal static string InvalidItem => ResourceManager.GetString("InvalidItem", resourceCulture);
    }
}
