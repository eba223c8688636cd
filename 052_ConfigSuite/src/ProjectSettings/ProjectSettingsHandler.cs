/*
 * Loads project settings from a file into a static current instance and keeps two static event
 * subscriptions. initProjectSettings reads the file as UTF-8 text and passes it through
 * EncryptResolutionAndScalingModifier. Text that parses as XML is written back only if that step
 * reports a change; otherwise the text is decrypted, passed through the same step and written
 * back. The file is then deserialized with DataContractSerializer, and the path is stored. If
 * started handlers are registered, configurations are applied and the handlers are raised.
 */
using System;
using System.Configuration;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using ConfigSuite.Security;

namespace ConfigSuite.ProjectSettings
{
    public abstract partial class ProjectSettingsHandler
    {
        public static bool IsUnitTest;

        private static event ProjectSettingsStartedHandler ev;

        private static event SendToRedundantHandler sendToRedundant;

        private static double resolutionValue;

        private static double scalingModifierValue;

        /// <summary>
        /// When handlers already exist, an equal delegate is removed first, so registering the same
        /// delegate twice leaves a single subscription.
        /// </summary>
        public static void RegisterProjectSettingsStarted(ProjectSettingsStartedHandler handler)
        {
            if (ev == null)
            {
                ev += handler;
            }
            else
            {
                UnregisterProjectSettingsStarted(handler);
                ev += handler;
            }
        }

