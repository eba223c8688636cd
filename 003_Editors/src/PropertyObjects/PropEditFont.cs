/*
 * Holds the font settings an editor shows: family and its index, size, bold, italic and underline
 * flags, underline visibility and layout direction. Each setter returns early on an unchanged
 * value. Otherwise it calls SetChanging before the write, unless an undo or redo is running, and
 * SetChanged after it. Six fields carry DataMember; HorizontalLayout and UnderlineVisibility do
 * not. Clone copies every property into a new instance through the public setters.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace Editors.PropertyObjects
{
    [DataContract(Name = "PropEditFont", Namespace = "Editors.PropertyObjects")]
    public class PropEditFont : AbstractPropertyContainer, ICloneable
    {
        public PropEditFont()
            : base()
        {
        }

        bool horizontalLayout = false;
        public bool HorizontalLayout
        {
            get { return horizontalLayout; }
            set
            {
                if (horizontalLayout == value)
                    return;

                // SetChanging is skipped while InUndoRedo is true, but SetChanged is still raised
                // so listeners see the new value; every setter below keeps this order.
                if (!InUndoRedo)
                    SetChanging("HorizontalLayout");

                horizontalLayout = value;
                SetChanged("HorizontalLayout");
            }
        }

        /// <summary>
        /// Nothing in this class links FamilyIndex to Family, so setting one leaves the other as it
        /// was.
        /// </summary>
        [DataMember(Name = "FamilyIndex")]
        int familyIndex = 47;
        public int FamilyIndex
        {
            get { return familyIndex; }
            set
            {
                if (familyIndex == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("FamilyIndex");

                familyIndex = value;

                SetChanged("FamilyIndex");
            }
        }

        [DataMember(Name = "Family")]
        string family = "Segoe UI";
        public string Family
        {
            get { return family; }
            set
            {
                // While ConfigHelper.ChangingPropertyItemEditor is true every assignment is
                // dropped before the equality check, so no notification is raised and the old
                // family stays.
                if (ConfigSuite.Configuration.ConfigHelper.ChangingPropertyItemEditor)
                    return;

                if (family == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Family");

                family = value;

                SetChanged("Family");
            }
        }

        [DataMember(Name = "Size")]
        double size = 12;
        public double Size
        {
            get { return size; }
            set
            {
                // Exact double comparison: 12 and 12.0000001 count as different and raise both
                // notifications.
                if (size == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Size");

                size = value; 
                
                SetChanged("Size");
            }
        }

        [DataMember(Name = "Bold")]
        bool bold = false;
        public bool Bold
        {
            get { return bold; }
            set
            {
                if (bold == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Bold");

                bold = value;
                
                SetChanged("Bold");
            }
        }

        [DataMember(Name = "Italic")]
        bool italic = false;
        public bool Italic
        {
            get { return italic; }
            set
            {
                if (italic == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Italic");

                italic = value;
                
                SetChanged("Italic");
            }
        }

        [DataMember(Name = "Underline")]
        bool underline = false;
        public bool Underline
        {
            get { return underline; }
            set
            {
                if (underline == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("Underline");

                underline = value;

                SetChanged("Underline");
            }
        }

        /// <summary>
        /// Unlike Underline this field has no DataMember, so it is not part of the data contract.
        /// </summary>
        Visibility underlineVisibility = Visibility.Collapsed;
        public Visibility UnderlineVisibility
        {
            get { return underlineVisibility; }
            set
            {
                if (underlineVisibility == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("UnderlineVisibility");

                underlineVisibility = value;

                SetChanged("UnderlineVisibility");
            }
        }

        public object Clone()
        {
            // Values go through the new instance's setters, so each one that differs from its
            // default raises SetChanging and SetChanged there; while ChangingPropertyItemEditor is
            // true, Family is not copied and the clone keeps Segoe UI.
            return new PropEditFont
            {
                HorizontalLayout = this.HorizontalLayout,
                FamilyIndex = this.FamilyIndex,
                Family = this.Family,
                Size = this.Size,
                Bold = this.Bold,
                Italic = this.Italic,
                Underline = this.Underline,
                UnderlineVisibility = this.UnderlineVisibility,
            };
        }
    }
}
