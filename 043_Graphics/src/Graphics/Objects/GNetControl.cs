/*
 * Holds the serialized identity of a .NET control hosted by the graphics engine and resolves it
 * back to a live Type. Only the type name, assembly name, browse flag, browse path and Config
 * content are data members. The assembly and type fields are filled lazily by ControlType.
 * ControlType reuses an already loaded assembly, loads one by name, or loads the raw bytes of the
 * DLL named by PathBrowse. The PathBrowse getter repairs a stale path and copies the result into
 * every property, method and event entry of Config, so reading it has side effects.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Collections;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using TagsGroupEditor;
using Kernel.AppClient;
using Kernel.Clients;
using ConfigSuite.RuntimeConfiguration;
using System.Xml.Serialization;

namespace Graphics.Objects
{
    [DataContract(Name = "GNetControl", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GNetControl")]
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        #region Attributes

        /// <summary>
        /// Full type name used by ControlType to look the type up in the resolved assembly; it must
        /// be set before ControlType can produce a result.
        /// </summary>
        [DataMember(Name = "ControlTypeName")]
        private string controlTypeName = null;

        /// <summary>
        /// Full assembly name; when it is null, ControlType never attempts a load and returns
        /// whatever m_tControl already holds.
        /// </summary>
        [DataMember(Name = "ControlAssemblyName")]
        private string controlAssemblyName = null;

        /// <summary>
        /// Property, method and event configuration of the control, exposed as Config; the
        /// PathBrowse getter rewrites the AssemblyPath of its entries.
        /// </summary>
        [DataMember(Name = "Content")]
        private GControlGAC content = new GControlGAC();

        [DataMember(Name = "IsBrowseable")]
        private bool isBrowseable = false;

        [DataMember(Name = "PathBrowse")]
        private string pathBrowse = null;

        /// <summary>
        /// Not data members, so these two are not restored by serialization and start null until
        /// the Type constructor or the ControlType getter fills them.
        /// </summary>
        public Assembly m_assembly;
        public Type m_tControl;

        private EventInfo boundEvent = null;
        private object targetObject = null;

        private Dictionary<string, EventsConfiguration> eventConfigurations = new Dictionary<string, EventsConfiguration>();

        private Dictionary<string, object> controlState = new Dictionary<string, object>();

        private System.Timers.Timer refreshTimer;
        private bool isLoading;
        private BackgroundWorker backgroundWorker;
        private UniversalEventHandler genericHandler;

        #endregion Attributes

        #region Properties

        private string classSourceCode = null;
        private string interfaceSourceCode = null;
        private Type cachedType = null;
        private EventInspector designInspector = null;
        private EventInspector pendingInspector = null;

        [Editors.HidePropertyAttribute]
        [Browsable(false)]
        public string ClassSourceCode
        {
            get => classSourceCode;
            private set => classSourceCode = value;
        }

        [Editors.HidePropertyAttribute]
        [Browsable(false)]
        public string InterfaceSourceCode
        {
            get => interfaceSourceCode;
            private set => interfaceSourceCode = value;
        }

        public static readonly Type[] NetControlSupportedSuperTypes;

        #region Browsable

        private bool hasChanged = false;

        #endregion Browsable

        #endregion Properties

        #region Constructors
        public GNetControl()
        {
        }

        public GNetControl(Type t)
        {
            // Both the live objects and their names are kept, so a copy restored from serialized
            // data can resolve the same assembly and type again through ControlType.
            m_assembly = t.Assembly;
            ControlAssemblyName = m_assembly.FullName;

            m_tControl = t;
            ControlTypeName = m_tControl.FullName;

            //Default basic values.
            System.Windows.Shapes.Rectangle igo = new System.Windows.Shapes.Rectangle();
            igo.Width = 200;
            igo.Height = 22;
        }
        #endregion Constructors

        #region IGObject

        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_GNetConfig")]
        [AttributeDisplayName("DisplayName_GNetConfig")]
        [AttributeTooltip("PropertyGrid_Config_NETBrowser")]
        [OrderCategory(1)]
        public GControlGAC Config
        {
            get => content;
            set => content = value;
        }

        #endregion IGObject

        #region AbstractGObjectNetControls

        [Browsable(false)]
        public override string NamePrefix { get { return StringTable.GNetControl_NamePrefix; } }

        /// <summary>
        /// Name of the type of control.
        /// </summary>
        [HidePropertyAttribute]
        [Browsable(false)]
        public string ControlTypeName
        {
            get => controlTypeName;
            set
            {
                controlTypeName = value;
            }
        }

        /// <summary>
        /// Name of the assembly of the control.
        /// </summary>
        [Browsable(false)]
        [HidePropertyAttribute]
        public string ControlAssemblyName
        {
            get => controlAssemblyName;
            set => controlAssemblyName = value;
        }

        /// <summary>
        /// Control type
        /// </summary>
        [HidePropertyAttribute]
        [Browsable(false)]
        public Type ControlType
        {
            get
            {
                // The assembly is resolved only once; after a successful load, later calls skip
                // straight to the type lookup.
                if (m_assembly == null)
                {
                    if (ControlAssemblyName != null)
                    {
                        //En caso de querer abrir la propiedad, comprobar	que no esté recargada el assembly.
                        if (LogicalHelper.IsAssemblyLoaded(ControlAssemblyName))
                        { 
                            m_assembly = LogicalHelper.GetLoadedAssembly(ControlAssemblyName);
                        }
                        else
                        {
                            // Without a browse path the assembly must be resolvable by its full
                            // name alone; with one, the DLL bytes are read from that path instead.
                            if (string.IsNullOrEmpty(PathBrowse))
                            {
                                m_assembly = Assembly.Load(ControlAssemblyName);
                            }
                            else
                            {
                                byte[] result;

                                //If it's remote do not load the path. Request server remote file
                                if (Program.IsRemote)
                                {
                                    //Cargar en memoria el assembly
                                    Stream strmReaderFile = new Kernel.AppClient.RStream(PathBrowse, null, false);
                                    // The whole remote stream is read into a buffer sized from its
                                    // Length, which is cast to int, so the file must fit in a
                                    // single array.
                                    result = new byte[strmReaderFile.Length];
                                    strmReaderFile.Read(result, 0, (int)strmReaderFile.Length);
                                    strmReaderFile.Close();
                                }
                                else
                                {
                                    // Assembly.Load(byte[]) gives an assembly with an empty
                                    // Location; IsBrowseable relies on that when it chooses a
                                    // browse path.
                                    result = File.ReadAllBytes(PathBrowse);
                                }

                                //Cargar el assembly en memoria
                                m_assembly = Assembly.Load(result);
                            }
                        }
                    }
                }

                // The type is looked up only on an STA thread, as WPF controls require when an
                // instance is created. On any other thread an uncached type stays null and the
                // getter returns null. GetType with true throws if the name is not found in the
                // assembly. The instance created here is used only to read its type.
                if (m_tControl == null && m_assembly != null)
                {
                    if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                    {
                        m_tControl = Activator.CreateInstance(m_assembly.GetType(ControlTypeName, true)).GetType();
                    }
                }

                return m_tControl;
            }
        }
        #endregion AbstractGObjectNetControls

        #region Browsable

        /// <summary>
        /// Idendifica si es un control browsable. Un control browsable es un usercontrol que hereda de IBrowsable.
        /// Este tipo de control permiten abir en la ventana de propiedades una segunda pestaña donde se muestra
        /// la interficie del control en sí y a través de la qual se accede a los eventos del control y a 
        /// algunos eventos generics que el motor de graphics expone sobre el control como por ejemplo: OnMouseDown, OnMouseMove, 
        /// OnMouseLeave, etc...
        /// </summary>
        [Editors.HidePropertyAttribute]
        [Browsable(false)]
        public bool IsBrowseable
        {
            get => isBrowseable;
            set
            {
                // The early return skips the path work when the flag does not change; setting it
                // to false leaves PathBrowse as it was.
                if (isBrowseable == value)
                    return;

                isBrowseable = value;
                if (IsBrowseable)
                {
                    if (m_assembly != null)
                    {
                        // An assembly loaded from disk reports its file location, which becomes
                        // the browse path directly.
                        if (!string.IsNullOrEmpty(m_assembly.Location))
                        {
                            PathBrowse = m_assembly.Location;
                        }
                        else
                        {
                            // A byte-loaded assembly has no location, so the expected file name
                            // under NetControlPath is rebuilt from the assembly name. It is used
                            // only if its project-relative form appears among the imported net
                            // controls. The absolute path is what gets stored, not the relative
                            // form.
                            string namefile = System.IO.Path.Combine(Paths.NetControlPath, m_assembly.GetName().Name + ".dll");
                            namefile = Paths.GetPathRelativeFromProjectPath(namefile, true, "");
                            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.ImportedNetControls.Contains(namefile))
                            {
                                PathBrowse = System.IO.Path.Combine(Paths.NetControlPath, m_assembly.GetName().Name + ".dll");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Path on the PC where the reference DLL is to load the ControlType information.
        /// </summary>
        [Editors.HidePropertyAttribute]
        [Browsable(false)]
        public string PathBrowse
        {
            get
            {
                // File.Exists returns false for null, so a null path falls through to the null
                // check below rather than being returned here.
                if (System.IO.File.Exists(pathBrowse))
                {
                    return pathBrowse;
                }

                if (pathBrowse == null)
                {
                    return pathBrowse;
                }

                // A path that no longer exists is first retried as the same file name inside
                // NetControlPath. Only if that also fails is it rebuilt from the project folder by
                // FixPathNetControl.
                var pathDll = System.IO.Path.Combine(Paths.NetControlPath, System.IO.Path.GetFileName(pathBrowse));
                if (System.IO.File.Exists(pathDll))
                {
                    pathBrowse = pathDll;
                }
                else
                {
                    pathBrowse = FixPathNetControl(pathBrowse);
                }

                // The repaired path is pushed into every property, method and event entry of
                // Config so they point at the same DLL as this control. This runs only when the
                // stored path did not exist.
                if (Config.ControlProperties != null)
                {
                    for (int i = 0; i < Config.ControlProperties.Count; i++)
                    {
                        Config.ControlProperties[i].AssemblyPath = pathBrowse;
                    }
                }

                if (Config.ControlMethods != null)
                {
                    for (int i = 0; i < Config.ControlMethods.Count; i++)
                    {
                        Config.ControlMethods[i].AssemblyPath = pathBrowse;                        
                    }
                }

                if (Config.ControlEvents != null)
                {
                    for (int i = 0; i < Config.ControlEvents.Count; i++)
                    {
                        Config.ControlEvents[i].AssemblyPath = pathBrowse;
                    }
                }

                return pathBrowse;
            }
            set => pathBrowse = value;
        }

        /// <summary>
        /// Rebases an absolute path onto the current project location. Each backslash-separated
        /// segment, starting at the first one equal to Paths.ProjectFile, is appended with a
        /// leading backslash, and the result is prefixed with Paths.ProjectPath. For example, with
        /// ProjectFile "Proj" and ProjectPath "D:\work", the path "C:\old\Proj\Net\a.dll" becomes
        /// "D:\work\Proj\Net\a.dll". If no segment matches, only ProjectPath is returned.
        /// </summary>
        public string FixPathNetControl(string pathBrowse)
        {
            bool writingActive = false;
            StringBuilder pathToReturn = new StringBuilder();
            string[] array = pathBrowse.Split('\\');
            for (int i = 0; i < array.Length; i++)
            {
                string s = array[i];
                if (s == Paths.ProjectFile)
                {
                    // Once a matching segment is found, every later segment is copied, including
                    // any repeat of the project segment.
                    writingActive = true;
                }

                if (writingActive)
                {
                    pathToReturn = pathToReturn.Append(@"\" + s);
                }
            }

            return Paths.ProjectPath + pathToReturn.ToString();
        }

        /// <summary>
        /// Only sets the flag; this code never clears it.
        /// </summary>
        public void RefreshHasChanged()
        {
            hasChanged = true;
        }

        #endregion Browsable
    }
}