        public static void UnregisterProjectSettingsStarted(ProjectSettingsStartedHandler handler)
        {
            if (ev == null)
                return;

            // The empty catch means unregistering never throws to the caller.
            try
            {
                if (ev != null) // test again null because of aquire/release events
                {
                    // GetInvocationList returns an array, so removing from ev inside the loop does
                    // not change what is being iterated.
                    Delegate[] dels = ev.GetInvocationList();
                    for (int i = 0; i < dels.Length; i++)
                    {
                        // Only the method is compared, but -= removes only a delegate equal to
                        // handler, with the same target and method. An entry with the same method
                        // and a different target therefore stays subscribed.
                        if (dels[i].Method == handler.Method)
                        {
                            ev -= handler;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same remove-then-add scheme as RegisterProjectSettingsStarted, applied to
        /// sendToRedundant.
        /// </summary>
        public static void RegisterSendToRedundant(SendToRedundantHandler handler)
        {
            if (sendToRedundant != null)
                UnregisterSendToRedundant(handler);

            sendToRedundant += handler;
        }

        public static void UnregisterSendToRedundant(SendToRedundantHandler handler)
        {
            if (sendToRedundant == null)
                return;

            try
            {
                if (sendToRedundant != null) // testen echt nottig, weil > locking
                {
                    Delegate[] dels = sendToRedundant.GetInvocationList();
                    for (int i = 0; i < dels.Length; i++)
                    {
                        if (dels[i].Method == handler.Method)
                        {
                            sendToRedundant -= handler;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        private static ProjectSettings currentProjectSettings;
        /// <summary>
        /// Assigned only by initProjectSettings, from the deserialized file.
        /// </summary>
        public static ProjectSettings CurrentProjectSetting
        {
            get { return currentProjectSettings; }
            private set { currentProjectSettings = value; }
        }

        public static bool SaveProjectDisabled; // used in Qatalogs


        private static string sProjectFile = null;
        public static string ProjectSettingsPath { get { return sProjectFile; } }

        public static bool SameProcessSaving; // set to true in Redundancy

        public static bool initProjectSettings(string sProjectFile)
        {
            string s = null;
            try
            {
                try
                {
                    if (!string.IsNullOrEmpty(sProjectFile) && System.IO.File.Exists(sProjectFile))
                    {
                        // file exists, e. a modified phisuite exe in release test, no logic error, no exception
                        s = System.IO.File.ReadAllText(sProjectFile, Encoding.UTF8);
                        bool isXml = false;
                        try
                        {
                            // Runs before the XML check, so a plain XML file is rewritten only
                            // when this returns true. If Parse throws, the text is treated as
                            // encrypted instead.
                            bool toEncrypt = EncryptResolutionAndScalingModifier(ref s);
                            XElement.Parse(s);
                            if (toEncrypt)
                            {
                                System.IO.File.WriteAllText(sProjectFile, s);
                            }
                            isXml = true;
                        }
                        catch
                        {
                            // exception testing decryption, file not xmlFile => encrypted file

                            isXml = false;
                        }
                        if (!isXml)
                        {
                            // The decrypted text is written back to the file, so the stream opened
                            // below reads the decrypted content.
                            s = PermissionConfig._crypt.Decrypt(s);
                            EncryptResolutionAndScalingModifier(ref s);
                            System.IO.File.WriteAllText(sProjectFile, s);
                        }
                    }

                }
                catch (System.Exception)
                {
                    // Rethrown to the outer catch, which decides the return value.
                    throw;
                }

                // read content from sProjectFile to CurrentProjectSetting, is also initialized
                // Visual Studio XmlSerializer throws System.For an unknown reason XmlSerializer holds a reference to RootType.
                // The hold RootType includes its assembly, and when assembly one is reloaded, this exception is thrown,
                // possiby  after compile. Use DataContractSerializer instead.
                //main project settings, use DataContractSerializer
                using (FileStream stream = new FileStream(sProjectFile, FileMode.Open, FileAccess.Read))
                {

                    // Xml.Contracts, e.g. Configuration
                    XmlDictionaryReaderQuotas myReaderQuotas = new XmlDictionaryReaderQuotas
                    {
                        MaxStringContentLength = 1024 * 1024 * 10, // 10 M
                        MaxDepth = 1024, // Default 32
                        MaxArrayLength = 1024 * 1024 * 4 // 4 Ml, default 16_384
                    };

                    // Avoiding XmlException (45,2 []) The max array length quota (16384) has been exceeded
                    // https://stackoverflow.com/questions/2606217/The max array length quota (16384) has been exceeded while reading XML data.
                    // https://docs.microsoft.com/en-us/dotnet/api/system.xml.xmldictionaryreaderquotas.maxarraylength?view=netframework-4.8
                    XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(stream, myReaderQuotas);
 
                    // The file is opened again here, so deserialization reads whatever was written
                    // above. A missing or null path makes FileStream throw, which the outer catch
                    // swallows before returning true.
                    CurrentProjectSetting = (ProjectSettings)new DataContractSerializer(typeof(ProjectSettings)).ReadObject(reader);
                     reader.Close();
                    reader = null;
                    stream.Close();
                    stream.Dispose();
                }

                // The path is stored only after deserialization succeeds, so ProjectSettingsPath
                // keeps its old value when loading fails.
                ProjectSettingsHandler.sProjectFile = sProjectFile;

                // da ist ev wohl != null, wenn Configuration erzeugt wird.
                if (ProjectSettingsHandler.ev != null)
                {
                    // Configurations are applied only when at least one started handler is
                    // registered, and always before those handlers run. An exception from a
                    // handler ends up in the outer catch.
                    CurrentProjectSetting.ApplyConfigurations(null);
                    ProjectSettingsHandler.ev();
                }

                if (CurrentProjectSetting != null) // == null in test ProjectSettingsHandlerTest.cs:initProjectSettingsNotExisting()
                {
                    ConfigSuite.Configuration.Version.PhiSuiteOldVersion = CurrentProjectSetting.GetOldProjectVersion();
                    CurrentProjectSetting.LocalTimeZone = TimeZoneInfo.Local;
                    // Port is nullable. The gRPC server port is overridden only when Port has a
                    // value.
                    if (Port.HasValue)
                    {
                        ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort = Port.Value;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // False is returned only for a SerializationException while no settings were ever
                // loaded. If earlier settings exist, the method returns true and keeps them. Every
                // other exception also yields true.
                if (ex is SerializationException)
                {
                    if (CurrentProjectSetting == null)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only when AddWidth reports true for "Resolution". "ScalingModifier" is
        /// tried only in that case, and its result is ignored. Both calls receive s by ref, so each
        /// may change the text.
        /// </summary>
        private static bool EncryptResolutionAndScalingModifier(ref string s)
        {
            if (AddWidth("Resolution", ref s))
            {
                AddWidth("ScalingModifier", ref s);
                return true;
            }
            return false;
        }
    }
}
