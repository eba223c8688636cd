namespace AlarmsEditor.Properties {
    
    
    /// <summary>
    ///   Krle resurstrng klass fr att slka upp lokaliserade strngar osv.
    /// </summary>
    // StronglyTypedResourceBuilder genererade automatiskt denna klass med hjlp av verktyget ResGen.
    // Om du vill lgga till eller ta bort en medlem redigerar du .ResX-filen och kr sedan om ResGen
    // med alternativet /str eller skapar om VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returnerar den cachade resurshanteraren som instanserats fr den hr klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The manager is created on first use and cached, so later lookups reuse one
                    // instance for this assembly's resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlarmsEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                // Every resource lookup through this class goes through this one cached manager.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Skriv ver den hr starka typade resurskonfigurationens CurrentUICulture-egenskap fr alla
        ///   resurssksningar som anvnder denna starka typade resursklass.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Null unless set, in which case lookups use the current UI culture.
                return resourceCulture;
            }
            set {
                // This applies to every lookup made through this class, not just one call.
                resourceCulture = value;
            }
        }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.2.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Wrapped with Synchronized so that the single shared instance can be read and written
        /// from more than one thread.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
