using Kernel.Tag;
using System;
using Kernel;
using Editors;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using WPFHelpers;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
using RecipeEditor.Objects.Properties;
using WPFHelpers.Collections;
using FrameworkElement = System.Windows.FrameworkElement;
using WPFHelpers.Utils;
using Kernel.Helpers;
using Kernel.Engine;
using Kernel.Logic;

namespace RecipeEditor {
    /// <summary> 
    /// The Recipe Editor Document. Inherits its main functionality from the Editors.AbstractDocument.
    /// </summary>
    [DataContract(Name="RecipeDocument",Namespace="RecipeEditor")]
    public partial class RecipeDocument : AbstractDocument, IReferencedObject {
        private static char[] _SplitChars;

        private static char[] _TrimChars;

        /// <summary>
        /// Result of the last load.
        /// </summary>
        private Boolean? _LoadOk;

        /// <summary>
        /// Result of the last save.
        /// </summary>
        private Boolean? _SaveOk;

        private EngineInfo _EngineInfo;

        public delegate void FillView(RecipeDocument doc);

        /// <summary>
        /// Event information for Fill view
        /// </summary>
        public event FillView FillViewEvent;

        public void RegisterFillViewEvent(FillView handler) {
            // While the application is being validated, no view handlers are attached.
            if (LogicalCompiler.ValidatingApplication) return;
            // Removing any handler with the same method first means that registering again never
            // adds a second subscription, so a view's refresh runs once per raise.
            UnregisterFillViewEvent(handler);
            FillViewEvent += handler;
        }

        public void UnregisterFillViewEvent(FillView handler) {
            if (FillViewEvent != null) {
                Delegate[] handlers = FillViewEvent.GetInvocationList();
                for (int i = 0; i < handlers.Length; ++i) {
                    // Handlers are matched by method, not by delegate identity. Any subscribed
                    // handler with the same method is removed, including one bound to a different
                    // target instance.
                    if (handlers[i].Method == handler.Method) {
                        FillViewEvent -= handlers[i] as FillView;
                    }
                }
            }
        }


        /// <summary>
        /// Recipe Items
        /// </summary>
        [DataMember(Name="RecipeItems")]
        private List<RcpItem> _RecipeItems;

        /// <summary>
        /// Gets or sets the recipe items.
        /// </summary>
        /// <value>The recipe items.</value>
        public List<RcpItem> RecipeItems {
            get { return _RecipeItems; }
            private set { _RecipeItems = value; }
        }

        /// <summary>
        /// The recipe path
        /// </summary>
        [DataMember(Name="RecipePath")]
        private string _RecipePath;

        /// <summary>
        /// Gets or sets the recipe path.
        /// </summary>
        /// <value>The recipe path.</value>
        public string RecipePath {
            get { return _RecipePath; }
            set {
                // An assignment of an equal value records nothing and raises no change
                // notification.
                if (_RecipePath != value) {
                    // Outside undo or redo, SetChanging records the old value before it is
                    // replaced. During undo or redo only SetChanged runs, so restoring a value
                    // records no new undo step. The other property setters follow the same
                    // pattern.
                    if (!InUndoRedo) {
                        SetChanging("RecipePath");
                    }
                    _RecipePath = value;
                    SetChanged("RecipePath");
                }
            }
        }

        [DataMember(Name="SaveMode")]
        private RecipeSaveMode _RecipeSaveMode;

        /// <summary>
        /// Gets or sets the save mode.
        /// </summary>
        /// <value>The save mode.</value>
        public RecipeSaveMode SaveMode {
            get { return _RecipeSaveMode; }
            set {
                if (_RecipeSaveMode != value) {
                    if (!InUndoRedo) {
                        SetChanging("SaveMode");
                    }
                    _RecipeSaveMode = value;
                    SetChanged("SaveMode");
                }
            }
        }

        /// <summary>
        /// Trigger Save
        /// </summary>
        [DataMember(Name="TriggerSave")]
        private string _TriggerSave;

        /// <summary>
        /// Gets or sets the trigger save.
        /// </summary>
        /// <value>The trigger save.</value>
        public string TriggerSave {
            get {
                return _TriggerSave;
            }
            set {
                if (_TriggerSave != value) {
                    if (!InUndoRedo) {
                        SetChanging("TriggerSave");
                    }
                    _TriggerSave = value;
                    SetChanged("TriggerSave");
                }
            }
        }

        /// <summary>
        /// Trigger Load
        /// </summary>
        [DataMember(Name="TriggerLoad")]
        private string _TriggerLoad;

        /// <summary>
        /// Gets or sets the trigger load.
        /// </summary>
        /// <value>The trigger load.</value>
        public string TriggerLoad {
            get {
                return _TriggerLoad;
            }
            set {
                if (_TriggerLoad != value) {
                    if (!InUndoRedo) {
                        SetChanging("TriggerLoad");
                    }
                    _TriggerLoad = value;
                    SetChanged("TriggerLoad");
                }
            }
        }

