/*
 * Nested helpers of MultiTagViewer pick out viewer items by path. ImageFilter and ColumnKeyFilter
 * each store a target string and report whether an item's Path equals it exactly, using ordinal,
 * case-sensitive string equality. Each filter class, like PredicateCache, exposes a static cached
 * instance through a getter that returns the field unchanged, and the filters add an emptiness
 * check. A delegate type for handlers taking a tag name is declared alongside.
 */
using Kernel.Tag;
using Memento;
using System;
using static Graphics.Objects.MultiTagViewer;
using ConfigSuite.AttributeHelper;
using MultiTagViewerBinding;
using App.RowModels;
using SWTB.SymbolFactory.API;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
    {
        private sealed partial class PredicateCache
        {
            internal static PredicateCache GetCachedInstance()
            {
                return CachedInstance;
            }
        }

        private sealed class ImageFilter
        {
            public string TargetPath;
            internal static ImageFilter CachedFilter;

            internal bool MatchesPath(MultiTagViewerItem oItem)
            {
                // A null TargetPath matches only an item whose Path is also null.
                return oItem.Path == TargetPath;
            }

            internal static bool IsCacheEmpty()
            {
                // Reports true until CachedFilter has been assigned.
                return CachedFilter == null;
            }

            internal static ImageFilter GetCachedFilter()
            {
                return CachedFilter;
            }
        }

        private sealed class ColumnKeyFilter
        {
            public string TargetItemPath;
            internal static ColumnKeyFilter CachedMatcher;

            /// <summary>
            /// Same exact comparison as ImageFilter.MatchesPath, made against TargetItemPath.
            /// </summary>
            internal bool MatchesItemPath(MultiTagViewerItem item)
            {
                return item.Path == TargetItemPath;
            }

            internal static bool IsMatcherCacheEmpty()
            {
                return CachedMatcher == null;
            }

            internal static ColumnKeyFilter GetCachedMatcher()
            {
                return CachedMatcher;
            }
        }

        public delegate void UpdateMVTDynamicHandler(string tagName);
    }
}
