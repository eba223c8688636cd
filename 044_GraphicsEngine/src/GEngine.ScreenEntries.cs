/*
 * Opens a group screen's view and keeps track of configuration entries. OpenScreen displays the
 * view, subscribes the engine to it and its objects, and queues the view's document opening under
 * its full name. It then recurses into each nested group screen that has an initial screen chosen,
 * refreshes the tabs, and hides the runtime adorner. The entry helpers look up entries by tag and
 * append labelled entries to the shared Entries list, with primary entries targeting UnCache and
 * secondary ones Cache.
 */
using App.Configuration;
using Editors;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Kernel.Engine;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using WPFHelpers.Utils;

namespace GraphicsEngine
{
    public partial class GEngine : AbstractEngine, IGraphicsEngine
    {
        private void OpenScreen(GGroupScreen screen, string screenName)
        {
            var opener = new ViewOpener();
            // DisplayView takes screenName by ref, so the name used afterwards is whatever
            // DisplayView leaves in it.
            opener.View = screen.DisplayView(ref screenName, this);
            opener.View.Subscribe(this, true);
            GEngineHelper.AddOnOpenActionToExecute(opener.View.FullName, new Action(opener.OpenDocument));
            opener.View.SubscribeObjects(this, true);

            List<IGraphicObject> groupScreens = opener.View.Items.Where(FilterCache.Instance.IsGroupScreenNode).ToList();
            // Only direct children of top-level user objects are searched, so group screens nested
            // deeper are not collected.
            foreach (GUserObject userObject in opener.View.Items.Where(FilterCache.Instance.IsUserObjectNode))
            {
                List<IGraphicObject> nestedScreens = userObject.Children.Where(FilterCache.Instance.IsGroupScreenNode).ToList();
                groupScreens.AddRange(nestedScreens);
            }

            foreach (GGroupScreen groupScreen in groupScreens)
            {
                var initialScreens = (GPropCombo)groupScreen.InitialScreenList;
                // Index 0 opens nothing; for example, SelectedIndex 2 recursively opens a screen
                // named Options[2].
                if (initialScreens.SelectedIndex != 0)
                {
                    OpenScreen(groupScreen, initialScreens.Options[initialScreens.SelectedIndex]);
                }
            }

            foreach (GTab tab in opener.View.Items.Where(FilterCache.Instance.IsTabEntry))
            {
                GraphicsManager.UpdateGTabItems(tab, this, true, "", false);
            }

            if (opener.View.Window is IRuntimeView runtimeView)
            {
                runtimeView.IsAdornerVisible = false;
            }
        }

        private bool IsEntryMissing(string tag)
        {
            var holder = new InstanceHolder();
            holder.ExpectedTag = tag;
            // With no entry list, every tag counts as present.
            if (Entries == null)
            {
                return false;
            }
            ConfigEntry entry = Entries.FirstOrDefault(holder.Matches);
            // If no entry matches, FirstOrDefault yields the default entry, whose label is then
            // tested.
            return entry.Label() == null;
        }

        private void AddSecondaryEntry(string label)
        {
            List<ConfigEntry> entries = Entries;
            ConfigEntry entry = default(ConfigEntry);
            entry.Target(LoadModes.CacheTaskKind.Cache);
            entry.Label(label);
            entries.Add(entry);
        }

        private void AddPrimaryEntry(string label)
        {
            List<ConfigEntry> entries = Entries;
            ConfigEntry entry = default(ConfigEntry);
            entry.Target(LoadModes.CacheTaskKind.UnCache);
            entry.Label(label);
            entries.Add(entry);
        }
    }
}
