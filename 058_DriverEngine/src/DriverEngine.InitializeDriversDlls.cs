/*
 * Loads a driver plugin assembly for a driver document, binds the document's tag items to it, and
 * builds its configuration and runtime objects through reflection. InitializeDriversDlls finds the
 * DLL by trying several file names in the install folder. It caches each document's tag list in
 * typeStringsByDocument and keeps one DriverExternDll per driver key in externDlls. The first
 * document for a key creates the runtime and hooks its read, write and log events to this engine;
 * later documents with that key only add their own configuration. ResolveDriverAssembly has the
 * signature of an AssemblyLoadContext.Resolving handler and maps an assembly name to a DLL path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using DriverEditor.Objects.Properties;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using Newtonsoft.Json;

namespace DriverEngine;

public partial class DriverEngine : Kernel.Engine.AbstractEngine
{
    /// <summary>
    /// Returns null when no file exists at the chosen path, so the load context gets no assembly
    /// from this handler; any exception is rethrown as a plain Exception carrying only the original
    /// message.
    /// </summary>
    private Assembly
        ResolveDriverAssembly(AssemblyLoadContext loadContext,
            AssemblyName assemblyName) //Assemblies are loaded into memory from assembly load context their metadata is added to context.
    {
        try
        {
            string assemblyPath = null;
            if (assemblyName.Name.Equals("ValroVo.CustomLogic.UserFunction"))
            {
                // The folder path is joined by plain concatenation, so it must already end with a
                // directory separator.
                assemblyPath = Paths.FunctionLibraryPath + assemblyName.Name + ".dll";
            }
            else
            {
                assemblyPath = Path.Combine(Paths.InstallPath, $"{assemblyName.Name}.dll");
            }

            if (File.Exists(assemblyPath))
            {
                return loadContext.LoadFromAssemblyPath(assemblyPath);
            }
        }
        catch (Exception e)
        {
            throw new Exception($"{e.Message}");
        }

        return null;
    }

    public void InitializeDriversDlls(DriverDocument
        doc) //Create driver instances one by one and connect it to Tags , Tags is simple object driver when use tag it use associated object's method.
    {
        if (doc is null)
            return;

        // Documents that share this key share one DriverExternDll entry.
        string d = doc.GetDriverKey();

        if (externDlls == null)
            externDlls = new Dictionary<string, DriverExternDll>();

        DriverExternDll driverDll;
        // A new entry is added to externDlls only at the end of the method, so any early return
        // below leaves it unregistered.
        if (externDlls.ContainsKey(d))
            driverDll = externDlls[d];
        else
            driverDll = new DriverExternDll();

        List<ITypeString> o = null; // Template for particular driver
        // The tag template is built once per document and reused on later calls.
        if (typeStringsByDocument.ContainsKey(doc))
        {
            o = typeStringsByDocument[doc];
        }
        else
        {
            o = doc.GetTagsFromDoc(typeStrings);
            typeStringsByDocument.Add(doc, o);
        }

        string driverType = doc.DriverType.Trim();
        string dllPath = Path.Combine(Paths.InstallPath, $"TordaLin{driverType}.dll");
        // Candidate file names are tried in order: the type as written, then without hyphens, then
        // the first letters of the first two hyphen parts. For "Ab-Cd" these give
        // TordaLinAb-Cd.dll, TordaLinAbCd.dll and TordaLinAC.dll.
        if (!File.Exists(dllPath))
            dllPath = Path.Combine(Paths.InstallPath, $"TordaLin{driverType.Replace("-", "")}.dll");

        if (!File.Exists(dllPath) && driverType.Contains("-"))
        {
            string[] typeParts = driverType.Split('-', StringSplitOptions.None);
            // Because driverType contains a hyphen, Split yields at least two parts; if either
            // part is empty, the previous candidate path stays.
            if (typeParts[0].Length > 0 && typeParts[1].Length > 0)
                dllPath = Path.Combine(Paths.InstallPath,
                    $"TordaLin{typeParts[0][0]}{typeParts[1][0]}.dll");
        }

        // With no matching DLL the document is skipped without any error.
        if (!File.Exists(dllPath))
            return;

        Assembly assembly = Assembly.LoadFile(dllPath);
        if (assembly == null)
            return;

        List<string>
            ap = JsonHelper
                .GetOrderOfItemsProperties(doc.FullName); // This is the property order saved in particular driver

        // Each tag item is bound against the loaded assembly, using the property order saved for
        // this driver.
        foreach (var ar in o) // Set Drivers element for each tag in template
            BindDriverItems(doc, ar, driverDll, assembly, ap);

        // When the key is already registered, the existing runtime is kept and only this
        // document's configuration is added, once per document name.
        if (externDlls.ContainsKey(d))
        {
            if (driverDll.ConfigurationInstance.ContainsKey(doc.Name))
                return;

            object documentConfiguration = assembly.CreateInstance("DorvaRex.Configuration");
            if (documentConfiguration == null)
                return;

            foreach (DriverDocumentProperty property in doc.PropsDocument)
            {
                PropertyInfo propertyInfo = documentConfiguration.GetType().GetProperty(property.Name,
                    BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                if (propertyInfo != null)
                {
                    // The string value is parsed into the property's type; document properties
                    // with no matching public property are ignored, and a value that cannot be
                    // converted throws.
                    object value = TypeDescriptor.GetConverter(propertyInfo.PropertyType)
                        .ConvertFromString(property.Value);
                    propertyInfo.SetValue(documentConfiguration, value, null);
                }
            }

            driverDll.ConfigurationInstance.Add(doc.Name, documentConfiguration);
            return;
        }

        object configuration = assembly.CreateInstance("DorvaRex.Configuration");
        if (configuration == null)
            return;

        ValueTuple<bool, string> at = JsonHelper.CheckStructureInfo(
            JsonHelper.GetJsonDoc(doc.FullName)); // Properties can change their type from save to save

        // Item1 is true when the saved JSON carries structure info; Item2 is then stored as the
        // config text for this driver type.
        if (at.Item1)
        {
            configTextByType[doc.DriverType] = at.Item2;

            List<string> structureConfig = ProjectSettingsHandler.DriverStructureConfig;
            PropertyInfo structuresProperty = configuration.GetType().GetProperty("Structures",
                BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

            if (structuresProperty != null)
            {
                // The Structures property receives the whole structure list as a single JSON array
                // string.
                string structuresJson = JsonConvert.SerializeObject(structureConfig);
                structuresProperty.SetValue(configuration, structuresJson, null);

                foreach (string structureText in structureConfig)
                {
                    DriverStructure structure = DriverStructure.Deserialize(structureText);
                    // When several structures share a name, the first one kept wins and later ones
                    // are ignored.
                    if (!driverStructures.ContainsKey(structure.Name))
                        driverStructures.Add(structure.Name, structure);
                }
            }
        }

        foreach (DriverDocumentProperty property in doc.PropsDocument)
        {
            PropertyInfo propertyInfo = configuration.GetType().GetProperty(property.Name,
                BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
            if (propertyInfo != null)
            {
                object value = TypeDescriptor.GetConverter(propertyInfo.PropertyType)
                    .ConvertFromString(property.Value);
                propertyInfo.SetValue(configuration, value, null);
            }
        }

        // This path runs only for a key not yet in externDlls, so the configuration map starts
        // with this document alone.
        driverDll.ConfigurationInstance = new Dictionary<string, object>
        {
            { doc.Name, configuration }
        };

        object runtime = assembly.CreateInstance("DorvaRex.Runtime");
        driverDll.RuntimeInstance = runtime;

        // Each event is optional; its handler is found by name on this engine's runtime type and
        // bound to this instance.
        EventInfo readFinishEvent = runtime.GetType().GetEvent("ReadFinishEvent");
        if (readFinishEvent != null)
        {
            MethodInfo readFinishHandler = GetType().GetMethod("Driver_ReadFinishEvent");
            Delegate readFinishDelegate =
                Delegate.CreateDelegate(readFinishEvent.EventHandlerType, this, readFinishHandler);
            readFinishEvent.AddEventHandler(runtime, readFinishDelegate);
        }

        EventInfo writeFinishEvent = runtime.GetType().GetEvent("WriteFinishEvent");
        if (writeFinishEvent != null)
        {
            MethodInfo writeFinishHandler = GetType().GetMethod("Driver_WriteFinishEvent");
            Delegate writeFinishDelegate =
                Delegate.CreateDelegate(writeFinishEvent.EventHandlerType, this, writeFinishHandler);
            writeFinishEvent.AddEventHandler(runtime, writeFinishDelegate);
        }

        EventInfo sendLogEvent = runtime.GetType().GetEvent("SendLogEvent");
        if (sendLogEvent != null)
        {
            MethodInfo sendLogHandler = GetType().GetMethod("Driver_SendLogEvent");
            Delegate sendLogDelegate =
                Delegate.CreateDelegate(sendLogEvent.EventHandlerType, this, sendLogHandler);
            sendLogEvent.AddEventHandler(runtime, sendLogDelegate);
        }

        // Registering the entry last makes later documents with the same key take the shortcut
        // above instead of creating a second runtime.
        if (!externDlls.ContainsKey(d))
            externDlls.Add(d, driverDll);
    }
}
