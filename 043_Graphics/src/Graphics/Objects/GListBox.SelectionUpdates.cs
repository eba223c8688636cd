/*
 * Keeps a list box control's bound state in step with its current item: the selected text, the
 * selected index and the list's font are each copied from the chosen item. Writes to the text and
 * index expressions are wrapped in InUndoRedo, which the selection-changed handler checks so that
 * it runs its logic unit only for changes that did not come through these updates. The unit is
 * subscribed to the engine on first use before it runs. A separate helper turns a screen tag into
 * a "#…._Name" key, can hook the compiled object's tag change events, and reads the tag's value as
 * a string.
 */
using ConfigSuite.Security;
using Graphics.Objects.Properties;
using DynamicExpresso;
using Kernel;
using Kernel.Security;
using Kernel.Tag;
using Memento;
using System;
using System.CodeDom;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Xml.Serialization;
using System.Windows.Media;
namespace Graphics.Objects {
    partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals {

        /// <summary>
        /// Does nothing unless a logic unit is set, the permission check passes and neither
        /// expression is being written by UpdateSelectedText or UpdateSelectedIndex. The unit is
        /// subscribed on first run and then receives itself as its only argument.
        /// </summary>
        void ExecuteSelecionChanged() {
            if (_selectionChanged != null) {
                if (_selectionChanged.LogicalUnit != null) {
                    if (PermissionHandler.CanEditDoAction(this)) {
                        if (!m_exprSelectedText.InUndoRedo) {
                            if (!m_exprSelectedIndex.InUndoRedo) {
                                if (!_selectionChanged.LogicalUnit.IsSubscribed) {
                                    _selectionChanged.LogicalUnit.Subscribe(_engine, this, GetLogicID(_selectionChanged.LogicalUnit), true);
                                }
                                _selectionChanged.LogicalUnit.Execute(new object[] { _selectionChanged.LogicalUnit });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An absent _esign counts as no e-signature.
        /// </summary>
        public bool HasEsign() {
            if (_esign != null) {
                return _esign.HasEsign;
            }
            return false;
        }

        /// <summary>
        /// A null item leaves the text unchanged. An item with null content gives an empty string,
        /// which is still written if it differs.
        /// </summary>
        void UpdateSelectedText(System.Windows.Controls.ListBoxItem lbi) {
            if (lbi != null) {
                string sSelectedText = "";
                if (lbi.Content != null) {
                    sSelectedText = lbi.Content.ToString();
                }
                if (SelectedText.Expr != "" || SelectedText.Expr != "") {
                    if (m_exprSelectedText.Expression != sSelectedText) {
                        // The flag stays raised only for the assignment, so ExecuteSelecionChanged
                        // ignores this write.
                        m_exprSelectedText.InUndoRedo = true;
                        m_exprSelectedText.Expression = sSelectedText;
                        m_exprSelectedText.InUndoRedo = false;
                    }
                }
            }
        }

        /// <summary>
        /// An empty sselectedIndex means nothing is written. A null item writes "-1". An item is
        /// only mapped to its position when a SelectedIndex expression exists. For example, an item
        /// at position 2 with the expression at "0" writes "2", and with the expression already at
        /// "2" it writes nothing.
        /// </summary>
        void UpdateSelectedIndex(System.Windows.Controls.ListBoxItem lbi) {
            string sselectedIndex = "";
            if (lbi != null) {
                if (!String.IsNullOrEmpty(SelectedIndex.Expr)) {
                    int idx = m_oListBox.Items.IndexOf(lbi);
                    if (m_exprSelectedIndex.Expression != idx.ToString()) {
                        sselectedIndex = idx.ToString();
                    }
                }
            }
            else {
                if (m_exprSelectedIndex.Expression != "-1") {
                    sselectedIndex = "-1";
                }
            }
            if (!String.IsNullOrEmpty(sselectedIndex)) {
                m_exprSelectedIndex.InUndoRedo = true;
                m_exprSelectedIndex.Expression = sselectedIndex;
                m_exprSelectedIndex.InUndoRedo = false;
            }
        }

        /// <summary>
        /// The list box takes the item's font. If all five font properties already match, nothing
        /// is assigned.
        /// </summary>
        void UpdateListStyle(System.Windows.Controls.ListBoxItem lbi) {
            if(lbi == null) {
                return;
            }
            System.Windows.Controls.Control oListBox = m_oListBox;
            if (oListBox.FontFamily == lbi.FontFamily
                && oListBox.FontSize == lbi.FontSize
                && oListBox.FontStyle == lbi.FontStyle
                && oListBox.FontStretch == lbi.FontStretch
                && oListBox.FontWeight == lbi.FontWeight) {
                return;
            }
            oListBox.FontFamily = lbi.FontFamily;
            oListBox.FontSize = lbi.FontSize;
            oListBox.FontStyle = lbi.FontStyle;
            oListBox.FontStretch = lbi.FontStretch;
            oListBox.FontWeight = lbi.FontWeight;
        }

        /// <summary>
        /// The tag is normalised before the lookup: "._Name" is appended unless it is already
        /// there, then "#" is prefixed unless it is already there, so "Pump1" becomes
        /// "#Pump1._Name". The result is empty when there is no compiled object or the tag's value
        /// is null.
        /// </summary>
        public string GetScreenTagName(string sTemp, bool needHookEvent) {
            string sValue = "";
            string sRes = "";
            string sGroup = sTemp;
            if (sGroup.EndsWith("._Name")) {
                sGroup = sTemp;
            } else {
                sGroup = sTemp + "._Name";
            }
            if (sGroup.StartsWith("#")) {
                sRes = sGroup;
            } else {
                sRes = "#" + sGroup;
            }

            if (CompiledObject != null) {
                if (needHookEvent) {
                    // For each of the two handlers, a Register method is preferred over
                    // subscribing to the event directly. Reflection checks which one the object's
                    // type has, and a handler is attached only if a match is found.
                    if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanged") != null) {
                        CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged));
                    } else {
                        if (CompiledObject.GetType().GetEvent("ScreenTagChanged") != null) {
                            CompiledObject.ScreenTagChanged += new ScreenTagChangedHandler(CompiledObject_ScreenTagChanged);
                        }
                    }

                    if (CompiledObject.GetType().GetMethod("RegisterOnScreenTagChanging") != null) {
                        CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging));
                    } else {
                        if (CompiledObject.GetType().GetEvent("ScreenTagChanging") != null) {
                            CompiledObject.ScreenTagChanging += new ScreenTagChangingHandler(CompiledObject_ScreenTagChanging);
                        }
                    }
                }

                object value = CompiledObject.getScreenTagValue(sRes);
                if (value == null) {
                    value = "";
                }
                sValue = value.ToString();
            }

            return sValue;
        }
    }
}
