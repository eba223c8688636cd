/*
 * Compiles this driver document's logic into a DLL and loads it, picks the tags that belong to
 * this driver out of a shared list, releases fields on dispose, fills defaults and rewrites the
 * driver kind after deserialization, and sets a document property by name. BuildDll creates a new
 * compiler on each call and keeps it in logicalCompiler, which Dispose later disposes.
 * Deserialized sets NeedRecompileDll, and BuildDll reads that flag to decide whether it may load
 * an existing DLL instead of compiling.
 */
using DriverEditor.Objects.Properties;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Returns the result of Load, or false if compilation fails. If isRuntime is true and no
        /// recompile is pending, an existing DLL in Folder is loaded without compiling. Otherwise
        /// the flag is cleared and every unit is compiled first.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            logicalCompiler = logicalFactory.CreateCompiler(true);

            logicalCompiler.GenerateDll = true;

            UpdateEnableLogic();
            // The cast to ILogicalUnit throws if the expression does not implement that interface.
            logicalCompiler.Units.Add((ILogicalUnit)enableLogicExpr);

            if (Type == DriverTypes.IP_SNMPDriver)
            {
                foreach (KeyValuePair<int, ILogicalExpr> entry in propsDocumentLogics)
                {
                    SyncPropsDocumentLogic(entry.Key);
                    // The unit is read back from the dictionary by key after
                    // SyncPropsDocumentLogic runs for that key, not taken from the enumerated
                    // entry.
                    logicalCompiler.Units.Add((ILogicalUnit)propsDocumentLogics[entry.Key]);
                }
            }

            logicalCompiler.Name = Name;

            logicalCompiler.Path = Folder;

            if (isRuntime && !NeedRecompileDll)
            {
                // The file checked is Folder joined with the fixed prefix, then Name and ".dll";
                // for example, Name "Pump" gives the file ValroVo.CustomLogic.Pump.dll in Folder.
                // If that file is missing, execution falls through to a full compile.
                if (File.Exists(Path.Combine(Folder, "ValroVo.CustomLogic.") + Name + ".dll"))
                    return logicalCompiler.Load();
            }

            // The flag is cleared before compiling, so it stays false even when Compile fails.
            NeedRecompileDll = false;

            if (!logicalCompiler.Compile(false))
                return false;
            else
                return logicalCompiler.Load();
        }

        public override Kernel.Messages.EditorReference GetEditorReference()
        {
            return new Kernel.Messages.DriverEditorReference(FullNameDocument, "");
        }

        /// <summary>
        /// Keeps a tag or DynamicVector when its CommUri server is the Driver server type and its
        /// group, with backslashes turned to slashes, equals this document's partial path. The
        /// source list is locked for the whole scan.
        /// </summary>
        public List<ITypeString> GetTagsFromDoc(IList<ITypeString> lDriverTags)
        {
            List<ITypeString> lRetrun = new();

            lock (lDriverTags)
            {
                ITypeString typeString = null;
                for (int i = 0; i < lDriverTags.Count; i++)
                {
                    typeString = lDriverTags[i];
                    string parcialPat = Paths.GetParcialPath(FullName);

                    // Tabs become slashes so the path can be compared with the slash-normalized
                    // group; for example, "A\tB" becomes "A/B".
                    if (!string.IsNullOrEmpty(parcialPat))
                        parcialPat = parcialPat.Replace("\t", "/");

                    if (
                        ((typeString is ITag itag && (itag.CommUri.Server == ServerType.Driver.ToString() &&
                        itag.CommUri.Group.Replace("\\", "/") == parcialPat))) ||
                        (typeString is DynamicVector DynamicVector && DynamicVector.CommUri.Server == ServerType.Driver.ToString() &&
                        DynamicVector.CommUri.Group.Replace("\\", "/") == parcialPat))
                    {

                        // For ODPDriver documents, a matching item whose parent has a non-empty
                        // StringType is replaced by that parent.
                        if (Type == DriverTypes.ODPDriver && !string.IsNullOrEmpty(((AbstractTypeString)typeString.GetParent()).StringType))
                        {
                            // Contains keeps the parent from being added twice when several of its
                            // children match, and continue skips adding the child itself.
                            if (!lRetrun.Contains((ITypeString)typeString.GetParent()))
                                lRetrun.Add((ITypeString)typeString.GetParent());
                            continue;
                        }

                        lRetrun.Add(typeString);
                    }
                }
            }

            return lRetrun;
        }

        /// <summary>
        /// The isDisposed guard makes every call after the first do nothing. Only when disposing
        /// are the enable expression and the compiler disposed and the other fields, SNMP
        /// credentials included, set to null. base.Dispose runs in both cases, and the flag is set
        /// after it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    snmpReadCommunity = null;
                    snmpWriteCommunity = null;
                    authPassword = null;
                    privPassword = null;
                    triggerRead = null;
                    tiqt6pjCi8B = null;
                    triggerWrite = null;
                    statusWrite = null;
                    bacnetDeviceId = null;
                    enable = null;
                    ipAddress = null;
                    if (enableLogicExpr != null)
                        ((IDisposable)enableLogicExpr).Dispose();
                    enableLogicExpr = null;

                    if (changedNames != null)
                        changedNames.Clear();
                    changedNames = null;

                    status = null;
                    cachedText = null;

                    if (logicalCompiler != null)
                        ((IDisposable)logicalCompiler).Dispose();
                    logicalCompiler = null;
                }

                if (!isDisposed)
                {
                    base.Dispose(disposing);
                    isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Runs after deserialization and gives fields left null their defaults: SNMP communities
        /// become "public", passwords and the BACnet id become empty, the Siemens connection type
        /// becomes "PG", subscribeItems becomes "TRUE", and missing collections are created.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void Deserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (enableLogicExpr == null)
                UpdateEnableLogic();
            if (snmpReadCommunity == null)
                snmpReadCommunity = "public";
            if (snmpWriteCommunity == null)
                snmpWriteCommunity = "public";
            if (authPassword == null)
                authPassword = "";
            if (bacnetDeviceId == null)
                bacnetDeviceId = "";
            if (privPassword == null)
                privPassword = "";

            if (documentProperties == null)
                documentProperties = new();
            if (propsDocumentLogics == null)
                propsDocumentLogics = new();

            if (siemensTypeConnection == null)
                siemensTypeConnection = "PG";

            // OPCUAClient, OPC, BACNet, OPCHDA and Mbus kinds run their property builder, set
            // NeedRecompileDll to true and become IP_SNMPDriver. ODPDriver becomes IP_SNMPDriver
            // with no builder run and the flag left unchanged. Any other kind keeps its value,
            // with the flag set to false.
            if (driverKind != DriverTypes.ODPDriver)
            {
                if (driverKind == DriverTypes.OPCUAClientDriver
                    || driverKind == DriverTypes.OPCDriver
                    || driverKind == DriverTypes.BACNetDriver
                    || driverKind == DriverTypes.OPCHDADriver
                    || driverKind == DriverTypes.MbusDriver)
                    NeedRecompileDll = true;
                else
                    NeedRecompileDll = false;

                if (NeedRecompileDll)
                {
                    if (driverKind == DriverTypes.OPCUAClientDriver)
                        BuildProperties();
                    else if (driverKind == DriverTypes.OPCDriver)
                        BuildConnectionProperties();
                    else if (driverKind == DriverTypes.BACNetDriver)
                        AddSnmpProperties();
                    else if (driverKind == DriverTypes.OPCHDADriver)
                        AddModelProperties();
                    else if (driverKind == DriverTypes.MbusDriver)
                        BuildDeviceProperties();

                    driverKind = DriverTypes.IP_SNMPDriver;
                }
            }
            else
            {
                driverKind = DriverTypes.IP_SNMPDriver;
            }

            if (subscribeItems == null)
                subscribeItems = "TRUE";
        }

        /// <summary>
        /// Sets the Value of the first property that satisfies MatchesNameIgnoreCase and returns
        /// true. It returns false and changes nothing when documentProperties is null, the
        /// matcher's ExpectedName is null or empty, newValue is null, or no property matches.
        /// </summary>
        public override bool UpdateDocProperty(string key, string newValue)
        {
            CaseInsensitiveNameMatcher matcher = new CaseInsensitiveNameMatcher();
            matcher.ExpectedName = key;

            if (documentProperties != null && !string.IsNullOrEmpty(matcher.ExpectedName) && newValue != null)
            {
                DriverDocumentProperty property = documentProperties.FirstOrDefault(matcher.MatchesNameIgnoreCase);
                if (property != null)
                {
                    property.Value = newValue;
                    return true;
                }
            }
            return false;
        }
    }
}
