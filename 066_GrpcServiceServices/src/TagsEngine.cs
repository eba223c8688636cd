using Kernel.Engine;
using System;
using System.Globalization;
using ServiceCommonTypes.Tags;
using IEvent = Kernel.Tag.IEvent;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;

namespace GrpcService.Services
{
    //////////////////////////////////////////////////////
    /// <summary>
    /// Tags engine class. Include all methods and attributs to manage the tags from the own class
    /// </summary>
    public class TagsEngine : AbstractEngine
    {
        /********************************************* Attributs ***************************************************/
        #region Attributs
        #endregion

        /********************************************* Getters/Setters *********************************************/
        #region Getters/Setters
        /// <summary>
        /// Name of the engine used to identify the thread
        /// </summary>
        public override string EngineName
        {
            get
            { return "TagsEngine"; }
        }
        #endregion

        /********************************************* Events ******************************************************/
        #region Events

        public delegate void OnReceiveSetEventHandler(StateInfoWithTypeServer info);
        public event OnReceiveSetEventHandler OnReceiveSetEventEvent;

        /// <summary>
        /// Any handler with the same method and target is removed first, so registering again does not add a
        /// second subscription.
        /// </summary>
        public void RegisterOnReceiveSetEventEvent(OnReceiveSetEventHandler handler)
        {
            if (OnReceiveSetEventEvent != null)
                UnregisterOnReceiveSetEventEvent(handler);

            OnReceiveSetEventEvent += handler;
        }

        public void UnregisterOnReceiveSetEventEvent(OnReceiveSetEventHandler handler)
        {
            // The event is copied before reading its invocation list so that list stays fixed
            // while handlers are removed.
            var o = OnReceiveSetEventEvent;
            if (o is null)
                return;

            var invlist = o.GetInvocationList();

            // Handlers are matched by method and target, so delegates to the same method on different
            // targets are kept.
            foreach (var d in invlist)
                if (d.Method == handler.Method && Equals(d.Target, handler.Target))
                    OnReceiveSetEventEvent -= (OnReceiveSetEventHandler)d;
        }

        /// <summary>
        /// Sends a single change to the subscribers as a one-item array and always returns false,
        /// whether the event is sent, skipped or null.
        /// </summary>
        public override bool SetEvent(IEvent ev)
        {
            StateInfoWithTypeServer info = new StateInfoWithTypeServer();

            ChangedItemWithTypeServer[] tags = new ChangedItemWithTypeServer[1];

            if (ev != null)
            {

                // The event info is cast with "as", and a non-ITagProperty payload is skipped.
                var tag = ev.Info as ITagProperty;
                if (tag == null)
                    return false;

                var ttag = tag.Tag as ITag;

                // Changes on viewer tags are not passed on to remote clients.
                if (ttag != null && ttag.IsViewerTag)
                    return false;

                tags[0] = new ChangedItemWithTypeServer();

                // Dates use the history format with invariant culture so clients parse the same
                // text whatever the server locale; other types use Convert.ToString.
                if (tag.Type == EnumTagType.DateTime)
                    tags[0].Value = tag.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                else
                    tags[0].Value = Convert.ToString(tag.Value);

                tags[0].Type = (int)tag.Type;
                tags[0].PropertyIndex = tag.Index;

                if (ttag != null)
                {
                    tags[0].Key = TagKey.FormatTagName(ttag.Name.ValueString);
                }
                else
                {
                    DynamicVector vc = tag.Tag as DynamicVector;

                    if (vc != null)
                    {
                        tags[0].Key = TagKey.FormatTagName(TagManager.GetVectorFullName(vc));

                        // A vector being cleared is flagged so the client knows the size of the
                        // dynamic tag is changing.
                        if (vc.isCleaning) //this is a dyna multi line editor. signal client that it is so
                            tags[0].IsDynamicTagSize = true;
                    }
                    else
                        tags[0].Key = "";
                }

                // A viewer id that is not a valid GUID string makes the Guid constructor throw.
                if (!string.IsNullOrEmpty(tag.FromViewerId))
                    tags[0].ViewerId = new Guid(tag.FromViewerId);

                info.TagsData = tags;

                OnReceiveSetEventEvent?.Invoke(info);

                return false;
            }

            return false;
        }
        #endregion

        /********************************************* Constructor *************************************************/
        #region Constructor
        public TagsEngine() : base()
        {

        }
        #endregion

        /********************************************* Builders ****************************************************/
        #region Builders
        #endregion

        /********************************************* Destroyers **************************************************/
        #region Destroyers
        #endregion

        /********************************************* Organizers **************************************************/
        #region Organizers
        #endregion

        /********************************************* General *****************************************************/
        #region General
        #endregion

        /********************************************* Privates ****************************************************/
        #region Privates
        #endregion

        /********************************************* Statics *****************************************************/
        #region Statics

        /// <summary>
        /// Shared instance of the engine
        /// </summary>
        internal static TagsEngine Instance;

        /// <summary>
        /// Tag changes never make this engine reload.
        /// </summary>
        protected override bool EnableReloadOnTagChange { get => false;}
        #endregion
    }
}
