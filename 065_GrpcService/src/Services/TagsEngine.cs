/*
 * Converts kernel tag events into single-item StateInfoWithTypeServer messages and passes them to
 * subscribers of a lock-free event. SetEvent takes the tag property carried by the event, skips
 * viewer tags, formats the value and the key, then invokes a snapshot of the current handler.
 * RegisterOnReceiveSetEventEvent first removes any subscribed delegate with the same method and
 * then adds the handler, so each method is subscribed at most once through it. SetEvent returns
 * false on every path.
 */
using ServiceCommonTypes.Tags;
using System;
using System.Threading;

namespace GrpcService.Services
{
    using ConfigSuite.ProjectSettings;
    using System.Globalization;
    using Kernel.Engine;
    using Kernel.Tag;
    using Kernel;

    public class TagsEngine : AbstractEngine
    {

        public delegate void OnReceiveSetEventHandler(StateInfoWithTypeServer e);
        private OnReceiveSetEventHandler OnReceiveSetEvent; 

        /// <summary>
        /// Add and remove build a new combined delegate and retry the compare-exchange if another
        /// thread changed the field in between, so concurrent subscribers do not overwrite each
        /// other.
        /// </summary>
        public event OnReceiveSetEventHandler OnReceiveSetEventEvent
        {
            add
            {
                OnReceiveSetEventHandler onEvent;
                OnReceiveSetEventHandler original;

                do
                {
                    original = OnReceiveSetEvent;
                    onEvent = (OnReceiveSetEventHandler)System.Delegate.Combine(original, value);
                }
                while (Interlocked.CompareExchange(ref OnReceiveSetEvent, onEvent, original) != original);
            }
            remove
            {
                OnReceiveSetEventHandler onEvent;
                OnReceiveSetEventHandler original;

                do
                {
                    original = OnReceiveSetEvent;
                    onEvent = (OnReceiveSetEventHandler)System.Delegate.Remove(original, value);
                }
                while (Interlocked.CompareExchange(ref OnReceiveSetEvent, onEvent, original) != original);
            }
        }
        public void RegisterOnReceiveSetEventEvent(OnReceiveSetEventHandler handler)
        {

            // make sure this isn't a duplicate!
            if (OnReceiveSetEvent != null)
                UnregisterOnReceiveSetEventEvent(handler);


            OnReceiveSetEventEvent += handler;

        }

        public void UnregisterOnReceiveSetEventEvent(OnReceiveSetEventHandler handler)
        {

            // make sure there is something there to remove
            if (OnReceiveSetEvent == null)
                return;

            var delegates = OnReceiveSetEvent.GetInvocationList();

            foreach (var d in delegates)
            {
                // Matching is by Method alone, ignoring the target instance, so delegates of the
                // same method on different objects are all removed.
                if (d.Method == handler.Method)
                {
                    OnReceiveSetEventEvent -= (OnReceiveSetEventHandler)d;
                }
            }
        }

        public override string EngineName => "TagsEngine";

        public override bool SetEvent(Kernel.Tag.IEvent ev)
        {
            StateInfoWithTypeServer stateInfoWithType = new StateInfoWithTypeServer();

            ChangedItemWithTypeServer[] arr = new ChangedItemWithTypeServer[1];

            if (ev == null)
                return false;

            ITagProperty stateInfo = ev.Info as ITagProperty;

            ITag tag = stateInfo.Tag as ITag;

            if (tag != null && tag.IsViewerTag)
                return false;

            arr[0] = new ChangedItemWithTypeServer();

            // DateTime values use the project historics format under the invariant culture, so the
            // text does not depend on the server locale; other types go through Convert.ToString.
            if (stateInfo.Type == EnumTagType.DateTime)
            {
                arr[0].Value = stateInfo.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
            }
            else
            {
                arr[0].Value = Convert.ToString(stateInfo.Value);
            }

            // The tag type travels as the enum's integer value.
            arr[0].Type = (int) stateInfo.Type;

            arr[0].PropertyIndex = stateInfo.Index;

            // Plain tags are keyed by their formatted name and dynamic vectors by their full
            // vector name; anything else gets an empty key. A vector that is cleaning also sets
            // IsDynamicTagSize.
            if (stateInfo.Tag is ITag)
            {
                arr[0].Key = TagKey.FormatTagName(((ITag)stateInfo.Tag).Name.ValueString);
            }
            else
            {
                DynamicVector vector = stateInfo.Tag as DynamicVector;

                if (vector == null)
                {
                    arr[0].Key = "";
                }
                else
                {
                    arr[0].Key = TagKey.FormatTagName(TagManager.GetVectorFullName(vector));

                    if (vector.isCleaning)
                        arr[0].IsDynamicTagSize = true;
                }
            }

            if (!string.IsNullOrEmpty(stateInfo.FromViewerId))
            {
                // FromViewerId must be a GUID string here, or the Guid constructor throws a
                // FormatException.
                arr[0].ViewerId = new System.Guid(stateInfo.FromViewerId);
            }

            stateInfoWithType.TagsData = arr;

            // Copying to a local means a concurrent unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            OnReceiveSetEventHandler handler = OnReceiveSetEvent;

            if (handler == null)
                return false;

            handler(stateInfoWithType);
            return false;
        }

        protected override bool EnableReloadOnTagChange => false;
    }
}
