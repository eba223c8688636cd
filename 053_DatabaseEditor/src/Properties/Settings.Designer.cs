namespace DatabaseEditor.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;

    [
        GeneratedCode (
            "Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator",
            "16.2.0.0"),
    ]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance;

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        public Settings ()
        {
        }

        static Settings ()
        {
            defaultInstance = ((Settings) (global::System.Configuration.ApplicationSettingsBase.Synchronized (new Settings ())));
        }
    }
}
