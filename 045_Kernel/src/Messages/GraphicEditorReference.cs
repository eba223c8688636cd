/*
 * Describes a graphic object in an editor, optionally narrowed to a tag, a line, a function, a
 * list item or a property, and builds its display text. The name, tag, line, function name, item
 * id and item index are serialized as data members. The PropertyDescriptor is not serialized, so a
 * deserialized copy has it null. Equals and GetHashCode both use only the graphic object name, so
 * references to different lines, items or functions of one object count as equal.
 */
using ConfigSuite.Internationalization;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Kernel.Messages
{
    [DataContract(Name = "GraphicEditorReference", IsReference = false,Namespace = "Kernel.Messages")]
    [KnownType(typeof(ScriptGraphicEditorReference))]
    public class GraphicEditorReference : EditorReference
    {
        /// <summary>
        /// The empty default only holds for the parameterless constructor: both name constructors
        /// overwrite it with tagName, which defaults to null.
        /// </summary>
        [DataMember(Name = "TagName")]
        private String m_sTagName = "";
        [DataMember(Name = "GraphicObjectName")]
        private String m_sGraphicObjectName;
        /// <summary>
        /// -1 marks that no line was given, as in the name-only constructor.
        /// </summary>
        [DataMember(Name = "Line")]
        private int m_iLine = -1;

        [DataMember(Name = "FunctionName")]
        protected String m_sFunctionName;
        [DataMember(Name = "ItemID")]
        private Guid m_ItemID = new Guid();
        /// <summary>
        /// GetReferenceInfo shows an item only when this is above zero, so both 0 and the -1
        /// default mean no item.
        /// </summary>
        [DataMember(Name = "ItemIndex")]
        private int m_iItemIndex = -1;
        /// <summary>
        /// GetReferenceInfo reads the component type and display name from this, so the text can
        /// differ before and after serialization.
        /// </summary>
        private PropertyDescriptor m_Property=null;

        public GraphicEditorReference()
        {
        }

        public GraphicEditorReference(String sGraphicObjectName, String tagName=null)
        {
            m_sGraphicObjectName = sGraphicObjectName;
            m_sTagName = tagName;
        }

        public GraphicEditorReference(String sGraphicObjectName, int iLine, String tagName = null)
        {
            m_sGraphicObjectName = sGraphicObjectName;
            m_iLine = iLine;
            m_sTagName = tagName;
        }

        public int Line
        {
            set { m_iLine = value; }
            get { return m_iLine; }
        }

        public String TagName
        {
            get { return m_sTagName; }
        }

        public String GraphicObjectName
        {
            get
            {
                return m_sGraphicObjectName;
            }
            set
            {
                m_sGraphicObjectName = value;
            }
        }

        public string FunctionName
        {
            get { return m_sFunctionName; }
            set { m_sFunctionName = value; }
        }

        public PropertyDescriptor Property
        {
            get
            {
                return m_Property;
            }

            set
            {
                m_Property = value;
            }
        }

        public Guid ItemID { get => m_ItemID; set => m_ItemID = value; }
        public int ItemIndex { get => m_iItemIndex; set => m_iItemIndex = value; }

        /// <summary>
		/// Method for generic values comparison override.
		/// </summary>
		/// <param name="obj">The object to compare</param>
		public override bool Equals(Object obj)
        {
            if (obj is GraphicEditorReference)
            {
                // Equality depends only on the graphic object name. Objects of another type are
                // not equal, and null names are compared without throwing.
                if (String.Compare(m_sGraphicObjectName, ((GraphicEditorReference)obj).m_sGraphicObjectName) == 0)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// The text always starts with the graphic object name, and a function name takes
        /// precedence over the property. For example, name "Btn1", function "OnClick", index 2 and
        /// no property give "Btn1 - Item 2 - OnClick".
        /// </summary>
        public override String GetReferenceInfo()
        {
            String sInfo = "";
            sInfo = this.m_sGraphicObjectName;
            if (!String.IsNullOrEmpty(m_sFunctionName)) {
                if (m_iItemIndex>0)
                {
                    // Without a Property the generic item text is used.
                    if (this.m_Property != null && this.m_Property.ComponentType.Name == "MultiTagViewer")
                        sInfo += string.Format(" - {0} {1} - {2}", StringTable.MTV_Description_Column, m_iItemIndex, m_sFunctionName);
                    else
                        sInfo += string.Format(" - Item {0} - {1}", m_iItemIndex, m_sFunctionName);
                }
                else
                {
                    // With an index of 0 or -1, only the function name follows, as in "Btn1 -
                    // OnClick".
                    sInfo += string.Format(" - {0}", m_sFunctionName);
                }
            }
            else if (m_Property != null)
            {
                // A MultiTagViewer component gets the localized column label from StringTable
                // instead of the word "Item".
                if (m_iItemIndex>0)
                {
                    if (this.m_Property.ComponentType.Name == "MultiTagViewer")
                        sInfo += string.Format(" - {0} {1} - {2}", StringTable.MTV_Description_Column, m_iItemIndex, m_Property.DisplayName);
                    else
                        sInfo += string.Format(" - Item {0} - {1}", m_iItemIndex, m_Property.DisplayName);
                }
                else
                {
                    sInfo += string.Format(" - {0}", m_Property.DisplayName);
                }

                // This runs after the display name was appended, and string.Format writes a null
                // as empty text. So a GAlarm property named "Grid" with no index gives "Grid - "
                // followed by " SelectedGridIndex".
                if (m_Property.DisplayName == null)
                {
                    if (this.m_Property.ComponentType.Name == "GAlarm")
                        sInfo += " SelectedGridIndex";
                }
            }
            return sInfo;
        }

        /// <summary>
        /// The hash comes from the graphic object name, as Equals compares it.
        /// </summary>
        public override int GetHashCode()
        {
            // Both this and String.Compare in Equals work by the current culture. A null name
            // hashes to 0.
            return m_sGraphicObjectName == null ? 0 : StringComparer.CurrentCulture.GetHashCode(m_sGraphicObjectName);
        }
    }
}
