/*
 * Exposes HTTP endpoints that write and read tag values and report a viewer page's session
 * details. WriteTag looks the normalized key up in WebApiServer.IndexToEvent. If the key is found,
 * it coerces the incoming string to the tag's type and stores it under
 * PermissionHandler.ServerUpdateLocker while IsServerUpdate is raised, then may signal the entry.
 * If the key is not found, it updates the viewer page given by pageGuid and queues a change for
 * it. ReadTag uses the same map, and GetSystemTagsViewer reads the viewer's user and activation
 * time.
 */
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Microsoft.AspNetCore.Mvc;
using ServiceCommonTypes.Tags;
using System;
using System.Globalization;
using System.Linq;
using WebAppServerApi.Classes;
using WebAppServerApi.Helpers;
using WPFHelpers.Converters;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class TagController : ControllerBase
    {
        /// <summary>
        /// Shared by all requests and created on the first engine write; each request with a
        /// non-empty docName overwrites its Info, so it holds the most recent one.
        /// </summary>
        private static EngineInfo info;

        [HttpPost("writeTag")]
        public void WriteTag([FromBody] Models.TagModel model)
        {
            // The same normalized key is used for the event lookup, the viewer lookup and the
            // queued change item.
            var key = ServiceCommonTypes.Tags.TagKey.FormatTagName(model.property);
            var value = model.value;
            if (WebApiServer.IndexToEvent.ContainsKey(key))
            {
                var etag = WebApiServer.IndexToEvent[key];
                var tag = etag.Info as ITagProperty;

                if (tag == null)
                    return;

                // The flag is raised before the lock is taken and is cleared in the finally block,
                // which also covers the early NaN return.
                PermissionHandler.IsServerUpdate = true;
                // The shared lock object is created on first use when none exists yet.
                if (PermissionHandler.ServerUpdateLocker == null)
                    PermissionHandler.ServerUpdateLocker = new object();
                try
                {
                lock (PermissionHandler.ServerUpdateLocker)
                {
                    if (tag.Type == EnumTagType.Integer)
                    {
                        // Integer tags take plain integers re-formatted, so "+007" becomes "7".
                        // "true"/"false" in any case become 1/0. Anything else goes through the
                        // exponential converter and is truncated toward zero, so 2.7 becomes 2 and
                        // -2.7 becomes -2. If conversion throws, the value stays as sent.
                        if (int.TryParse(value, out int convertedValue))
                        {
                            value = convertedValue.ToString();
                        }
                        else
                        {
                            try
                            {
                                if (value.ToUpper().Equals("TRUE")) value = "1";
                                else if (value.ToUpper().Equals("FALSE")) value = "0";
                                else
                                {
                                    double val = (double)new WPFHelpers.Converters.ExponentialToDoubleConverter().ConvertBack(value, typeof(double), null, System.Threading.Thread.CurrentThread.CurrentCulture);
                                    val = Math.Truncate(val);
                                    value = val.ToString();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else if (tag.Type == EnumTagType.Float)
                    {
                        // A NaN text aborts the whole write: nothing is stored and nothing is
                        // signaled. Other text is converted with no catch, so a conversion failure
                        // escapes the action.
                        if (value.ToUpper().Equals("TRUE")) value = "1";
                        else if (value.ToUpper().Equals("FALSE")) value = "0";
                        else if (value.ToUpper().Equals("NAN"))
                        {
                            PermissionHandler.IsServerUpdate = false;
                            return;
                        }
                        else
                        {
                            var value2 = new WPFHelpers.Converters.ExponentialToDoubleConverter().ConvertBack(value, typeof(double), null, System.Threading.Thread.CurrentThread.CurrentCulture);
                            value = value2.ToString();
                        }
                    }

                    // Only index 0 backed by an ITag is written through the engine with
                    // EngineInfo; any other property takes the string directly.
                    var itag = tag.Index == 0 ? tag.Tag as ITag : null;
                    if (itag == null)
                    {
                        tag.Value = value;
                    }
                    else
                    {
                        if (info == null) info = new EngineInfo(TagHelper.engine);
                        if (!string.IsNullOrEmpty(model.docName))
                            info.Info = model.docName;

                        if (tag.Type == EnumTagType.DateTime)
                        {
                            try
                            {
                                // A DateTime text that cannot be converted is dropped silently,
                                // yet the signal check below still runs.
                                var datetime = Kernel.Helpers.ProtobufConverter.ConvertToDatetime(value);
                                itag.SetValueWithEngineInfo(datetime, info);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            itag.SetValueWithEngineInfo(value, info);
                        }
                    }
                }
                }
                finally
                {
                PermissionHandler.IsServerUpdate = false;
                }

                // The tag is compared with the normalized string; when they compare equal, the
                // event is not set.
                if (((IComparable)tag).CompareTo(value) == 0)
                    return;
                etag.Set();
                return;
            }

            var webViewer1 = WebApiServer.getCurrentWebViewer(model.pageGuid);
            if (webViewer1 != null)
            {
                var tagKey = key;
                // Viewer items are looked up by the part before the first semicolon, but the
                // queued change keeps the full key.
                if (tagKey.Contains(";"))
                    tagKey = tagKey.Substring(0, tagKey.IndexOf(";"));
                ViewerTagItem tagItem = webViewer1.GetViewerTagValue(tagKey);
                if (tagItem != null)
                {
                    // A change is queued only when the stored value differs or is null, so
                    // repeated identical writes add nothing.
                    if (tagItem.Value == null || tagItem.Value.ToString() != value)
                    {
                        tagItem.Value = value;
                        var ch = new ChangedItemWithType()
                        {
                            Key = key,
                            Value = value,
                            Type = tagItem.Type,
                        };

                        // Queueing is serialized on the viewer's Items collection.
                        lock (webViewer1.Items)
                            webViewer1.AddItemForUpdate(ch);
                    }
                }
            }
        }

        [HttpPost("ReadTag")]
        public string ReadTag([FromBody] Models.TagModel model)
        {
            var key = ServiceCommonTypes.Tags.TagKey.FormatTagName(model.property);
            // Returns null when the key is unknown or its Info is not an ITagProperty; unlike
            // WriteTag, there is no viewer fallback.
            if (WebApiServer.IndexToEvent.ContainsKey(key))
            {
                var evento = WebApiServer.IndexToEvent[key];
                var tag = evento.Info as ITagProperty;

                if (tag != null)
                {
                    return tag.ValueString;
                }
            }
            return null;
        }

        [HttpGet("getSystemTagsViewer/{pageGuid}")]
        public string[] GetSystemTagsViewer(string pageGuid)
        {
            var webViewer = WebApiServer.getCurrentWebViewer(pageGuid);
            // The four slots are user name, profile name, activation time and elapsed seconds;
            // they stay empty strings when the viewer or user is missing.
            string[] res = new string[4] { "", "", "", "" };

            if (webViewer != null)
            {
                if (webViewer.CurrentUser != null)
                {
                    res[0] = webViewer.CurrentUser.Name;
                }
                if (webViewer.CurrentUser != null && webViewer.CurrentUser.UserProfile != null)
                {
                    res[1] = webViewer.CurrentUser.UserProfile.Name;
                }
                // The project's date format is applied with the invariant culture, so the output
                // does not depend on the server locale.
                res[2] = webViewer.ActivatedTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture);
                System.TimeSpan span = DateTime.Now - webViewer.ActivatedTime;
                // Elapsed local time is truncated to whole seconds, so 90.9 seconds gives "90".
                res[3] = ((int)span.TotalSeconds).ToString();
            }
            return res;
        }
    }
}
