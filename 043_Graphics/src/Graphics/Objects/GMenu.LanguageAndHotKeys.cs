/*
 * Connects a menu's brush, font, configuration and orientation properties to change notifications,
 * and keeps the language dictionary and the built menu in step with the tree items' values. After
 * deserialization it fills in default brushes and orientation options, then links the tree items
 * to their parents. For hot keys, it records this menu as an owner of each key used by its tree
 * items in a map shared with other graphic objects. It also groups its own items by key and
 * removes itself from that shared map again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;

namespace Graphics.Objects
{ 
    public partial class GMenu : AbstractObjectWithItems, ICloneable
    {
        #region Methods

        /// <summary>
        /// When subscribed or at runtime, the accept-expression handlers of the three brush
        /// expressions are detached. Otherwise the changing handlers (skipped while validating) and
        /// the accept-expression handlers are attached. The changed handlers are attached in both
        /// cases unless validating. Only the three brushes and menuConfig receive IsSubscribed at
        /// the end; fontFormat and orientationCombo are not passed it.
        /// </summary>
        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();

            if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                foregroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent( AcceptExpression );
                backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent( AcceptExpression );
                pressedBrush.Expression.UnregisterOnAcceptExpressionValueEvent( AcceptExpression );
            }
            else
            {
                if (!LogicalCompiler.ValidatingApplication)
                {
                    backgroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    backgroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    foregroundBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    foregroundBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    pressedBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    pressedBrush.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    fontFormat.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    menuConfig.RegisterOnPropertyChanging(ProcessPropertyChanging);

                    orientationCombo.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }

                foregroundBrush.Expression.RegisterOnAcceptExpressionValueEvent( AcceptExpression );
                backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent( AcceptExpression );
                pressedBrush.Expression.RegisterOnAcceptExpressionValueEvent( AcceptExpression );
            }

            if (!LogicalCompiler.ValidatingApplication)
            {
                backgroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                backgroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                foregroundBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                foregroundBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                pressedBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
                pressedBrush.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);

                fontFormat.RegisterOnPropertyChanged(ProcessPropertyChanged);

                menuConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);

                orientationCombo.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            backgroundBrush.SetNotificationChanges( IsSubscribed );
            foregroundBrush.SetNotificationChanges( IsSubscribed );
            pressedBrush.SetNotificationChanges( IsSubscribed );
            menuConfig.SetNotificationChanges( IsSubscribed );

            return true;
        }

        public override string getIndex()
        {
            // A fixed key, the same for every menu instance.
            return "menu";
        }

        #region Language Updating

        public override void UpdateLanguageExpression()
        {
            // Every non-null tree item value is added by its string form before the base update,
            // so menu captions reach the dictionary along with the shared expressions.
            if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
            {
                foreach (GTreeItem oItem in MenuConfig.AllGTreeItems)
                {
                    if (oItem.Value != null)
                        Kernel.Helpers.LanguageHelper.UpdateLanguageDictionary(oItem.Value.ToString());
                }
            }
            base.UpdateLanguageExpression();
        }

        public override void UpdateLanguageChanged()
        {
            // The menu is rebuilt from the tree items only when languages are enabled; the base
            // update is also skipped otherwise.
            if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
            {
                FromGTree(menuConfig.TreeViewItems);

                base.UpdateLanguageChanged();
            }
        }

        #endregion

        #region Deserialize

        [OnDeserialized]
        private void OnDeserializedSetup(StreamingContext c)
        {
            // Stays null unless the orientation combo has to be created.
            List<string> lstOrientation = null;

            if (backgroundBrush == null)
                backgroundBrush = new GPropBrush()
                {
                    SelectedBrush = Brushes.White
                };

            if (foregroundBrush == null)
                foregroundBrush = new GPropBrush()
                {
                    SelectedBrush = Brushes.Black
                };

            // Applied even when the brush came from the stream, so foreground and pressed brushes
            // never offer an image, while the background brush keeps whatever it had.
            foregroundBrush.ShowImage = Visibility.Collapsed;

            if (pressedBrush == null)
                pressedBrush = new GPropBrush()
                {
                    SelectedBrush = Brushes.Gray
                };

            pressedBrush.ShowImage = Visibility.Collapsed;

            if (orientationCombo == null)
            {
                orientationCombo = new GPropCombo();
                lstOrientation = new List<string>();
                // The option order fixes the meaning of the index: 0 is horizontal, 1 is vertical,
                // and new combos start horizontal.
                lstOrientation.Add(StringTable.GMenuOrientation_Horizontal);
                lstOrientation.Add(StringTable.GMenuOrientation_Vertical);

                orientationCombo.Options = lstOrientation;
                orientationCombo.SelectedIndex = 0;
            }

            // menuConfig gets no default above, so this relies on it having been restored from the
            // stream.
            menuConfig.AssociateParents();
        }
        #endregion

        #region GetPreviewObject

        public Menu GetPreviewObject()
        {
            // The property is read only for what its getter does before m_oMenu is returned; the
            // value itself is discarded.
            _ = Component;
            return m_oMenu;
        }
        #endregion

        #region HotKey

        public override void GetRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // Rebuilt on every call with HotKeyComparer, so groups from an earlier call are
            // dropped. Keys are matched by that comparer rather than by reference.
            hotKeyItems = new Dictionary<GHotKeys, List<GTreeItem>>(new HotKeyComparer());
            
            foreach (GTreeItem oTreeItem in MenuConfig.AllGTreeItems)
            {
                try
                {
                    // Items without a key, or with an empty HKKey, take no part in hot key
                    // handling.
                    if (oTreeItem.HotKey != null && !string.IsNullOrEmpty(oTreeItem.HotKey.HKKey))
                    {
                        // Example: two items share a key and the shared map starts empty. The
                        // first item adds an entry owned by this menu and a group holding itself.
                        // The second finds the entry, sees the menu already listed, and joins the
                        // existing group.
                        if (!registeredHotKeys.ContainsKey(oTreeItem.HotKey))
                        {
                            List<IGraphicObject> oLstComponent = new List<IGraphicObject>();
                            oLstComponent.Add(this);
                            registeredHotKeys.Add(oTreeItem.HotKey, oLstComponent);

                            AddHotKeyGroup(oTreeItem);
                        }
                        else
                        {
                            // The owner list gets this menu at most once, however many of its
                            // items use the key.
                            if (!registeredHotKeys[oTreeItem.HotKey].Exists(IsSelf))
                                registeredHotKeys[oTreeItem.HotKey].Add(this);

                            if (hotKeyItems.ContainsKey(oTreeItem.HotKey))
                                hotKeyItems[oTreeItem.HotKey].Add(oTreeItem);
                            else
                                AddHotKeyGroup(oTreeItem);
                        }
                    }
                }
                catch (ArgumentException)
                {
                }
            }
        }

        /// <summary>
        /// Starts a new group whose first member is the given item, under that item's key.
        /// </summary>
        private void AddHotKeyGroup(GTreeItem oTreeItem)
        {
            List<GTreeItem> lstHotKeyComp = new List<GTreeItem>();
            lstHotKeyComp.Add(oTreeItem);
            hotKeyItems.Add(oTreeItem.HotKey, lstHotKeyComp);
        }

        public override void RemoveRegisteredHotKeys(Dictionary<GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // Items without a usable key are skipped, as when registering; hotKeyItems is left as
            // it is.
            foreach (GTreeItem oTreeItem in MenuConfig.AllGTreeItems)
            {
                try
                {
                    if (oTreeItem.HotKey != null && !string.IsNullOrEmpty(oTreeItem.HotKey.HKKey))
                    {
                        if (registeredHotKeys.ContainsKey(oTreeItem.HotKey))
                        {
                            // With one owner the entry is removed only when that owner is this
                            // menu.
                            if (registeredHotKeys[oTreeItem.HotKey].Count == 1)
                            {
                                if (registeredHotKeys[oTreeItem.HotKey].Contains(this))
                                    registeredHotKeys.Remove(oTreeItem.HotKey);
                            }
                            else if (registeredHotKeys[oTreeItem.HotKey].Count > 1)
                                registeredHotKeys[oTreeItem.HotKey].Remove(this);
                        }
                    }
                }
                catch (ArgumentException)
                {
                }
            }
        }
        #endregion
        #endregion
    }
}
