using ConfigSuite.Internationalization;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics
{
    /// <summary>
    /// Description d'une variable
    /// </summary>
    public class VariableItem
    {
        /// <summary>
        /// Position dans la chaîne
        /// </summary>
        protected int _pos = 0;
        /// <summary>
        /// nom de la variable
        /// </summary>
        protected string _variable = null;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="tag">nom de la variable</param>
        /// <param name="pos">Position dans la chaîne</param>
        public VariableItem(string tag, int pos)
        {
            this._pos = pos;
            this._variable = tag;
        }

        public string Variable { get { return this._variable; } }
        /// <summary>
        /// Position dans la chaîne
        /// </summary>
        public int Position { get { return this._pos; } }
    }


    /// <summary>
    /// Classe contenant des formules sous forme d'expressions
    /// </summary>
    [DataContract(Name = "GVideoBrowser", Namespace = "Graphics")]
    public class GVideoBrowser : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        /// <summary>
        /// Formule (nom du fichier) 
        /// </summary>
        GExpr srcFile;

        /// <summary>
        /// Indique si on utilise la variable source pour cette valeur
        /// </summary>
        bool srcSourceEnabled = false;

        /// <summary>
        /// Formule (nom du fichier) 
        /// </summary>
        [DataMember(Name = "SourceFile", Order = 1)]
        public GExpr SourceFile
        {
            // Returns the same GExpr instance, so callers that change its Expression change this
            // object without going through the setter.
            get { return srcFile; }
            set
            {
                // Assigning a value equal to the current one raises no notification.
                if (srcFile != value)
                {
                    // Outside undo/redo, SetChanging is raised before the field is replaced, so
                    // listeners see the old value first. During undo/redo only SetChanged is
                    // raised.
                    if (InUndoRedo == false)
                        SetChanging("SourceFile");
                    srcFile = value;
                    SetChanged("SourceFile");
                }
            }
        }
        /// <summary>
        /// The full path of the video file (the text of SourceFile, which Config fills from the
        /// file dialog).
        /// </summary>
        public string CompleteFileName
        {
            get { return srcFile?.Expression; }
            set { SourceFile.Expression = value; }
        }

        /// <summary>
        /// Indique si on utilise la variable source pour cette valeur
        /// </summary>
        [DataMember(Name = "SrcEnabled")]
        public bool SrcEnabled
        {
            get { return srcSourceEnabled; }
            set
            {
                // Unlike SourceFile, this setter never calls SetChanging, even outside undo/redo.
                if (srcSourceEnabled != value)
                {
                    srcSourceEnabled = value;
                    SetChanged("SrcEnabled");
                }
            }
        }

        #region Methods

        /// <summary>
        /// Méthode appelée pour éditer le contenu de la classe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void Config(object sender, EventArgs e)
        {
            // A non-null sender opens the file picker. A null sender clears the path to an empty
            // expression.
            if (sender != null)
            {
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                dlg.CheckPathExists = true;
                dlg.Filter = StringTable.VideoFilter;
                dlg.CheckFileExists = true;
                // Cancelling the dialog leaves the path and Changed untouched.
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Changed stays true only while the new path is written and is reset to false
                    // afterwards.
                    Changed = true;
                    // The file name is passed as propertyName, which SetValue does not read. With
                    // this as newValue, SetValue copies this object's own expression onto itself.
                    SetValue(this, dlg.FileName);
                    SourceFile.Expression = dlg.FileName;
                    Changed = false;
                }
            }
            else
            {
                Changed = true;
                SourceFile.Expression = "";
                SetValue(this, this.SourceFile.Expression);
                Changed = false;
            }
        }

        /// <summary>
        /// Copie de la donnée courante dans un nouvel objet
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The constructor gives the copy its own GExpr with the default settings.
            GVideoBrowser gvVal = new GVideoBrowser();
            // Only the expression text and SrcEnabled are copied. IsCommonPropertyEqual keeps its
            // default in the copy.
            gvVal.SourceFile.Expression = this.SourceFile.Expression.Clone() as string;
            gvVal.srcSourceEnabled = this.srcSourceEnabled;
            return gvVal;
        }

        /// <summary>
        /// Comparaison de l'objet avec un autre objet
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // The result is only 0 (equal) or 1 and is never negative, so it tests equality rather
            // than ordering. A null or a different type gives 1.
            GVideoBrowser fc = obj as GVideoBrowser;
            if (fc == null)
                return 1;
            if (fc.SourceFile.CompareTo(this.SourceFile) == 0)
                return 0;
            return 1;
        }

        /// <summary>
        /// Définition d'une nouvelle valeur pour la classe courante
        /// </summary>
        /// <param name="newValue">nouvelle valeur</param>
        /// <param name="propertyName">Nom de la propriété associée</param>
        public void SetValue(object newValue, string propertyName)
        {
            // propertyName is never read. A value that is not a GVideoBrowser, or whose SourceFile
            // is null, changes nothing.
            GVideoBrowser gt = newValue as GVideoBrowser;
            if (gt != null)
            {
                if (gt.SourceFile != null)
                    this.SourceFile.Expression = gt.SourceFile.Expression;
            }
        }

        /// <summary>
        /// Indique si il s'agit du même type d'objet graphique (true) que précedemment (false), si on clone l'objet, il sera forcément de même type que le précédent (if id false, then useless to update the source object... it will be overidded by cloning values)
        /// </summary>
        bool isCommonPropertyEqual = true;

        /// <summary>
        /// Indique si il s'agit du même type d'objet graphique (true) que précedemment (false), si on clone l'objet, il sera forcément de même type que le précédent (if id false, then useless to update the source object... it will be overidded by cloning values)
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return isCommonPropertyEqual; }
            set
            {
                if (isCommonPropertyEqual != value)
                {
                    isCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        /// <summary>
        /// Left empty, so no validation events are copied to the target.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {

        }

        [Browsable(false)]
        public bool HasError
        {
            get
            {
                // Always false, and Validate always returns true, so this property never reports
                // an error.
                return false;
            }
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public GVideoBrowser()
        {
            // The field is set first because the lines below read it through the SourceFile
            // getter.
            srcFile = new GExpr();
            SourceFile.PropertyName = "SourceFile";
            // The path may use double tag identifiers and string constants but not numeric
            // constants.
            SourceFile.AcceptDoubleTagIdentifier = true;
            SourceFile.AcceptStringConstants = true;
            SourceFile.AcceptNumericConstants = false;
            // A new object starts with an empty path.
            SourceFile.Expression = "";
            isCommonPropertyEqual = true;
        }

        private bool disposed = false;

        protected override void Dispose(bool disposing)
        {
            // A second call returns here, so the base Dispose runs only once.
            if (disposed)
                return;
            if (disposing)
            {
                // SourceFile returns null after disposal, and members that read
                // SourceFile.Expression will then fail.
                this.srcFile = null;
            }
            base.Dispose(disposing);
            disposed = true;
        }
    }
}
