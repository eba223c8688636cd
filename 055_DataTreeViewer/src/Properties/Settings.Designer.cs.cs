using System.Configuration;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;


namespace DataTreeViewer.Properties
{
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.2.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance;
        public static Settings Default
        {
            get
            {
                return Settings.defaultInstance;
            }
        }
        static Settings()
        {
            Settings.defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());
        }
        public Settings()
        {
        }
    }
}
