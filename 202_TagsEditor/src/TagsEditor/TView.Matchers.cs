/*
 * Small nested helpers for TView, each holding its inputs in public fields that must be set before
 * its method runs. Most are predicates comparing tags by name, index or alarm tag.
 * TagFilterHandler forwards to TView.UpdateWrapper, and ExternalReloadHandler refreshes the view
 * when the document's file is changed on disk.
 */
using System.Collections.Generic;
using System.Windows;
using Editors;
using Kernel.Tag;
using System.Windows.Input;
using ConfigSuite.Internationalization;
using System.Windows.Controls;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Win32;
using AlarmsEditor;
using TagsEditor.Controls.TagsList;
using TagsEditor.PropertyObjects;
using TagsEditor.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System;
using System.IO;
using TagsEditor.Utils;
using WPFHelpers.DataVirtualization;
using ConfigSuite;
using ConfigSuite.ProjectSettings;

namespace TagsEditor
{
    public partial class TView : Grid, IView, ISelectable
    {
        /// <summary>
        /// Key is compared by exact string equality with the document path, so a different case or
        /// path form does not trigger a reload.
        /// </summary>
        private sealed class ExternalReloadHandler
        {
            public TView Owner;
            public string Key;

            internal void ReloadExternal()
            {
                // Once the view is disposed, late reload requests are ignored.
                if (Owner.disposed)
                    return;

                if ((null != Owner.Document) && Owner.Document.Path != null)
                    if (Owner.Document.Path.Equals(Key) && File.Exists(Key))
                    {
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, new MessageData(string.Format(StringTable.TView_Reload_External, Owner.Document.Name), Owner.Document.Name));
                        // The manager is reloaded before FillView so the view is filled from the
                        // newly read data.
                        Owner.document.ReloadManager();
                        Owner.FillView(Owner.document.Manager, true);
                    }
            }
        }

        private sealed class TagNameFilter
        {
            public string tagFullName;

            internal bool MatchesTagName(DataWrapper<TagWrapper> t)
            {
                // Drops any index and member suffix: "Motor[3].Speed" and "Motor.Speed" both give
                // "Motor".
                string baseName = tagFullName.Split('[').First().Split('.').First();
                // Spaces and case are ignored on both sides, so "my tag" matches "MyTag".
                return t.Data.Name.Replace(" ", "").ToLower() == baseName.Replace(" ", "").ToLower();
            }
        }

        /// <summary>
        /// MatchesInclude and MatchesIncludeOnly pass identical arguments, and only
        /// MatchesIncludeExclude also passes the exclude list to UpdateWrapper.
        /// </summary>
        private sealed class TagFilterHandler
        {
            public TView Owner;
            public Dictionary<string, string> includeTags;
            public Dictionary<string, string> excludeTags;

            internal bool MatchesInclude(TagWrapper oWrapper)
            {
                return Owner.UpdateWrapper(oWrapper, includeTags, null);
            }

            internal bool MatchesIncludeExclude(TagWrapper oWrapper)
            {
                return Owner.UpdateWrapper(oWrapper, includeTags, excludeTags);
            }

            internal bool MatchesIncludeOnly(TagWrapper oWrapper)
            {
                return Owner.UpdateWrapper(oWrapper, includeTags, null);
            }
        }

        private sealed class IndexTagMatcher
        {
            public TagWrapper selectedTag;

            internal bool MatchesIndex(IndexTagWrapper oIndexTagWrapper)
            {
                // selectedTag.Index is read at each call, so later changes to that tag affect the
                // result.
                return oIndexTagWrapper.Index == selectedTag.Index;
            }
        }

        private sealed class NameMatcher
        {
            public TagWrapper targetTag;

            internal bool MatchesNameIgnoreCase(DataWrapper<TagWrapper> o)
            {
                // Both names are upper-cased, so the comparison ignores case, and neither name may
                // be null.
                return o.Data.Name.ToUpper() == targetTag.Name.ToUpper();
            }
        }

        private sealed class TargetIndexMatcher
        {
            public int targetIndex;

            internal bool MatchesTargetIndex(IndexTagWrapper oIndexTagWrapper)
            {
                return oIndexTagWrapper.Index == targetIndex;
            }
        }

        private sealed class AlarmTagMatcher
        {
            public TagAlarmItem AlarmItem;

            internal bool MatchesAlarmTag(AlarmsEditor.AlarmItem alarm)
            {
                // Alarms without a tag never match, which also keeps ToUpper from being called on
                // null.
                if (alarm.Tag == null)
                    return false;

                return alarm.Tag.ToUpper() == AlarmItem.TagName.ToUpper();
            }
        }
    }
}
