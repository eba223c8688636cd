using Editors;
using DriverEditor.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace DriverEditor
{
	public partial class DriverDocument : AbstractDocument
                                , IDriverDocument
                                , IDriverAsDeviceDocument
    {
        #region Methods

        /// <summary>
        /// At runtime the existing library is loaded instead of compiled only when no recompile is
        /// pending and the file named after the document exists; in the editor it always compiles.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            compiler = logicalFactory.CreateCompiler(true);
            compiler.GenerateDll = true;

            // The enable logic is rebuilt and added first on every call, so the compiler always
            // holds it even when only loading.
            this.CreateEnableLogic();
            compiler.Units.Add(this.enableLogic);

            if (this.Type == DriverTypes.MultiPath)
            {
                foreach (var oArguments in this.propsDocumentLogics)
                {
                    // Each logic unit is made sure to exist before its value, read again from
                    // the dictionary, is added to the compiler.
                    this.EnsurePropsLogic(oArguments.Key);
                    compiler.Units.Add(this.propsDocumentLogics[oArguments.Key]);
                }
            }

            compiler.Path = this.Folder;
            compiler.Name = this.Name;

            // Let's check if we really need to go through the process of compiling this document.
            // If we do not have to, just load the current dlls into memory.
            if (isRuntime
                && !this.NeedRecompileDll
                && File.Exists(System.IO.Path.Combine(this.Folder, "ValroVo.CustomLogic." + Name + ".dll")))
            {
                return compiler.Load();
            }

            // The flag is cleared before compiling, so a failed compile does not set it again.
            this.NeedRecompileDll = false;

            if (!compiler.Compile(false)) return false;

            return compiler.Load();
        }

        public override Kernel.Messages.EditorReference GetEditorReference()
        {
            return new Kernel.Messages.DriverEditorReference(base.FullNameDocument, "");
        }

        public List<ITypeString> GetTagsFromDoc(IList<ITypeString> lDriverTags)
        {
			string parcialPath = null;
			List<ITypeString> lTagsResult = new List<Kernel.Tag.ITypeString>();
            // the list is in the cache and can be inmediately modified by any other
            // asynchronus thread
            lock (lDriverTags)
            {
                ITypeString oParent = null;
                for (int i = 0; i < lDriverTags.Count; i++)
                {
                    oParent = lDriverTags[i];
					// A driver tag's CommUri group is the document's name under the Driver folder
					// (FullNameDocument, as DriverUtil.AppendTags sets it), compared with '/'.
					parcialPath = this.FullNameDocument.Replace('\\', '/');
					// only the tags that are about this device
					Kernel.Tag.ITagComm oTagComm = oParent as Kernel.Tag.ITagComm;
					// A tag is kept only when it is a driver comm tag or a dynamic vector whose
					// server is Driver and whose group matches this document's path.
					if (oTagComm == null || oTagComm.CommUri.Server != Kernel.Helpers.ServerType.Driver.ToString() || oTagComm.CommUri.Group.Replace("\\", "/") != parcialPath)
					{
						DynamicVector oVector = oParent as DynamicVector;
						if (oVector == null || oVector.CommUri.Server != Kernel.Helpers.ServerType.Driver.ToString() || oVector.CommUri.Group.Replace("\\", "/") != parcialPath)
						{
							continue;
						}
					}
                    // If in logic driver the document should know only main Tag of a dynamicVector that has been compiled ok
                    // main Tag links has been created on DynamicVector.InitializeCommonParametersJoin
                    if (this.Type == DriverTypes.LOGICDRIVER && !string.IsNullOrEmpty((oParent.GetParent() as AbstractTypeString).StringType))
                    {
                        if (!lTagsResult.Contains(oParent.GetParent()))
                        {
                            lTagsResult.Add(oParent.GetParent());
                        }
                    }
                    else
                    {
                        // Other matching tags are added as found, with no duplicate check.
                        lTagsResult.Add(oParent);
                    }
                }
            }
            return lTagsResult;
        }

		protected override void Dispose(bool disposing)
		{
			// A second call returns at once, so the disposable members are disposed only once.
			if (this.isDisposed) return;
            if (disposing)
            {
                this.enable = null;
                (this.enableLogic as IDisposable)?.Dispose();
                this.enableLogic = null;
                this.ipAddress = null;
                this.triggerRead = null;
                this.statusRead = null;
                this.triggerWrite = null;
                this.statusWrite = null;
                this.authPassword = null;
                this.privPassword = null;
                this.snmpReadCommunity = null;
                this.snmpWriteCommunity = null;
                this.bacnetDeviceId = null;
                this.cachedData = null;
                this.statusText = null;
                (this.compiler as IDisposable)?.Dispose();
                this.compiler = null;
                this.itemNames?.Clear();
                this.itemNames = null;
            }

            base.Dispose(disposing);
            this.isDisposed = true;
        }


        [OnDeserialized]
        public void Deserialized(StreamingContext context)
		{
			// Older saved documents may lack these fields; each missing one is filled with its
			// default so later code can use it without null checks.
			if (this.enableLogic == null)
			{
				this.CreateEnableLogic();
			}
			if (this.propsDocument == null)
			{
				this.propsDocument = new List<DriverDocumentProperty>();
			}
			if (propsDocumentLogics == null)
			{
				propsDocumentLogics = new Dictionary<int, ILogicalExpr>();
			}
			if (this.authPassword == null)
			{
				this.authPassword = "";
			}
			if (this.privPassword == null)
			{
				this.privPassword = "";
			}
			if (this.snmpReadCommunity == null)
			{
				this.snmpReadCommunity = "public";
			}
			if (this.snmpWriteCommunity == null)
			{
				this.snmpWriteCommunity = "public";
			}
			if (this.bacnetDeviceId == null)
			{
				this.bacnetDeviceId = "";
			}
			if (this.siemensTypeConnection == null)
			{
				this.siemensTypeConnection = "PG";
			}
			// Documents of these kinds are marked for recompilation on load, and the block below
			// then rewrites their kind to MultiPath, so a reloaded document always takes the
			// full compile path in BuildDll once.
			if (this.driverKind == DriverTypes.Mqtt || this.driverKind == DriverTypes.Modbus || this.driverKind == DriverTypes.LOGICDRIVER
				|| this.driverKind == DriverTypes.Snmp || this.driverKind == DriverTypes.Siemens || this.driverKind == DriverTypes.Bacnet)
			{
                this.NeedRecompileDll = true;
			}
			else
			{
				this.NeedRecompileDll = false;
			}

			if (this.NeedRecompileDll)
			{
				// After this block the original kind is lost, so any per-kind work has to happen here.
				if (this.driverKind == DriverTypes.Mqtt)
				{
					this.BuildMqttProperties();
				}
				else if (this.driverKind == DriverTypes.Modbus)
				{
					this.BuildConnectionProperties();
				}
				else if (this.driverKind == DriverTypes.LOGICDRIVER)
				{
					this.LoadDeviceProperties();
				}
				else if (this.driverKind == DriverTypes.Snmp)
				{
					this.LoadSnmpProperties();
				}
				else if (this.driverKind == DriverTypes.Siemens)
				{
					this.BuildDefaultProperties();
				}
				else if (this.driverKind == DriverTypes.Bacnet)
				{
					this.BuildBacnetProperties();
				}
				// This must stay after the builders above, since they run while driverKind still
				// holds the saved kind.
				this.driverKind = DriverTypes.MultiPath;
			}
			if (this.subscribeItems == null)
			{
				this.subscribeItems = "TRUE";
			}
        }

		public override bool UpdateDocProperty(string key, string newValue)
        {
            // Returns false on a null value, an empty key or no property of that name; only the
            // first property with a matching name is changed.
            if (propsDocument != null && !String.IsNullOrEmpty(key) && newValue != null)
            {
                var prop = this.propsDocument.FirstOrDefault((p) => p.Name == key);
                if (prop != null)
                {
                    prop.Value = newValue;
                    return true;
                }
            }
            return false;
        }
		#endregion
	}
}
