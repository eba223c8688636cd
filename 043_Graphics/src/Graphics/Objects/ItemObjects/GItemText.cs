/*
 * Models a text cell that holds a font format, a text expression, a background expression and a
 * list of dynamic colour entries, and shows it as a WPF TextBox in the editor. The same state is
 * also exported as HTML inputs and JavaScript for a MultiTagViewer table. Change notifications
 * from the three child objects are mapped to the property names "Format", "Expression" and
 * "Background". At runtime they are marshalled through the dispatcher; otherwise they are applied
 * at once. LoadContainer and SetNotificationChange wire the children to this item, CleanContainer
 * and Dispose unwire them, and deserialization callbacks rebuild any children that were not
 * stored.
 */
using Editors;
using ScottPlot;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Kernel.Tag;
using Kernel.Engine;
using Graphics;
using Kernel.Logic;
using WPFHelpers.Compilers;
using WPFHelpers.Controls;
using Editors.Controls;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Exceptions;
using Graphics.Objects.Properties;

namespace Graphics.Objects.ItemObjects
{
    [DataContract(Name = "GItemText", Namespace = "Graphics.Objects.ItemObjects")]
    public class GItemText : AbstractItemGraphicObject
    {
        /// <summary>
        /// Formatação dos textos
        /// </summary>
        [DataMember(Name = "Format")]
        private GFont fFormat;
        /// <summary>
        /// Valor do texto
        /// </summary>
        [DataMember(Name = "Expression")]
        private GItemExpr fText;
        /// <summary>
        /// Cor do fundo
        /// </summary>
        [DataMember(Name = "Background", IsRequired = false)]
        private GItemExpr fTextBackground;

        /// <summary>
        /// Fundo dinâmico
        /// </summary>
        [DataMember(Name = "DynamicColor", IsRequired = false)]
        private List<DynamicColorColumns> fDynamicColor;

        /// <summary>
        /// Cores dinâmica habilitada
        /// </summary>
        [DataMember(Name = "IsDynamic")]
        private bool fIsDynamic;

        /// <summary>
        /// Flag que informa se a coluna selecionada é a coluna padrão
        /// </summary>
        public bool WasDefaulColumn;

        #region Variáveis Privadas
        /// <summary>
        /// Editor TextBox built by CreateComponent and kept for reuse.
        /// PropagateChangeToObjectContainer reloads the format into it.
        /// </summary>
        private TextBox txt_Text;
        /// <summary>
        /// Set at the end of Dispose so that later calls return at once.
        /// </summary>
        private bool fDisposed;
        #endregion

        #region Variáveis Constantes
        public const string TextText = "Text_Text";
        public const string TextBackground = "Text_Background";

        public const string TextDynamicColors = "Text_DynamicColors";
        #endregion

        #region Construtor
        /// <summary>
        /// A new item starts with empty children and an empty colour list. Deserialization does not
        /// run this constructor, so OnDeserialized recreates any member that was not stored.
        /// </summary>
        public GItemText()
        {
            fFormat = new GFont();
            fText = new GItemExpr();
            fTextBackground = new GItemExpr();
            fDynamicColor = new List<DynamicColorColumns>();

            // Marks the text expression as language-aware, so it can take per-language dictionary
            // entries.
            if (fText != null)
            {
                fText.HasLanguage = true;
            }
        }
        #endregion

        #region Métodos Protegidos
        /// <summary>
        /// Reuses the TextBox if one exists and reapplies the font format on every call, so
        /// repeated calls return the same control with current formatting.
        /// </summary>
        protected override FrameworkElement CreateComponent()
        {
            if (txt_Text == null)
            {
                txt_Text = new TextBox();
            }

            fFormat.Load(txt_Text);

            return txt_Text;
        }
        #endregion

        #region Propriedades Públicas
        public override EnumLogicalExprItemReferenceType DataSourceType
        {
            get
            {
                return base.DataSourceType;
            }
            set
            {
                // Works only on a real change. A child's reference type is overwritten only when
                // its expression is exactly "val", so derived expressions keep their own type.
                if (DataSourceType != value)
                {
                    base.DataSourceType = value;
                    if (fText.LogicalExpr != null && fText.Expression == "val")
                    {
                        ((GLogicalExprItem)(object)fText.LogicalExpr).ReferenceType = DataSourceType;
                    }
                    if (fTextBackground.LogicalExpr != null && fTextBackground.Expression == "val")
                    {
                        ((GLogicalExprItem)(object)fTextBackground.LogicalExpr).ReferenceType = DataSourceType;
                    }
                }
            }
        }

        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Método responsável por subscrever os itens com a qualidade do item
        /// </summary>
        public override void SubscribeQuality(IEngine e, bool activate,ITagProperty propValue)
        {
                if (propValue != null)
                {
                    ServiceCommonTypes.Tags.TagKey key = propValue.Tag as ServiceCommonTypes.Tags.TagKey;

                    if (key != null)
                    {
                        fText.PropQualityName = key.Name;
                    }
                }

                fText.SubscribeQualities(e, activate);
        }
        #endregion

