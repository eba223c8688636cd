/*
 * Handles selection requests coming from the script view, refreshes group box borders and builds
 * context menu items whose names are the header text stripped of accents, spaces and punctuation.
 * ScriptView_SelectGraphicObject branches on the sender: a graphic object is lifted to its
 * outermost locked parent grouping, selected, and in split-button mode scrolled into view; the
 * view itself selects the document while ScriptView's selection-change firing is switched off,
 * then the property browser is refreshed.
 */
using Editors;
using Graphics.Objects;
using Graphics.Resources;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using SWTB.SymbolFactory;
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using static System.Net.Mime.MediaTypeNames;
using static System.Net.WebRequestMethods;
using TextBox = System.Windows.Controls.TextBox;

namespace Graphics
{
    public partial class GView
    {
        public void UpdateGGroupBoxesBorders()
        {
            // Casts Document to GDocument; items that are not GGroupbox are skipped.
            foreach(var item in ((GDocument)Document).Items)
                if(item is GGroupbox)
                    ((GGroupbox)item).UpdateBorders();
        }

        private void ScriptView_SelectGraphicObject(object sender, EventArgs e)
        {
            // Clearing happens before the sender check, so a sender of any other type still leaves
            // the selection empty.
            ClearSelection();

            // Pokud jsme do selection dostali grafický objekt tak z něj najdu rodiče... 
            IGraphicObject oIGraphicObject = sender as IGraphicObject;
            if (oIGraphicObject != null)
            {
                // Objects already in m_oGraphicsArray are selected as they are; any other object
                // climbs locked groupings, e.g. a child inside locked group A inside locked group
                // B ends up as B, but as A if B is unlocked.
                if(!m_oGraphicsArray.Contains(oIGraphicObject))
                {
                    GGrouping parent = FindParentByChildName(oIGraphicObject.Name.Text);
                    // The climb stops at the first unlocked parent or when no parent is found by
                    // name.
                    while (parent != null && parent.IsLocked.Value)
                    {
                        //  nalezl jsem rodiče jako verchni skupinu pro selecci... 
                        oIGraphicObject = parent;

                        parent = FindParentByChildName(parent.Name.Text);
                    }
                }

                m_oOutsideSelectedObject = oIGraphicObject;

                // Aktualizuji si seznam vybraných objektů.
                AddObjectToSelection(oIGraphicObject, false);

                // Scrolling into view happens only when splitButton is the selected button and
                // exactly one object is selected.
                if( m_SelectedButton == splitButton)
                {
                    // osa Y 
                    double currentVPos = scroll.ContentVerticalOffset;
                    // osa X
                    double currentHPos = scroll.ContentHorizontalOffset;
                    // Far edges of the visible content area, in content coordinates.
                    double curentVOffsetMax = scroll.ContentVerticalOffset + scroll.ViewportHeight;
                    double curentHOffsetMax = scroll.ContentHorizontalOffset + scroll.ViewportWidth;

                    // prvně chceme test ať select není mimo scope v aktuálnídm x a y 
                    if (m_oSelectedObjects.Count == 1)
                    {
                        // pokud je aktuální selection mimo rámec editoru tak ho o to posunu...
                        try
                        {
                            // Bounds come relative to the scroll viewer's viewport, so adding the
                            // current offsets gives content positions: offset 200 plus top 500 is
                            // 700, beyond 200+400=600, so it scrolls to 700.
                            Rect _rect = m_oSelectedObjects[0].Component.TransformToAncestor(scroll).TransformBounds(new Rect(new Point(0, 0), m_oSelectedObjects[0].Component.RenderSize));

                            double _rectLeftPosition = currentHPos + _rect.Left;
                            double _rectTopPosition = currentVPos + _rect.Top;

                            // Only the top-left corner is tested, so a partly visible object
                            // counts as in view.
                            bool scrollVertical = _rectTopPosition > curentVOffsetMax || _rectTopPosition < currentVPos;
                            bool scrollHorizontal = _rectLeftPosition > curentHOffsetMax || _rectLeftPosition < currentHPos;

                            if (scrollHorizontal)
                                scroll.ScrollToHorizontalOffset(_rectLeftPosition);

                            if (scrollVertical)
                                scroll.ScrollToVerticalOffset(_rectTopPosition);
                        }
                        catch(Exception ex)
                        {
                            // generují se dost často a není to problém
                        }
                    }
                }

                CleanHelperOffsets();
                return;
            }

            if (!(sender is GView))
                return;

            // Před tim než nastavím selection vypnu Triggeringa...
            ScriptView.CanFireSelectionChanged = false;

            // The document itself becomes the selected object here, with selection-change firing
            // off.
            GView_OnSelectedGraphicObject(this, true);

            // Zapínám zpátky Selection Triggering...
            ScriptView.CanFireSelectionChanged = true;

            // Aktualizuji property browser...
            ObjectMouseDown(_document.IsUserObject ? getPropertyForUserObject() : getPropertyForDoc() , null);

            // Marks this view as selected through the Selector attached property.
            Selector.SetIsSelected(this, true);
        }

        /// <summary>
        /// Every item shares the menu_Click handler; its Name is the header with diacritics, spaces
        /// and punctuation removed.
        /// </summary>
        private MenuItem AddMenu(string header)
        {
            MenuItem item = new MenuItem();
            item.Name = RemoveDiacritics( header);
            item.Header = header;
            item.Click += menu_Click;
            base.ContextMenu.Items.Add(item);
            return item;
        }

        /// <summary>
        /// FormD splits accented letters into base letter plus combining marks, which are
        /// NonSpacingMark and dropped, so "Uložit..." becomes "Ulozit"; null or empty input gives
        /// "".
        /// </summary>
        private string RemoveDiacritics(string text)
        {
            if (String.IsNullOrEmpty(text))
                return "";

            var normalizedString = text.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder(normalizedString.Length);

            for (int i = 0; i < normalizedString.Length; i++)
            {
                char c = normalizedString[i];
                var bws = CharUnicodeInfo.GetUnicodeCategory(c);
                if (c != ' ' && bws != UnicodeCategory.NonSpacingMark && bws != UnicodeCategory.OtherPunctuation)
                    stringBuilder.Append(c);
            }

            // Recomposes whatever combined sequences remain.
            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }

    }
}
