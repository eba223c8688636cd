using Kernel.Tag;
using System;

namespace Kernel.Tag
{
    /// <summary>
    /// 参考タグクラス
    /// <br>
    /// タグは全て[TagManager]内で管理されます。直接タグへアクセスせず、
    /// 本クラスの使用を推奨します。
    /// </summary>
    internal class TagReference : ITagReference
    {
        /// <summary>
        /// TagManager.SavedVersion captured at the last lookup; a mismatch triggers a fresh lookup.
        /// </summary>
        int _savedVersion;
        object? _reference;
        object? _name;
        bool _bNeedsSub;


        /// <summary>
        /// タグ名[string]から参照を初期化
        /// </summary>
        /// <param name="tagName">タグの名称</param>
        public TagReference(string tagName)
        {
            TagName = tagName;
        }


        /// <summary>
        /// タグから参照を初期化
        /// </summary>
        /// <param name="tag">タグ</param>
        public TagReference(ITag tag)
        {
            // Stores the tag without recording the version, so the first Tag access looks the name
            // up again unless SavedVersion is zero.
            _reference = tag;
            _name = tag.Name.ValueString;
        }


        /// <summary>
        /// The name of the tag.
        /// </summary>
        public string TagName
        {
            get
            {
                try
                {
                    // A failed cast is logged as a warning and an empty name is returned.
                    return (string)_name;
                }
                catch (Exception e)
                {
                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, e);
                    return "";
                }
            }
            set
            {
                // The version is captured before the lookup so later registry changes are
                // detected.
                _savedVersion = Kernel.Tag.TagManager.SavedVersion;
                bool b = false;
                if (this._reference is not null)
                {
                    // Remembers whether the previous reference was a dummy tag, so a swap to a
                    // real tag can be noticed.
                    b = TagManager.IsDummyTag((ITypeString)this._reference);
                }
                this._reference = TagManager.GetFromFullPath(value, false);
                // NeedsSubscription is raised only when a dummy tag is replaced by a real one; the
                // owner is expected to clear it.
                if (b && !TagManager.IsDummyTag((ITypeString)this._reference))
                {
                    this._bNeedsSub = true;
                }
                _name = value;
            }
        }

        /// <summary>
        /// The tag referenced.
        /// </summary>
        public ITag Tag
        {
            // 参照がNULLの場合、保存したタグ名から改めて参照する
            get
            {
                // Setting TagName repeats the name lookup and refreshes the stored version.
                if (this._reference is null || this._savedVersion != TagManager.SavedVersion)
                {
                    this.TagName = (string)_name;
                }
                return (ITag)this._reference;
            }
        }


        /// <summary>
        /// True if the subscription code that must be executed in CONDITIONALLY BY AN OWNER of this object.
        /// <br>
        /// </summary>
        public bool NeedsSubscription
        {
            get { return this._bNeedsSub; }
            set { this._bNeedsSub = value; }
        }
        /// <summary>
        /// true if the tag in the TagManager has been altered and if the reference tag has to be reloaded.
        /// </summary>
        public bool NeedsReload { get { return _savedVersion != TagManager.SavedVersion; } }
    }
}