        /// <summary>
        /// Relative Path
        /// </summary>
        [DataMember(Name="RelativePath")]
        private bool _RelativePath;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is relative path.
        /// </summary>
        /// <value><c>true</c> if this instance is relative path; otherwise, <c>false</c>.</value>
        public bool IsRelativePath {
            get { return _RelativePath; }
            set {
                if (_RelativePath != value) {
                    // During undo or redo the path is not converted, because the path itself is
                    // restored as its own recorded change. Converting it here as well would
                    // convert it twice.
                    if (InUndoRedo) {
                        _RelativePath = value;
                        SetChanged("RelativePath");
                        return;
                    }
                    Events.RaiseBeginPropertiesChanged(true);
                    SetChanging("RelativePath");
                    _RelativePath = value;
                    // The path is rewritten between SetChanging and SetChanged, inside the
                    // Begin/End properties-changed pair, so the mode flag and the converted path
                    // are recorded together as one change for undo.
                    RecipePath = Paths.ChangePathMode(RecipePath, Folder, _RelativePath);
                    SetChanged("RelativePath");
                    Events.RaiseEndPropertiesChanged(true);
                }
            }
        }

        [DataMember(Name = "TypeIndex")]
        private int _TypeIndex;

        /// <summary>
        /// Gets or sets the type index.
        /// </summary>
        /// <value>The type index.</value>
        public int TypeIndex {
            get { return _TypeIndex; }
            set {
                if (_TypeIndex != value) {
                    if (!InUndoRedo) {
                        SetChanging("TypeIndex");
                    }
                    _TypeIndex = value;
                    SetChanged("TypeIndex");
                }
            }
        }

        /// <summary>
        /// Smart configuration
        /// </summary>

        [DataMember(Name = "SmartConfig")]
        private SmartConfig _SmartConfig;

        /// <summary>
        /// Gets or sets the smart configuration.
        /// </summary>
        /// <value>The smart configuration.</value>
        public Objects.Properties.SmartConfig SmartConfig {
            get { return _SmartConfig; }
            set {
                // This compares references, so assigning a different instance with the same
                // contents still counts as a change.
                if (_SmartConfig != value) {
                    if (!InUndoRedo) {
                        SetChanging("SmartConfig");
                    }
                    _SmartConfig = value; 
                    
                    SetChanged("SmartConfig");
                }
            }
        }

        /// <summary>
        /// Collection Recipe Items for Display
        /// </summary>
        private PHIObservableCollectionWpf<RcpItem> _RecipeViewItems;

        /// <summary>
        /// Gets or sets the Recipe View Items.
        /// </summary>
        /// <value>The recipe view items.</value>
        public PHIObservableCollectionWpf<RcpItem> RecipeViewItems {
            // The collection is created on first access from the RecipeItems present at that
            // moment. Replacing RecipeItems afterwards does not rebuild it; only Save copies back,
            // in the opposite direction.
            get { return  _RecipeViewItems ?? (_RecipeViewItems = new PHIObservableCollectionWpf<RcpItem>(RecipeItems)); }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override void Save() {
            // If the view collection was never created, nothing can have been edited through it,
            // and RecipeItems is saved as it stands.
            if (_RecipeViewItems == null) {
                base.Save();
                return;
            }
            // Edits made through the view collection are copied back into a new list before the
            // base save, so the list that is saved matches what the view shows.
            RecipeItems =  new List<RcpItem>(RecipeViewItems);            
            base.Save();
        }


        /// <summary>
        /// Gets the extension.
        /// </summary>
        /// <value>The extension.</value>
        protected override string Extension {
            // The extension is given without a leading dot.
            get { return "rcp"; }
        }

        /// <summary>
        /// Gets the load result.
        /// </summary>
        /// <value>The load result.</value>
        public Boolean? LoadResult {
            // Null means no load has produced a result yet.
            get {
                return _LoadOk;
            }
        }

        /// <summary>
        /// Gets the save result.
        /// </summary>
        /// <value>The save result.</value>
        public Boolean? SaveResult {
            // Null means no save has produced a result yet.
            get {
                return _SaveOk;
            }
        }

        /// <summary>
        /// Backfield for in undo-redo
        /// </summary>
        private bool _InUndoRedo;

        /// <summary>
        /// Gets or sets a value indicating whether the recipe document is in an undo-redo action.
        /// </summary>
        /// <value><c>true</c> if [in undo redo]; otherwise, <c>false</c>.</value>
        public bool InUndoRedo {
            get { return _InUndoRedo; }
            // While this is true, the property setters skip SetChanging, so the caller must clear
            // it after the undo or redo step completes.
            set { _InUndoRedo = value; }
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="s">The s.</param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext s) {
            // Documents saved without these members deserialize them as null. They are given
            // defaults here so that later code can rely on a settings block and non-null trigger
            // strings. The fields are assigned directly, so no change is recorded.
            if (SmartConfig == null) {
                _SmartConfig = new SmartConfig(true);
            }
            if(TriggerSave == null) {
                _TriggerSave = "";
            }
            if (TriggerLoad == null) {

                _TriggerLoad = "";
            }
        }

        /// <summary>
        /// Saves the recipe to the recipe path.
        /// </summary>
        public void SaveRecipe() {
            // Saves to the current RecipePath, which may be relative or absolute depending on
            // IsRelativePath.
            SaveRecipe(RecipePath);
        }
    }
}
