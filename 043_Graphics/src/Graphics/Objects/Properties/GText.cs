/*
 * GText is a serializable graphic property that pairs a font (GFont) with a text expression
 * (GExpr) and a second "last valid" expression. It also works out whether the text addresses a
 * tag, a vector of tags or a dynamic vector. The constructor, deserialization and Clone call
 * sub_method to hook this object's handlers onto the child properties. Changes in the children
 * then come back as SetChanging/SetChanged notifications named "Font", "Text" or with a
 * "Font."/"Text." prefix. The tag-addressing flags are recomputed by the same prefix rules in
 * LoadContainer, ProcessPropertyChanged and setExpressionAddressITag. A lazily built WPF TextBlock
 * mirrors the expression and font once requested, and Dispose unhooks and releases the children.
 */
using ConfigSuite;
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Input;


namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Only the DataMember fields are serialized. The TextBlock and the non-data fields start from
    /// their defaults on a deserialized instance, and the constructor does not run there, which is
    /// why OnDeserializedMethod re-hooks the children.
    /// </summary>
    [DataContract(Name = "GText", Namespace = "Graphics.Objects.Properties")]
    public class GText : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region Membri dati
        [DataMember(Name = "Font")]
        private GFont m_Font;
        [DataMember(Name = "Expr")]
        private GExpr m_Expr;
        /// <summary>
        /// Second expression kept beside m_Expr. Its change events reach the same handlers, but the
        /// addressing flags are always computed from m_Expr.
        /// </summary>
        [DataMember(Name = "LastExpr")]
        private GExpr m_LastExpr;
        /// <summary>
        /// The three addressing flags are serialized so they are available before LoadContainer or
        /// a property change recomputes them.
        /// </summary>
        [DataMember(Name = "AddressTag")]
        private Boolean m_bAddressTag;
        [DataMember(Name = "AddressVector")]
        private Boolean m_bAddressVector;
        [DataMember(Name = "IsDynamicVector")]
        private Boolean m_bIsDynamicVector;
        /// <summary>
        /// Created only by the TextBlock getter. While it is null, change detection for "Text"
        /// falls back to previousExpression.
        /// </summary>
        private System.Windows.Controls.TextBlock m_textBlock;
        #endregion
        #region Membri non dati
        /// <summary>
        /// Last expression seen by ProcessPropertyChanged when no TextBlock exists, so "Text" is
        /// raised once per distinct expression value.
        /// </summary>
        private String previousExpression;
        /// <summary>
        /// Gate checked first in ProcessPropertyChanging; while false, no SetChanging notification
        /// is forwarded from the children.
        /// </summary>
        protected Boolean m_bCanProcessPropertyChanging;
        private Boolean m_bIsCommonPropertyEqual;
        /// <summary>
        /// Makes Dispose(bool) run its body at most once.
        /// </summary>
        private Boolean m_bDisposed;
        #endregion

        #region Costruttore
        /// <summary>
        /// The children are created before sub_method because sub_method registers handlers on them
        /// through the Font, Text and LastValidText properties.
        /// </summary>
        public GText() : base()
        {
            m_Font = new GFont();
            m_Expr = new GExpr();
            m_LastExpr = new GExpr();
            sub_method();
            m_bCanProcessPropertyChanging = true;

            // Both expressions may address vectors. OnDeserializedMethod repeats this because the
            // constructor is skipped on deserialization.
            m_Expr.CanAddressVectors = m_LastExpr.CanAddressVectors = true;
            m_bIsCommonPropertyEqual = true;
        }
        #endregion

        /// <summary>
        /// Changing handlers are registered only when the base reports no subscription and the
        /// program is not in runtime mode, while changed handlers are registered in every case.
        /// Each call adds handlers again, so calling it twice on the same children registers them
        /// twice.
        /// </summary>
        private void sub_method()
        {
            if (!this.IsSubscribed && !RuntimeConfiguration.Program.IsRuntime)
            {
                Font.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Text.RegisterOnPropertyChanging(ProcessPropertyChanging);
                LastValidText.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            Font.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Text.RegisterOnPropertyChanged(ProcessPropertyChanged);
            LastValidText.RegisterOnPropertyChanged(ProcessPropertyChanged);
        }

        /// <summary>
        /// Forwards to both expressions only; the font takes no part in quality subscription.
        /// </summary>
        public void SubscribeQualities(IEngine eng, bool activate)
        {
            Text.SubscribeQualities(eng, activate);
            LastValidText.SubscribeQualities(eng, activate);
        }

        #region Metodi privati, protetti, interni

        /// <summary>
        /// A payload without LastExpr leaves LastValidText null, so an empty expression is supplied
        /// before sub_method dereferences it.
        /// </summary>
        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext c)
        {
            if (LastValidText == null)
            {
                LastValidText = new GExpr();
            }

            sub_method();
            LastValidText.CanAddressVectors = true;
            Text.CanAddressVectors = true;
        }
        #region Membri di PreGraphicProperty
        public virtual void LoadContainer(IPropertyContainer container)
        {
            // On the thread named "SaveHTMLThread" the method returns before the containers are
            // assigned, so nothing changes on that thread.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;
            m_Expr.Container = container;
            m_LastExpr.Container = container;

            // Containers are still assigned at runtime; only the classification is skipped.
            if (RuntimeConfiguration.Program.IsRuntime)
                return;

            // An empty expression or missing container clears all three flags, since no tag can be
            // resolved.
            if (string.IsNullOrEmpty(m_Expr.Expression) || m_Expr.Container == null)
            {
                m_bAddressTag = false;
                m_bAddressVector = false;
                m_bIsDynamicVector = false;
                return;
            }

            if (m_Expr.Expression.StartsWith('@'.ToString()))
            {
                GeneralTagEnumerator etEnumerator = new GeneralTagEnumerator(m_Expr.Expression, null);
                if (etEnumerator.MoveNext())
                {
                    var res = etEnumerator.Current.ErrorCode;
                    if (res.Key == EnumTagStringErrors.NoError)
                    {
                        ITypeString tag = etEnumerator.FindTag(etEnumerator.Current);
                        m_bAddressTag = tag != null && !(tag is TagManager);
                        m_bAddressVector = m_bAddressTag && tag is AbstractVector;
                        m_bIsDynamicVector = m_bAddressVector && tag is DynamicVector;
                    }
                }
                // Disposed on every path through the '@' branch, including when MoveNext fails.
                etEnumerator.Dispose();
            }
            else if (m_Expr.Expression.StartsWith('#'.ToString()))
            {
                // With no AbstractGObject container or no parent document, the dictionary stays
                // null and the '#' lookup below reports no tag.
                Dictionary<string, string> expression = null;
                AbstractGObject gObject = m_Expr.Container as AbstractGObject;
                if (gObject != null && gObject.ParentDocument != null)
                    expression = gObject.ParentDocument.ScreenTags.Dic;

                string tagName = m_Expr.Expression;
                tagName = tagName.Remove(0, 1);

                // Only the part before the first dot is looked up. For example,
                // "#Recipe.Step.Name" becomes "Recipe.Step.Name" after the '#' is removed, then
                // "Recipe".
                if (tagName.Contains('.'))
                    tagName = tagName.Substring(0, tagName.IndexOf('.'));

                // This branch sets only AddressTag; the vector flags are left as they were.
                if (expression == null || !expression.ContainsKey(tagName))
                {
                    m_bAddressTag = false;
                }
                else
                {
                    m_bAddressTag = true;
                }
            }
            else
            {
                m_bAddressTag = false;
                m_bAddressVector = false;
                m_bIsDynamicVector = false;
            }
        }

        /// <summary>
        /// Called first by Dispose, while the child properties still exist.
        /// </summary>
        public virtual void CleanContainer()
        {
            m_Expr.Container = null;
            LastValidText.Container = null;
        }
        #endregion
        #endregion
        #region Eventi
        /// <summary>
        /// Metodo chiamato dopo aver cambiato il valore della proprietà
        /// </summary>
        /// <param name="obj">Oggetto la cui proprietà è cambiata</param>
        /// <param name="e">Argomenti dell'evento</param>
        protected virtual void ProcessPropertyChanged(Object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // First raises "Text" if the shown or previously seen text differs from the current
            // expression. This happens for any child's change, font changes included.
            if (m_textBlock != null)
            {
                if (m_textBlock.Text != m_Expr.Expression)
                    SetChanged("Text");
            }
            else if (previousExpression != m_Expr.Expression)
            {
                previousExpression = m_Expr.Expression;
                SetChanged("Text");
            }

            // A font change returns here, so the addressing flags are recomputed only for changes
            // coming from the expressions.
            if (obj == m_Font)
            {
                if (m_textBlock != null)
                {
                    // After the font is reloaded, the text is set to the text plus a space and
                    // then back, so the TextBlock gets two text assignments and ends with the same
                    // text.
                    Font.Load(m_textBlock);
                    m_textBlock.Text += " ";
                    m_textBlock.Text = m_textBlock.Text.Substring(0, m_textBlock.Text.Length - 1);
                    // With a TextBlock present, this notification is raised twice, here and in the
                    // line after the block.
                    SetChanged("Font." + e.PropertyName);
                }
                SetChanged("Font." + e.PropertyName);
                return;
            }

            // At runtime the flags are not recomputed and no "Text." notification is raised for
            // expression changes.
            if (RuntimeConfiguration.Program.IsRuntime)
                return;

            // Same classification rules as LoadContainer. A change in LastValidText also
            // reclassifies m_Expr, because only m_Expr is inspected.
            if (string.IsNullOrEmpty(m_Expr.Expression) || m_Expr.Container == null)
            {
                m_bAddressTag = false;
                m_bAddressVector = false;
                m_bIsDynamicVector = false;
            }
            else if (m_Expr.Expression.StartsWith('@'.ToString()))
            {
                GeneralTagEnumerator etEnumerator = new GeneralTagEnumerator(m_Expr.Expression, null);
                if (etEnumerator.MoveNext())
                {
                    var res = etEnumerator.Current.ErrorCode;
                    if (res.Key == EnumTagStringErrors.NoError)
                    {
                        ITypeString tag = etEnumerator.FindTag(etEnumerator.Current);
                        m_bAddressTag = tag != null && !(tag is TagManager);
                        m_bAddressVector = (m_bAddressTag && tag is AbstractVector) ? true : false;
                        m_bIsDynamicVector = (m_bAddressVector && tag is DynamicVector);
                    }
                }
                etEnumerator.Dispose();
            }
            else if (m_Expr.Expression.StartsWith('#'.ToString()))
            {
                Dictionary<string, string> expression = null;
                AbstractGObject gObject = m_Expr.Container as AbstractGObject;
                if (gObject != null && gObject.ParentDocument != null)
                    expression = gObject.ParentDocument.ScreenTags.Dic;

                string tagname = m_Expr.Expression;
                tagname = tagname.Remove(0, 1);

                if (tagname.Contains('.'))
                    tagname = tagname.Substring(0, tagname.IndexOf('.'));

                if (expression == null || !expression.ContainsKey(tagname))
                {
                    m_bAddressTag = false;
                }
                else
                {
                    m_bAddressTag = true;
                }
            }
            else
            {
                m_bAddressTag = false;
                m_bAddressVector = false;
                m_bIsDynamicVector = false;
            }

            // The notification name combines the child's property, for example "Text.Expression".
            // Writing the expression into the TextBlock afterwards makes the check at the top
            // match on the next call.
            SetChanged("Text." + e.PropertyName);
            if (m_textBlock != null)
                m_textBlock.Text = m_Expr.Expression;
        }
        /// <summary>
        /// Metodo chiamato prima di cambiare il valore della proprietà
        /// </summary>
        /// <param name="obj">Oggetto la cui proprietà sarà cambiata</param>
        /// <param name="e">Argomenti dell'evento</param>
        protected virtual void ProcessPropertyChanging(Object obj, PropertyChangingEventArgs e)
        {
            // Without the gate, every pre-change event from the children would be forwarded as
            // SetChanging.
            if (!m_bCanProcessPropertyChanging)
            {
                return;
            }
            // Once a TextBlock exists, only a property named "Font" maps to "Font". Every other
            // name, including a font child's own property, maps to "Text".
            if (m_textBlock != null)
            {
                if (e.PropertyName == "Font")
                    SetChanging("Font");
                else
                    SetChanging("Text");
                return;
            }

            // Without a TextBlock, any font change maps to "Font". For the expressions, only
            // "Expression" is forwarded and other properties are ignored.
            if (obj == this.Font)
            {
                SetChanging("Font");
                return;
            }

            if (e.PropertyName == "Expression")
            {
                SetChanging("Text");
            }
            return;
        }
        #endregion
        #region Properties
        /// <summary>
        /// TextBlock che rappresenta la statica o dinamica
        /// </summary>
        [Browsable(false)]
        [HideProperty]
        public System.Windows.Controls.TextBlock TextBlock
        {
            // Built once from the current expression and font; later updates reach it through
            // ProcessPropertyChanged. Its existence also switches the change logic in both
            // handlers.
            get
            {
                if (m_textBlock == null)
                {
                    m_textBlock = new System.Windows.Controls.TextBlock();
                    m_textBlock.Text = Text.Expression;
                    Font.Load(m_textBlock);
                }

                return m_textBlock;
            }
        }

        /// <summary>
        /// Restituisce o imposta la stringa visualizzata
        /// </summary>
        [HideProperty]
        [AttributeHelper.AttributeDisplayName("DisplayName_Text")]
        [AttributeHelper.AttributeDescription("Description_Text")]
        public GExpr Text
        {
            get
            {
                return m_Expr;
            }
            // Replaces the instance without moving handlers from the old expression to the new
            // one. Clone calls sub_method after assigning for this reason.
            set
            {
                m_Expr = value;
            }
        }
        /// <summary>
        /// Restituisce o imposta la stringa visualizzata
        /// </summary>
        public GExpr LastValidText
        {
            get
            {
                return m_LastExpr;
            }
            set
            {
                m_LastExpr = value;
            }
        }
        /// <summary>
        /// Restituisce se la proprietà Text punta ad un TAG.
        /// </summary>
        public Boolean AddressTag
        {
            get
            {
                return m_bAddressTag;
            }
        }
        /// <summary>
        /// Restituisce se la proprietà Text punta ad un AbstractVector di TAG.
        /// </summary>
        public Boolean AddressVector
        {
            get
            {
                return m_bAddressVector;
            }
        }
        /// <summary>
        /// Restituisce se la proprietà Text punta ad un DynamicVector di TAG.
        /// </summary>
        public Boolean IsDynamicVector
        {
            get
            {
                return m_bIsDynamicVector;
            }
        }

        /// <summary>
        /// Restituisce o imposta il carattere da usare per disegnare la stringa
        /// </summary>
        [AttributeHelper.AttributeDisplayName("DisplayName_Font")]
        [AttributeHelper.AttributeDescription("Description_Font")]
        public GFont Font
        {
            get
            {
                return m_Font;
            }
            set
            {
                // Reference comparison only. As with Text, handlers stay on the previous font.
                if (m_Font == value)
                    return;
                m_Font = value;
            }
        }
        /// <summary>
        /// Contiene l'eventuale valore dello spacing in formato stringa
        /// </summary>
        [HideProperty]
        [Browsable(false)]
        public String LayoutValue
        {
            // Always null, and the setter discards the assigned value.
            get
            {
                return null;
            }
            set
            {
                
            }
        }

        #endregion
        #region Metodi pubblici
        #region Membri di ICloneable
        /// <summary>
        /// Restituisce una copia dell'istanza corrente
        /// </summary>
        /// <returns>Copia corretta dell'istanza corrente</returns>
        public virtual Object Clone()
        {
            // Creating the runtime type keeps subclasses cloning into their own type; it needs a
            // parameterless constructor. Only Text and Font are copied. The clone gets a fresh
            // empty LastValidText, default flags and no containers. Its constructor already hooked
            // the children it created, so sub_method hooks the copied ones and registers again on
            // LastValidText.
            GText clone = Activator.CreateInstance(this.GetType()) as GText;
            clone.Text = this.Text.Clone() as GExpr;
            clone.Font = this.Font.Clone() as GFont;
            clone.sub_method();
            return clone;
        }
        #endregion

        #region Membri di IComparable
        /// <summary>
        /// Confronta l'istanza corrente ad un'altra istanza
        /// </summary>
        /// <param name="obj">Istanza da comparare</param>
        /// <returns>0 se gli elementi sono uguali, 1 se sono diversi</returns>
        public virtual Int32 CompareTo(Object obj)
        {
            // Returns only 0 (equal text and font) or 1. A null or non-GText argument gives 1, so
            // this is an equality test rather than an ordering.
            GText font = obj as GText;
            if (font == null)
            {
                return 1;
            }
            if (font.Text.CompareTo(Text) != 0)
            {
                return 1;
            }
            if (font.Font.CompareTo(Font) == 0)
            {
                return 0;
            }
            return 1;
        }
        #endregion
        #region Membri di IGraphicProperty
        /// <summary>
        /// Imposta il nuovo valore per la proprietà
        /// </summary>
        /// <param name="newValue">Nuovo valore per la proprietà</param>
        /// <param name="propertyName">Nome della proprietà da modificare</param>
        public virtual void SetValue(Object newValue, string propertyName)
        {
            // A newValue that is not a GText is ignored. "Font" copies only the font and "Text"
            // only the expression. Any other name copies both, passing that name on to each child.
            GText value = newValue as GText;
            if (value != null)
            {
                if (propertyName == "Font")
                {
                    Font.SetValue(value.Font, propertyName);
                    SetChanged("Font");
                    return;
                }
                else if (propertyName == "Text")
                {
                    Text.SetValue(value.Text, propertyName);
                    SetChanged("Text");
                    return;
                }
                else
                {
                    Text.SetValue(value.Text, propertyName);
                    Font.SetValue(value.Font, propertyName);
                    SetChanged("Text");
                    SetChanged("Font");
                    return;
                }
            }
            return;
        }


        /// <summary>
        /// Gets/Sets <see cref="ICommonProperty" /> instance value reporting if it is equal to the others.
        /// It is <see langword="false" /> if it refers to different <see cref="ICommonProperty" /> object equal values, otherwise it is <see langword="true" />.
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get
            {
                return m_bIsCommonPropertyEqual;
            }
            // Raises "IsCommonPropertyEqual" only when the value actually changes.
            set
            {
                if (m_bIsCommonPropertyEqual == value)
                {
                    return;
                }
                m_bIsCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
                return;
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }



        /// <summary>
        /// Restituisce se la proprietà è andata in errore (true se in errore)
        /// </summary>
        [Browsable(false)]
        public bool HasError { get { return m_Expr.HasError; } }

        /// <summary>
        /// The text argument is not used; the current expression is validated, and an empty string
        /// is passed in place of filePath.
        /// </summary>
        public virtual bool Validate(string text, ref List<Kernel.Messages.MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return m_Expr.Validate( m_Expr.Expression, ref errors, propertyName , objectName , fileName , "");
        }

        /// <summary>
        /// Applies the classification without the runtime, empty-expression and container checks of
        /// LoadContainer. With no container, a '#' expression finds no dictionary and sets
        /// AddressTag false. The method ends by clearing AddressesITag on the expression whenever
        /// IsDynamicVector is set.
        /// </summary>
        public void setExpressionAddressITag()
        {
            if (m_Expr.Expression.StartsWith('@'.ToString()))
            {
                GeneralTagEnumerator etEnumerator = new GeneralTagEnumerator(m_Expr.Expression, null);
                if (etEnumerator.MoveNext())
                {
                    var res = etEnumerator.Current.ErrorCode;
                    if (res.Key == EnumTagStringErrors.NoError)
                    {
                        ITypeString tag = etEnumerator.FindTag(etEnumerator.Current);
                        m_bAddressTag = tag != null && !(tag is TagManager);
                        m_bAddressVector = m_bAddressTag && tag is AbstractVector;
                        m_bIsDynamicVector = m_bAddressVector && tag is DynamicVector;
                    }
                }
                etEnumerator.Dispose();
            }
            else if (m_Expr.Expression.StartsWith('#'.ToString()))
            {
                Dictionary<string, string> expression = null;
                AbstractGObject gObject = m_Expr.Container as AbstractGObject;
                if (gObject != null && gObject.ParentDocument != null)
                    expression = gObject.ParentDocument.ScreenTags.Dic;
                string tagName = m_Expr.Expression;
                tagName = tagName.Remove(0, 1);

                if (tagName.Contains('.'))
                    tagName = tagName.Substring(0, tagName.IndexOf('.'));

                if (expression == null || !expression.ContainsKey(tagName))
                {
                    m_bAddressTag = false;
                }
                else
                {
                    m_bAddressTag = true;
                }
            }
            else
            {
                m_bAddressTag = false;
                m_bAddressVector = false;
                m_bIsDynamicVector = false;
            }

            if (m_bIsDynamicVector)
            {
                m_Expr.AddressesITag = false;
            }
          }
        
        #endregion
        #endregion

        public override void Dispose()
        {
            // Finalization is suppressed before cleanup, and the cleanup itself is done by
            // Dispose(true).
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        protected override void Dispose(Boolean disposing)
        {
            // Repeated calls do nothing once m_bDisposed is set. Each child is unhooked before it
            // is disposed, so events raised during its disposal no longer reach this instance. The
            // base is disposed after the children.
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    CleanContainer();

                    if (Font != null)
                    {
                        Font.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        Font.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        Font.Dispose();
                        m_Font = null;
                    }
                    if (Text != null)
                    {
                        Text.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        Text.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        Text.Dispose();
                        m_Expr = null;
                    }
                    if (LastValidText != null)
                    {
                        LastValidText.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        LastValidText.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        LastValidText.Dispose();
                        m_LastExpr = null;
                    }
                    m_textBlock = null;
                }
                base.Dispose(disposing);
                m_bDisposed = true;
            }
        }
       
    }
}
