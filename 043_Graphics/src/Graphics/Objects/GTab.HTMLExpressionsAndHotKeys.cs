using Graphics.Objects.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using Kernel.Security;
using System.Windows.Threading;
using Kernel.Logic;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, System.ICloneable
    {
        #region HTML
        // Retourne le code HTML nécessaire
        public override string HTMLExpressions
        {
            get
            {
                string strToReturn = base.HTMLExpressions; string resultat = ""; string strTemp;

                //Tooltip sous forme de language
                if (Tooltip.LogicalExpr != null && Tooltip.LogicalExpr.HasTagExpression)
                {
                    resultat += HTMLToolTipCode;
                }

                strTemp = BuildLanguageScript(false);
                // An empty script means languages are disabled or nothing needs translating, so no
                // ready handler is emitted.
                if (!string.IsNullOrEmpty(strTemp))
                {
                    resultat += "\n\t\t\t$(document).ready(function() {\n";
                    resultat += strTemp;
                    resultat += "\t\t\t});\n";
                }

                // The tab's own script comes before the base script.
                return resultat + strToReturn;
            }
        }

        //Code html pour l'ensemble des languages
        public override string HTMLLanguageCode
        {
            get
            {
                return BuildLanguageScript(true);
            }
        }

        private string BuildLanguageScript(bool addLanguageCode)
        {
            string tabName = Name.Text;
            string strCode = "";

            bool enabled = LanguageHelper.IsLanguageEnabled;
            // When languages are disabled, both the page script and the language code are empty.
            if (!enabled)
                return strCode;

            int i = 0;
            string strCases = "";
            foreach (GTabItem item in TabConfig.ColumnsFields)
            {
                //Si on a un header, on applique la langue au span de l'onglet
                if (!string.IsNullOrEmpty(item.PHeader.Text))
                {
                    // Header spans are only written for items with a header, yet SpanIds is read
                    // by the item's position, so SpanIds must hold at least as many entries as
                    // there are items.
                    strCode += "\t\t\t\tdocument.getElementById('span" + tabName + SpanIds[i] + "').textContent = " + LanguageHelper.GetHtmlLanguegeValue(item.PHeader.Text, true);
                }

                if (addLanguageCode)
                {
                    // Backslashes in the item path become dashes to match the element id of that
                    // tab's div.
                    string path = item.Path.Replace("\\", "-");
                    strCases += "\t\t\t\t\tcase " + i.ToString() + ":\n";
                    strCases += "\t\t\t\t\t\ttabSelectedName = '" + tabName + path + "';\n";
                    strCases += "\t\t\t\t\t\tbreak;\n";
                }
                i++;
            }

            //Tooltip traduit
            if (!string.IsNullOrEmpty(Tooltip.Expression))
            {
                // The language expression is built lazily from the tooltip text before its tag
                // state is read.
                if (Tooltip.LogicalExpr == null)
                {
                    Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                }

                // Tagged tooltips are emitted by HTMLToolTipCode in HTMLExpressions, so only
                // untagged ones are set here as the title.
                if (!Tooltip.LogicalExpr.HasTagExpression)
                {
                    strCode += "\t\t\t\tdocument.getElementById('" + tabName + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                }
            }

            //Il faut appeler SetLanguage de l'onglet sélectionné
            if (addLanguageCode)
            {
                // The generated switch maps the tab's selected index to its div id, then calls
                // SetLanguage in the first iframe of that div when the page defines it.
                strCode += "\t\t\t\tvar tabSelectedName;\n";
                strCode += "\t\t\t\tswitch(" + tabName + "SelectedIndex) {\n";
                strCode += strCases;
                strCode += "\t\t\t\t}\n";
                strCode += "\t\t\t\tvar divTab = document.getElementById(tabSelectedName);\n";
                strCode += "\t\t\t\tif(divTab != undefined) {\n";
                strCode += "\t\t\t\t\tvar iframesTab = divTab.getElementsByTagName('iframe');\n";
                strCode += "\t\t\t\t\tif(iframesTab != undefined && iframesTab.length > 0) {\n";
                strCode += "\t\t\t\t\t\tvar windowTab = iframesTab[0].contentWindow;\n";
                strCode += "\t\t\t\t\t\tif(windowTab != undefined && windowTab['SetLanguage'] != undefined)\n";
                strCode += "\t\t\t\t\t\t\twindowTab['SetLanguage'](AppLanguage);\n";
                strCode += "\t\t\t\t\t}\n";
                strCode += "\t\t\t\t}\n";
            }

            return strCode;
        }
        #endregion

        #region Methods

        #region Methodes HotKeys
        /// <summary>
        /// Méthode qui permet d enregistrer les raccourcis de ce tab
        /// </summary>
        /// <param name="registeredHotKeys"></param>
        public override void GetRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // Rebuilt on every registration, so indexes from an earlier configuration never
            // survive; the comparer decides which hot keys count as the same key.
            HotKeyTabIndexes = new Dictionary<GHotKeys, List<int>>(new HotKeyComparer());

            //tester si la hotkey existe deja
            foreach (GTabItem item in TabConfig.ColumnsFields)
            {
                try
                {
                    if (item.HotKey != null && !string.IsNullOrEmpty(item.HotKey.HKKey))
                    {
                        //tester si cette hotkey n est pas deja enregistrée
                        if (!registeredHotKeys.ContainsKey(item.HotKey))
                        {
                            var registeredList = new List<IGraphicObject>();
                            registeredList.Add(this);

                            //On ajoute la hotkey
                            registeredHotKeys.Add(item.HotKey, registeredList);
                            // The first item seen with a new key starts this tab's index list for
                            // it, e.g. a key on item 2 gives [2].
                            RegisterTabHotKeyIndex(item);
                        }
                        else //Sinon on enregistre l index du tabitem
                        {
                            // The same tab can carry one key on several items, so it is added to
                            // the key's owner list only once.
                            if (!registeredHotKeys[item.HotKey].Exists(o => ReferenceEquals(o, this)))
                                registeredHotKeys[item.HotKey].Add(this);

                            //Si la hotkey est déjà dans HotKeyTabIndexes, alors on y ajoute l'index du tab avec la hotkey
                            if (HotKeyTabIndexes.ContainsKey(item.HotKey))
                            {
                                // Several items of this tab may share a key; every matching index
                                // is kept, and ExecuteHotKey selects the last one added.
                                HotKeyTabIndexes[item.HotKey].Add(TabConfig.ColumnsFields.IndexOf(item));
                            }
                            else //Sinon, on crée une nouvelle entrée.
                            {
                                // The key was registered by another object, so this tab still
                                // needs its own index list for it.
                                RegisterTabHotKeyIndex(item);
                            }
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                }
            }
        }

        private void RegisterTabHotKeyIndex(GTabItem item)
        {
            var hotKeyTabIndexes = new List<int>();
            hotKeyTabIndexes.Add(TabConfig.ColumnsFields.IndexOf(item));
            HotKeyTabIndexes.Add(item.HotKey, hotKeyTabIndexes);
        }

        public override void RemoveRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            if (TabConfig != null)
            {
                if (TabConfig.ColumnsFields != null)
                {
                    foreach (GTabItem item in TabConfig.ColumnsFields)
                    {
                        try
                        {
                            //tester si cette hotkey est deja enregistrée
                            if (item.HotKey != null && !string.IsNullOrEmpty(item.HotKey.HKKey) && registeredHotKeys.ContainsKey(item.HotKey))
                            {
                                // The entry is dropped only when this tab is the single owner
                                // left; otherwise only this tab is removed from the list.
                                if (registeredHotKeys[item.HotKey].Count == 1 && ReferenceEquals(registeredHotKeys[item.HotKey][0], this)) //Si il n y a qu un seul controleur, on l enleve
                                    registeredHotKeys.Remove(item.HotKey);
                                else if (registeredHotKeys[item.HotKey].Count > 1) //Si >1 on le retire la remove le pointeur sur celui ci
                                    registeredHotKeys[item.HotKey].Remove(this);
                            }
                        }
                        catch (System.ArgumentException)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Méthode qui permet d'executer la hotkey selon l'action[clic,ensoulillé,..]
        /// </summary>
        /// <param name="hotKey"></param>
        /// <param name="action"></param>
        public override void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action)
        {
            try
            {
                if (PermissionHandler.CanEditDoAction(this) && IsEnabled.ExpressionBool)
                {
                    if (action == HotKeyExecuteAction.KeyDown)
                    {
                        //on selectionne le dernier onglet auxquel la touche est liée
                        m_oTab.SelectedIndex = HotKeyTabIndexes[hotKey].Last();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Méthode permettant de mettre à jour le type de filtre du control
        /// </summary>
        public override void UpdateEditDoActionComponents()
        {
            var updater = new TabSelectionUpdater();
            // The base update runs first; the selected tab's components are then refreshed later
            // on the control's dispatcher, after the current work is done.
            base.UpdateEditDoActionComponents();

            updater.tabControl = _component as System.Windows.Controls.TabControl;
            // Skipped when the component is not a WPF TabControl.
            if (updater.tabControl != null)
            {
                updater.tabControl.Dispatcher.BeginInvoke(new System.Action(updater.UpdateSelectedTabComponents));
            }
        }
        #endregion
    }
}