        public override void LoadContainer()
        {
            // On the thread named "SaveHTMLThread", no container wiring is done, including the
            // base class part.
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();

            if (fText != null)
            {
                // Gives the text expression a back-reference to this item, and aligns a plain
                // "val" expression with the current DataSourceType, as the setter does.
                fText.Container = this;

                if (fText.LogicalExpr != null)
                {
                    if (fText.Expression == "val")
                    {
                        ((GLogicalExprItem)(object)fText.LogicalExpr).ReferenceType = DataSourceType;
                    }
                }
            }

            if (fTextBackground != null)
            {
                fTextBackground.Container = this;

                if (fTextBackground.LogicalExpr != null)
                {
                    if (fTextBackground.Expression == "val")
                    {
                        ((GLogicalExprItem)(object)fTextBackground.LogicalExpr).ReferenceType = DataSourceType;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes LoadContainer by clearing both expressions' back-references after the base
        /// cleanup.
        /// </summary>
        public override void CleanContainer()
        {
            base.CleanContainer();

            if (fText != null)
            {
                fText.Container = null;
            }

            if (fTextBackground != null)
            {
                fTextBackground.Container = null;
            }
        }

        /// <summary>
        /// Propriedade que informa os gadgets que utilizam essa classe para
        /// customização.
        /// </summary>
        public override string ObjectType
        {
            get
            {
                return ConfigSuite.Internationalization.StringTable.ItemObject_Text;
            }
        }

        /// <summary>
        /// Formatação da fonte
        /// </summary>
        public GFont Format { get { return fFormat; } protected set { fFormat = value; } }

        /// <summary>
        /// Expressão para cor de fundo
        /// </summary>
        public GItemExpr Background
        {
            get
            {
                // InitExpr is called on every read, so callers never get an uninitialised
                // background expression. The same holds for Text below.
                InitExpr(fTextBackground);

                return fTextBackground;
            }
            protected set { fTextBackground = value; }
        }

        /// <summary>
        /// Lista de cores dinâmicas
        /// </summary>
        public List<DynamicColorColumns> DynamicColor
        {
            get { return fDynamicColor; }
        }

        /// <summary>
        /// Flag para informar se a propriedade de cores
        /// dinâmicas esta habilitada
        /// </summary>
        public bool IsDynamic
        {
            get { return fIsDynamic; }
            set
            {
                fIsDynamic = value;
            }
        }

        /// <summary>
        /// Expressão com o texto
        /// </summary>
        public GItemExpr Text
        {
            get
            {
                InitExpr(fText);

                return fText;
            }
            protected set { fText = value; }
        }

        #region Cloning

        /// <summary>
        /// Format, Text and Background are cloned through their getters, so InitExpr runs on the
        /// source expressions first.
        /// </summary>
        public override object Clone()
        {
            GItemText n = (GItemText)base.Clone();

            // Format, text and background are deep copied.
            n.Format = this.Format.Clone() as GFont;

            n.Text = this.Text.Clone() as GItemExpr;

            n.Background = this.Background.Clone() as GItemExpr;

            // Colour entries are copied only while dynamic colours are enabled. Each entry is
            // added as it is rather than cloned.
            if (IsDynamic)
            {
                foreach (DynamicColorColumns c in this.DynamicColor)
                {
                    //não gerar referencia entre os objetos usando clone
                    n.DynamicColor.Add(c);
                }
            }

            return n;
        }
        #endregion

        /// <summary>
        /// Verifica se a lista de propriedades dinâmicas é igual a atual.
        /// </summary>
        /// <param name="comparable">Lista de comparação</param>
        public bool IsEqualDynamicColor(List<DynamicColorColumns> comparable)
        {
            if (DynamicColor.Count != comparable.Count)
                return false;

            for (int i = 0; i < comparable.Count; i++)
            {
                if (comparable[i].CompareTo(DynamicColor[i]) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Método que atualiza o dicionario de textos de acordo com as configurações do projeto.
        /// </summary>
        public override void UpdateLanguageDictionary()
        {
            // Only the text expression has a language dictionary; the background expression is not
            // updated.
            if (fText != null)
            {
                fText.UpdateLanguageDictionary();
            }
        }

        #region ISerializable Member
        /// <summary>
        /// Runs after the data contract serializer fills the fields. Members that were absent from
        /// the stored data are still null at this point and are recreated here.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            if (fText == null)
            {
                fText = new GItemExpr();
            }

            // Text settings are reapplied on every load, whatever was stored, and reserved words
            // are always accepted.
            fText.PropertyName = ConfigSuite.Internationalization.StringTable.DisplayName_Expression;
            InitExpr(fText);
            fText.AcceptReservedWords = true;

            // Language flags are set only outside runtime. With languages enabled, the logical
            // expression is no longer treated as a string constant.
            if (!Program.IsRuntime)
            {
                fText.HasLanguage = true;

                if (fText.LogicalExpr != null)
                {
                    fText.LogicalExpr.HasLanguage = true;

                    if (LanguageHelper.IsLanguageEnabled)
                    {
                        fText.LogicalExpr.IsStringConstant = false;
                    }
                }
            }

            if (fTextBackground == null)
            {
                fTextBackground = new GItemExpr();
            }

            if (fDynamicColor == null)
            {
                fDynamicColor = new List<DynamicColorColumns>();
            }

            // The background expression is initialised here only when dynamic colours are on;
            // otherwise the Background getter initialises it when it is first read.
            if (IsDynamic)
            {
                InitExpr(fTextBackground);
            }

            if (!Program.IsRuntime)
            {
                // Reads Component outside runtime only for the side effects of its getter.
                _ = Component;
            }
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            WasDefaulColumn = false;
        }
        #endregion

        #region Métodos para tratamento de evento

        /// <summary>
        /// Método responsável pelo tratamento delegado acionado
        /// quando a propriedade do objeto se altera.
        /// </summary>
        /// <param name="obj">Objeto que comunicou a alteração</param>
        /// <param name="e">Argumentos de comunicação</param>
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // Compares against the public getters, which call InitExpr, and maps each child to the
            // property name used in the change notification. Any other sender goes to the base
            // class.
            if (obj == Format)
            {
                SetChanging("Format");
                return;
            }
            else if (obj == Text)
            {
                SetChanging("Expression");
                return;
            }
            else if (obj == Background)
            {
                SetChanging("Background");
                return;
            }
            base.ProcessPropertyChanging(obj, e);
        }

        /// <summary>
        /// Método responsável pelo tratamento delegado acionado
        /// quando a propriedade do objeto se altera.
        /// </summary>
        /// <param name="obj">Objeto que comunicou a alteração</param>
        /// <param name="e">Argumentos de comunicação</param>
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // Captures owner, sender and arguments so the deferred call below has them when the
            // dispatcher runs it.
            PropertyChangeState ph = new PropertyChangeState();
            ph.owner = this;
            ph.sender = obj;
            ph.changeArgs = e;
            if (Program.IsRuntime)
            {
                // At runtime the change is queued on the item's dispatcher with BeginInvoke and
                // handled later on that thread. If no dispatcher is set, the change is not
                // propagated.
                if (DispatcherObject != null)
                {
                    ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(ph.InvokeHandleChangedProperty),new object[] {});
                }
            }
            else
            {
                PropagateChangeToObjectContainer(ph.sender, ph.changeArgs);
            }
        }

        /// <summary>
        /// Holds what one deferred PropagateChangeToObjectContainer call needs, so a parameterless
        /// Action can be sent to the dispatcher.
        /// </summary>
        private class PropertyChangeState
        {
            public GItemText owner;
            public object sender;
            public PropertyChangedEventArgs changeArgs;
            public void InvokeHandleChangedProperty()
            {
                owner.PropagateChangeToObjectContainer(sender, changeArgs);
            }
        }

        /// <summary>
        /// Maps a child's notification to this item's property name by reference identity with the
        /// fields. A format change also reloads the font into the editor TextBox. A text change
        /// whose property is "AcceptReservedWords" skips the "Expression" branch and goes to the
        /// base handler instead.
        /// </summary>
        void PropagateChangeToObjectContainer(object obj, PropertyChangedEventArgs e)
        {
            if (obj == fTextBackground)
            {
                base.SetChanged("Background");
            }
            else if (obj == fFormat)
            {
                fFormat.Load(txt_Text);
                base.SetChanged("Format");
            }
            else if (obj == fText && e.PropertyName != "AcceptReservedWords")
            {
                base.SetChanged("Expression");
            }
            else
            {
                base.ProcessPropertyChanged(obj, e);
            }
        }

        public override bool SetNotificationChange()
        {
            // The base registration always runs. While the logical compiler validates the
            // application, the children get no handlers.
            base.SetNotificationChange();

            if (LogicalCompiler.ValidatingApplication)
            {
                    return true;
            }

            fFormat.RegisterOnPropertyChanged(ProcessPropertyChanged);
            fText.RegisterOnPropertyChanged(ProcessPropertyChanged);
            fTextBackground.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // Changing handlers are added only in design mode and only when the item is not yet
            // subscribed. Changed handlers are registered on every call.
            if (!IsSubscribed && !Program.IsRuntime)
            {
                fFormat.RegisterOnPropertyChanging(ProcessPropertyChanging);
                fText.RegisterOnPropertyChanging(ProcessPropertyChanging);
                fTextBackground.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            return true;
        }

        /// <summary>
        /// Forwards the accept-value handler to both expressions. The format has no expression, so
        /// it is skipped.
        /// </summary>
        public override void SetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            fText.RegisterOnAcceptExpressionValueEvent(handler);
            fTextBackground.RegisterOnAcceptExpressionValueEvent(handler);
        }

        public override void UnsetItemsExprNotificationChanges(AcceptExpressionValueHandler handler)
        {
            fText.UnregisterOnAcceptExpressionValueEvent(handler);
            fTextBackground.UnregisterOnAcceptExpressionValueEvent(handler);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Returns only 0 or 1, so the result means equal or not equal and gives no ordering. A
        /// null argument or a non-GItemText gives 1, and the first differing part ends the
        /// comparison.
        /// </summary>
        public override int CompareTo(object obj)
        {
            GItemText other = obj as GItemText;

            if (other == null)
            {
                return 1;
            }

            if (base.CompareTo(other) != 0)
            {
                return 1;
            }

            if (other.Format.CompareTo(Format) != 0)
            {
                return 1;
            }

            if (other.Text.CompareTo(Text) != 0)
            {
                return 1;
            }
            
            if (other.Background.CompareTo(Background) != 0)
            {
                return 1;
            }

            return 0;
        }

        #endregion

        public override string GetMtvItemLanguage()
        {
            // Gives the raw expression text only when languages are enabled and the text contains
            // neither "val" nor "index". Matching is by substring, so an expression such as
            // "interval" also gives an empty string.
            if (LanguageHelper.IsLanguageEnabled && Text != null)
            {
                if (Text.Expr.Contains("val"))
                {
                    return "";
                }
                else if (Text.Expr.Contains("index"))
                {
                    return "";
                }
                else
                {
                    return Text.Expr;
                }
            }

            return "";
        }

        /// <summary>
        /// Retorna o corpo HTML correspondente para esse item de gráfico.
        /// </summary>
        /// <param name="lineIndex">Indice das linhas</param>
        /// <param name="columnIndex">Indice das colunas</param>
        /// <param name="path">Nome do tag</param>
        /// <param name="mtvName">Nome do MTV</param>
        /// <param name="inputEnabled">Habilitar entrada</param>        
        /// <param name="width">Tamanho da largura inicial</param>
        /// <param name="height">Tamanho da altura inicial</param>
        public override string GetHTMLBody(string lineIndex, string columnIndex, string path, string mtvName, bool inputEnabled, double width, double height, string defaultStyle, string fontStyle, bool isMTVModel = false)
        {
            // The base markup is built with isMTVModel forced to false. The input element is then
            // appended after it.
            string html = base.GetHTMLBody(lineIndex, columnIndex, path, mtvName, inputEnabled, width, height, defaultStyle, fontStyle, false);
            string cssClass = string.Concat("Column", columnIndex);
            string read_only = "";
            string txt_width = " width: {0}px; overflow: hidden;";                       
            // Five pixels are taken off the cell width, and a comma decimal separator is turned
            // into a dot for CSS. For example, a width of 120.5 gives "115.5" even when the
            // current culture writes "115,5".
            string customStyle = string.Format(txt_width, (width - 5).ToString().Replace(',', '.'));

            // The input value is chosen in order: a value rewritten by HasIndexExpression, then a
            // script splice when languages are on, then the expression with "@" removed and
            // wrapped in double quotes.
            string val = Text.Expression.Replace("@", "");

            string auxVal = val;

            if (HasIndexExpression(ref auxVal))
            {
                val = auxVal;
            }
            else if (LanguageHelper.IsLanguageEnabled && !Text.Expression.Contains("index") && !Text.Expression.Contains("val"))
            {
                // Closes and reopens a single-quoted script string around a per-column variable.
                // For columnIndex "3" this gives "' + mtvColItem3 + '".
                val = "' + mtvColItem" + columnIndex + " + '";
            }
            else
            {
                val = "\"" + val + "\"";
            }

            string tagAttribute = GetHTMLTag(path, isMTVModel);

            if (inputEnabled == false)
            {
                read_only = " readonly";
            }

            string is_default = "";
            // In kiosk mode, an editable cell inside a MultiTagViewer opens the virtual keyboard
            // on mouse down, passing the viewer name and the input element.
            if (inputEnabled && ProjectSettingsHandler.KioskMode)
            {
                if (ParentObject != null && ParentObject is MultiTagViewer)
                {
                    is_default = " onmousedown=\"IMultiTagViewer_VirtualKeyboard(\\'" + ParentObject.Name.Text + "\\', this)\"";
                }
            }

            // The tag attribute is placed before propName, and the three style parts are trimmed
            // and joined with single spaces.
            html += "\t\t\t\t\t\t\t\t<input type=\"text\" class=\"" + cssClass +
                                "\" " + tagAttribute + " propName=\"Text\" value=" +
                                val + is_default + " style=\"" + defaultStyle.Trim() +
                                " " + fontStyle.Trim() + " " +
                                customStyle.Trim() + "\"";

            html += read_only + "/>\n";

            return html;
        }

        /// <summary>
        /// Método que retorna o texto de logicas dinâmicas em HTML para
        /// esse componente
        /// </summary>
        /// <param name="columnIndex">Indice da coluna</param>
        /// <param name="property">Tag</param>
        /// <param name="input">Habilitado para ESCRITA</param>
        /// <param name="mtvName">Nome do MTV</param>
        public override string GetHTMLLogics(string columnIndex, ITagProperty property, bool input, GPropBrush textBackground, string mtvName)
        {
            // ParentObject must be a MultiTagViewer here, because both reads cast it with "as" and
            // dereference the result. When a header is shown, the column index is shifted by one.
            int startIndex;
            if ((ParentObject as MultiTagViewer).ShowHeader.Value)
            {
                startIndex = int.Parse(columnIndex) + 1;
            }
            else
            {
                startIndex = int.Parse(columnIndex);
            }

            int aux;
            // When cells are spaced, index n maps to 2n-1, and 0 stays 0. For example, startIndex
            // 3 gives aux 5. Without spacing, aux equals startIndex.
            if ((ParentObject as MultiTagViewer).SpaceBetweenCells.Value > 0)
            {
                if (startIndex > 0)
                {
                    aux = startIndex + (startIndex - 1);
                }
                else
                {
                    aux = 0;
                }
            }
            else
            {
                aux = startIndex;
            }

            string c = base.GetHTMLLogics(columnIndex, property, input, textBackground, mtvName);
            string component = "Column" + columnIndex;
            string changedName = mtvName + "_" + component;

            // For editable cells, the script handles both a change event and an Enter key press
            // (keyCode 13) on the column's input. Each stores the cell in currentCell before the
            // write, and the Enter handler returns false.
            if (input)
            {
                c += "\t\t$('#tbl" + mtvName + "').on('change', 'tbody > tr > ." + component + " > div > input', function(e)\n";
                c += "\t\t{\n";

                MultiTagViewer viewer = ParentObject as MultiTagViewer;
                if (viewer != null)
                {
                    c += "\t\t\t" + mtvName + ".currentCell = this;\n";
                    // On change, as on Enter below, the e-signature window is asked for whenever
                    // the viewer has an e-signature, in kiosk mode too.
                    if (viewer.Esign.HasEsign)
                    {
                        // With an e-signature, the write is passed to ShowEsignWindow, which is
                        // given the name of the _Changed callback. Without one, _Changed(true)
                        // writes at once.
                        c += "\t\t\tShowEsignWindow('" + viewer.ParentName + "','" + viewer.Name.Text + "', '" + changedName + "_Changed');\n";
                    }
                    else
                    {
                        c += "\t\t\t" + changedName + "_Changed(true);\n";
                    }
                    c += "\t\t});\n";

                    c += "\t\t$('#tbl" + mtvName + "').on('keypress', 'tbody > tr > ." + component + " > div > input', function(e)\n";
                    c += "\t\t{\n";
                    c += "\t\t\tif (e.keyCode == 13) {\n";
                    c += "\t\t\t\t" + mtvName + ".currentCell = this;\n";
                    if (viewer.Esign.HasEsign)
                    {
                        c += "\t\t\t\tShowEsignWindow('" + viewer.ParentName + "','" + viewer.Name.Text + "', '" + changedName + "_Changed');\n";
                    }
                    else
                    {
                        c += "\t\t\t\t" + changedName + "_Changed(true);\n";
                    }
                    c += "\t\t\t\treturn false;\n";
                    c += "\t\t\t}\n";
                    c += "\t\t});\n";

                    // The callback reads the cell's tag attribute as "name;index" and writes the
                    // cell's value to that tag. When called with false, it restores the cell from
                    // ScriptTagValues. Either way it clears currentCell afterwards.
                    c += "\t\tfunction " + changedName + "_Changed(canWrite) {\n";
                    c += "\t\t\tvar cell = " + mtvName + ".currentCell;\n";
                    c += "\t\t\tvar tag = cell.getAttribute('tag');\n";
                    c += "\t\t\tif(canWrite) {\n";
                    c += "\t\t\t\tvar tagAttr = tag.split(';');\n";
                    c += "\t\t\t\tDirectWriteTag(tagAttr[0], tagAttr[1], cell.value);\n";
                    c += "\t\t\t} else { \n";
                    c += "\t\t\t\tcell.value = ScriptTagValues[GetKey(tag)];\n";
                    c += "\t\t\t}\n";
                    c += "\t\t\t" + mtvName + ".currentCell = undefined;\n";
                    c += "\t\t}\n";
                }
            }

            // The text update function is always emitted and calls UpdateColumnValue with the
            // mapped column index and mode 0.
            string textFunction = "Expr_" + changedName + "_Text";
            string textScript = "\t\tfunction " + textFunction + "(lineName)\n\t\t{\n";
            textScript += "\t\t\t" + mtvName + ".UpdateColumnValue(" + aux.ToString() + ",lineName,0);\n";
            textScript += "\t\t}\n";
            c += textScript;

            // Dynamic background code is added only when dynamic colours are on and the background
            // expression is not empty.
            if (!IsDynamic || string.IsNullOrEmpty(textBackground.Expression.Expression))
            {
                return c;
            }

            string auxVal = "";

            if (textBackground.Expression.Expression == "val")
            {
                if (property != null)
                {
                    // For a "val" background, the key is the tag name and property index joined by
                    // ';'. With no property, auxVal stays empty and the "val" case emits no colour
                    // code.
                    auxVal = ((Kernel.Tag.ITag)property.Tag).Name.Value + ";" + property.Index;
                }
            }
            else if (textBackground.Expression.Expression != "index")
            {
                // For expressions other than "val" and "index", auxVal is set to whatever Parse
                // writes to its out parameter.
                ParentDocument.Parse("var a = " + textBackground.Expression.Expression + ";", out auxVal, false, false).TrimEnd('\n');
            }

            string l = "";
            string m = "";
            string o = "";

            // A non-empty auxVal produces a per-line function. An "index" background instead
            // produces code run once on document ready.
            if (!string.IsNullOrEmpty(auxVal))
            {
                o = "\t\tfunction Expr_" + changedName + "_DynColor(lineName)\n\t\t{\n";
                o += "\t\t\tvar keys = new Array();\n\t\t\tvar colors = new Array();\n";

                // Slot 0 always holds "_default_". Its colour comes from the first entry whose
                // value is "_default_", or from the background's selected brush if no entry has
                // that value.
                bool hasDefault = false;
                for (int t = 0; t < textBackground.DynamicColors.Count; t++)
                {
                    if (textBackground.DynamicColors[t].Value == "_default_")
                    {
                        l += "\t\t\tkeys[0] = \"_default_\";\n";
                        m += "\t\t\tcolors[0] = \"" + textBackground.GetSelectedColorHexaWithOpacity(textBackground.DynamicColors[t].Color, textBackground.DynamicColors[t].PathPicture, null) + "\";\n";
                        hasDefault = true;
                        break;
                    }
                }

                if (!hasDefault)
                {
                    l += "\t\t\tkeys[0] = \"_default_\";\n";
                    m += "\t\t\tcolors[0] = \"" + textBackground.GetSelectedColorHexaWithOpacity(textBackground.SelectedBrush, textBackground.PathPicture, null) + "\";\n";
                }

                // Entry v goes to slot v+1, and the last entry is skipped when its value is empty.
                // For example, entries "_default_", "1" and "" give keys "_default_", "_default_"
                // and "1" in slots 0 to 2.
                for (int v = 0; v < textBackground.DynamicColors.Count; v++)
                {
                    if (v == textBackground.DynamicColors.Count - 1 && string.IsNullOrEmpty(textBackground.DynamicColors[v].Value))
                    {
                        continue;
                    }
                    l += "\t\t\tkeys[" + (v + 1).ToString() + "] = \"" + textBackground.DynamicColors[v].Value + "\";\n";
                    m += "\t\t\tcolors[" + (v + 1).ToString() + "] = \"" + textBackground.GetSelectedColorHexaWithOpacity(textBackground.DynamicColors[v].Color, textBackground.DynamicColors[v].PathPicture, null) + "\";\n";
                }

                o = o + l + m;
                // Passes the key and colour arrays with mode 7 for the current line.
                o += "\t\t\t" + mtvName + ".UpdateColumnValue(" + aux.ToString() + ",lineName,7,keys,colors);\n";
                o += "\t\t}\n";
            }
            else if (textBackground.Expression.Expression == "index")
            {
                o = "\t\t$(document).ready(function() {\n";
                o += "\t\t\tvar keys = new Array();\n\t\t\tvar colors = new Array();\n";

                // Builds the same keys and colours as the per-line branch, but applies them to the
                // whole column once the page is ready.
                bool hasDefault = false;
                for (int t = 0; t < textBackground.DynamicColors.Count; t++)
                {
                    if (textBackground.DynamicColors[t].Value == "_default_")
                    {
                        l += "\t\t\tkeys[0] = \"_default_\";\n";
                        m += "\t\t\tcolors[0] = \"" + textBackground.GetSelectedColorHexaWithOpacity(textBackground.DynamicColors[t].Color, textBackground.DynamicColors[t].PathPicture, null) + "\";\n";
                        hasDefault = true;
                        break;
                    }
                }

                if (!hasDefault)
                {
                    l += "\t\t\tkeys[0] = \"_default_\";\n";
                    m += "\t\t\tcolors[0] = \"" + textBackground.GetSelectedColorHexaWithOpacity(textBackground.SelectedBrush, textBackground.PathPicture, null) + "\";\n";
                }

                for (int v = 0; v < textBackground.DynamicColors.Count; v++)
                {
                    if (v == textBackground.DynamicColors.Count - 1 && string.IsNullOrEmpty(textBackground.DynamicColors[v].Value))
                    {
                        continue;
                    }
                    l += "\t\t\tkeys[" + (v + 1).ToString() + "] = \"" + textBackground.DynamicColors[v].Value + "\";\n";
                    m += "\t\t\tcolors[" + (v + 1).ToString() + "] = \"" + textBackground.GetSelectedColorHexaWithOpacity(textBackground.DynamicColors[v].Color, textBackground.DynamicColors[v].PathPicture, null) + "\";\n";
                }

                o = o + l + m;
                // Here columnIndex is a string, so it is parsed before adding one: column "2"
                // produces 3.
                o += "\t\t\t" + mtvName + ".UpdateAllColumnRequest(" + (int.Parse(columnIndex) + 1) + ",2,keys,colors);\n";
                o += "\t\t});\n";
            }

            c += o;

            return c;
        }

        #region HTML

        /// <summary>
        /// Gera a parte HTML de inicialização de texto para o objeto
        /// </summary>
        /// <param name="path">Caminho para o tag de inicialização</param>
        public string GetHTMLTag(string path, Boolean isMTVModel = false)
        {
            string buffer = "";
            string propertyName = string.Empty;
            string functionName;
            string txt = "";

            // A plain "val" expression binds the input straight to the tag path.
            if (Text.Expression == "val")
            {
                buffer = path;
            }
            else
            {                    
                // For concatenations that use val, the literal parts are kept with their quotes
                // stripped, and each val becomes the placeholder. For example, "Temp: " + val + "
                // C" gives expr="Temp: {<=val=>} C", with the tag set to the path.
                if (Text.Expression.Contains("val") && Text.Expression.Contains("+"))
                {
                    propertyName = "expr=\"";

                    txt = Text.Expression;

                    if (txt.Trim().StartsWith("val ="))
                    {
                        txt = txt.Replace("val =", "");
                    }

                    string[] values = txt.Split('+');

                    for (int i = 0; i < values.Length; i++)
                    {
                        string value = values[i].Trim();

                        if (value == "val")
                        {
                            propertyName += "{<=val=>}";
                            buffer = path;
                        }
                        else
                        {
                            if (value.StartsWith("\""))
                            {
                                value = value.Substring(1);
                            }
                            if (value.EndsWith("\""))
                            {
                                value = value.Substring(0, value.Length - 1);
                            }
                            propertyName += value;
                        }
                    }

                    propertyName += "\"";
                }
                else if (Text.Expression != "index" && Text.LogicalExpr != null && !string.IsNullOrEmpty(Text.Expression))
                {                    
                    functionName = ((GLogicalExprItem)(object)Text.LogicalExpr).FunctionSignature;

                    if (functionName != null)
                    {
                        functionName = functionName.Substring(functionName.IndexOf(' ')).Trim();

                        string function = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(functionName), true, null);

                        function = RemovePHIFunctionPolymorphism(function);

                        buffer = ParseIndexTag(function);

                        // References to val in the generated function are replaced by a lookup of
                        // the tag's current value in ScriptTagValues.
                        buffer = ParseValTag(buffer, string.Format("ScriptTagValues[GetKey(\\'{0}\\')]", path));
                    }
                }
            }

            if (string.IsNullOrEmpty(buffer))
            {
                return "";
            }

            if ((Text.Expression == "val") || (Text.Expression == "index"))
            {
                // "val" and "index" buffers are only trimmed and have trailing '$' characters
                // removed.
                buffer = buffer.Trim().TrimEnd('$');
            }
            else
            {
                // Generated code is cut down to a bare expression. For example, "return x + 1;\n"
                // becomes "x + 1". Double quotes are then escaped as \' and ".toString()" calls
                // are dropped.
                buffer = buffer.Replace("return ", "");

                while (buffer.EndsWith("\n") || buffer.EndsWith(";"))
                {
                    buffer = buffer.Substring(0, buffer.Length - 1);
                }

                buffer = buffer.Replace("\"", "\\'").Replace(".toString()", "");
            }

            return String.Concat("tag=\"", buffer, "\"", propertyName);
        }
        #endregion

        #region Validation
        public override bool HasError
        {
            get
            {
                //Se o item, o texto ou o fundo tiverem erro
                //propagar o problema para o concatenado
                if (base.HasError)
                    return true;
                else if (fText.HasError)
                    return true;

                // The item reports an error if the base, the text or the background has one.
                return fTextBackground.HasError;
            }
        }
        #endregion

        #region Validate
        public override bool Validate(ref List<Kernel.Messages.MessageData> errors, string propertyName = "", string objectName = "", string fileName = "")
        {
            // The non-short-circuit & runs all three validations, so every error is added to the
            // list even after one fails.
            return fText.Validate(fText.Expression, ref errors, propertyName, objectName, fileName, "") & fTextBackground.Validate(fTextBackground.Expression, ref errors, propertyName, objectName, fileName, "") & base.Validate(ref errors, propertyName, objectName, fileName);
        }
        #endregion


        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing.
            if (fDisposed)
            {
                return;
            }
            if (disposing)
            {
                if (fFormat != null)
                {
                    // Handlers are removed before each child is disposed, so a disposed child no
                    // longer calls back into this item.
                    fFormat.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    fFormat.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    fFormat.Dispose();
                    fFormat = null;
                }
                if (fText != null)
                {
                    fText.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    fText.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    fText.Dispose();
                    fText = null;
                }
                if (fTextBackground != null)
                {
                    fTextBackground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    fTextBackground.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    fTextBackground.Dispose();
                    fTextBackground = null;
                }
                if (fDynamicColor != null)
                {
                    for (int i = 0; i < fDynamicColor.Count; i++)
                    {
                        // Entries are cleared before the list is dropped, but the entries
                        // themselves are not disposed.
                        fDynamicColor[i] = null;
                    }
                    fDynamicColor.Clear();
                    fDynamicColor = null;
                }
                if (txt_Text != null)
                {
                    // Only the reference to the TextBox is dropped here.
                    txt_Text = null;
                }
            }
            base.Dispose(disposing);
            fDisposed = true;
        }

        /// <summary>
        /// Adds the JavaScript function for a computed text expression to the base list. "val",
        /// "index" and empty expressions add nothing.
        /// </summary>
        public override IList<CsToJsObject> CsToJsObjectsList
        {
            get
            {
                List<CsToJsObject> functions = base.CsToJsObjectsList.ToList();

                if ((Text.Expression == "val") || (Text.Expression == "index") || (string.IsNullOrEmpty(Text.Expression)))
                {
                    return functions;
                }
                // A text expression with an error is logged against the document and flags the
                // whole document as having an error. The base list is then returned without the
                // text function.
                if (Text.HasError)
                {
                    AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(new ScriptSyntaxException(string.Format(ConfigSuite.Internationalization.StringTable.HTMLSave_ExprException, ItemName, Text.PropertyName, Text.Error)), ParentDocument);
                    ParentDocument.HasError = true;
                    return functions;
                }

                if (Text.LogicalExpr != null)
                {
                    string code = Text.LogicalExpr.ParsedCode;
                    string errorMsg = "";

                    // The function body comes from the expression text, wrapped as a return
                    // statement. For example, "a + b" becomes "return a + b;" before it is parsed
                    // to JavaScript.
                    code = Text.Expression;

                    if (!code.StartsWith("return"))
                    {
                        code = "return " + Text.Expression;
                    }

                    if (!code.EndsWith(";"))
                    {
                        code += ";";
                    }

                    code = ParentDocument.Parse(code, out errorMsg, false, false); 

                    string functionName = ((GLogicalExprItem)(object)Text.LogicalExpr).FunctionSignature;

                    if (functionName != null)
                    {
                        // The function is named from the signature after its first space, as in
                        // GetHTMLTag. The generated name therefore matches the one that GetHTMLTag
                        // looks up.
                        functionName = functionName.Substring(functionName.IndexOf(' ')).Trim();
                        functions.Add(new CsToJsObject(GenerateCsToJsFunctionName(functionName), code, Text.LogicalExpr.AssignValueToFirstTag, Text.LogicalExpr.RetType));
                    }
                }

                return functions;
            }
        }
    }
}
