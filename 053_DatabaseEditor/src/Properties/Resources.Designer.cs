namespace DatabaseEditor.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [
        GeneratedCode (
            "System.Resources.Tools.StronglyTypedResourceBuilder",
            "16.0.0.0"),
        DebuggerNonUserCode,
    ]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [
            EditorBrowsable (EditorBrowsableState.Advanced),
        ]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager ("DatabaseEditor.Properties.Resources", typeof(Resources).Assembly);
                }

                return resourceMan;
            }
        }

        [
            EditorBrowsable (EditorBrowsableState.Advanced),
        ]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }
    }
}
