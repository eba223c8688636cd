/*
 * Handles two POST endpoints that write and read tag values by name. A write normalizes the name
 * first. A name missing from the server's event index is treated as a viewer-local value: it is
 * stored on the viewer matching the page id and queued as an update for that viewer. An indexed
 * name is coerced to its tag type, written while the shared server-update lock is held and the
 * server-update flag is raised, and its event is then signalled. A read returns the indexed
 * property's string form, or null.
 */
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using Microsoft.AspNetCore.Mvc;
using ServiceCommonTypes.Tags;
using WebAppServerApi.Classes;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;
using WPFHelpers.Converters;

namespace WebAppServerApi.Controllers
{
    public partial class TagController : ControllerBase
    {

        [HttpPost("writeTag")]
        public void WriteTag([FromBody] TagModel model)
        {
            // The normalized name is the key used both for the event index and for the viewer
            // update below.
            var tag = TagKey.FormatTagName(model.property);
            var value = model.value;

            if (WebApiServer.IndexToEvent.ContainsKey(tag) == false)
            {
                // Viewer-local writes need a viewer registered for the page id; without one the
                // request is dropped silently.
                var viewer = WebApiServer.getCurrentWebViewer(model.pageGuid);
                if (viewer == null)
                {
                    return;
                }

                // The viewer value is found by the text before the first ';', so "A;B" looks up
                // "A", while the queued update still carries the full name as its key.
                var preValueOfTagStr = tag;
                if (preValueOfTagStr.Contains(";"))
                {
                    preValueOfTagStr = preValueOfTagStr.Substring(0, preValueOfTagStr.IndexOf(";"));
                }

                var viewerTag = viewer.GetViewerTagValue(preValueOfTagStr);
                if (viewerTag == null)
                {
                    return;
                }
                // An update is queued only if the value changed. A stored null always counts as
                // changed; otherwise the stored value's string is compared with the incoming text.
                if (viewerTag.Value != null && viewerTag.Value.ToString() == value)
                {
                    return;
                }

                viewerTag.Value = value;

                var additional = new List<string>();
                foreach (var item in viewer.ItemsSubscribeByDoc)
                {
                    if (item.Value.Contains(tag.ToUpper()))
                    {
                        additional.Add(item.Key);
                    }
                }

                var tagViewerData = new ChangedItemWithType()
                {
                    Key = tag,
                    Value = value,
                    Type = viewerTag.Type,
                };

                // Queueing happens under a lock on the viewer's Items object, so other code
                // touching Items must lock that same object.
                var preValueLocker = viewer.Items;
                lock (preValueLocker)
                {
                    viewer.AddItemForUpdate(tagViewerData);
                }

                return;
            }

            IEvent tagEvent = WebApiServer.IndexToEvent[tag];
            var prop = tagEvent.Info as ITagProperty;
            if (prop is null)
            {
                return;
            }

            // The lock object is created on first use. The flag marks the writes inside as
            // server-originated, and the finally block clears it even on an exception or an early
            // return.
            lock (PermissionHandler.ServerUpdateLocker ?? (PermissionHandler.ServerUpdateLocker = new object()))
            {
                PermissionHandler.IsServerUpdate = true;
                try
                {
                switch (prop.Type)
                {
                    case EnumTagType.Integer:
                        {
                            // Integer tags keep a plain int as is. "true" and "false", in any
                            // case, become 1 and 0. Any other text is parsed as a double and
                            // truncated toward zero, so "3.9e1" gives 39 and "-2.7" gives -2. Any
                            // exception during this leaves the text as sent.
                            if (int.TryParse(value, out int t))
                            {
                                value = t.ToString();
                            }
                            else
                            {
                                try
                                {
                                    if (value.ToUpper().Equals("TRUE"))
                                    {
                                        value = "1";
                                    }
                                    else if (value.ToUpper().Equals("FALSE"))
                                    {
                                        value = "0";
                                    }
                                    else
                                    {
                                        // The web API's own parser: ExponentialToDoubleConverter is a WPF
                                        // IValueConverter, which the Linux runtime cannot load.
                                        var val = (double)Helpers.Converters.ConvertToDouble(value);
                                        var main = Math.Truncate(val);

                                        value = main.ToString();
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }

                            break;
                        }

                    case EnumTagType.Float:
                        {
                            // Float tags map true and false to 1 and 0 the same way. "NaN"
                            // abandons the whole write, and the event is not signalled. Text that
                            // ConvertToDouble returns null for is written unchanged.
                            if (value.ToUpper().Equals("TRUE"))
                            {
                                value = "1";
                            }
                            else if (value.ToUpper().Equals("FALSE"))
                            {
                                value = "0";
                            }
                            else if (value.ToUpper().Equals("NAN"))
                            {
                                return;
                            }
                            else
                            {
                                value = Helpers.Converters.ConvertToDouble(value)?.ToString() ?? value;
                            }

                            break;
                        }
                }

                // Index 0 backed by an ITag writes through SetValueWithEngineInfo. The engineInfo
                // field is built once and then reused, so a request without docName keeps the Info
                // set by an earlier request.
                if (prop.Index == 0)
                {
                    ITag tagState = prop.Tag as ITag;

                    if (tagState != null)
                    {
                        if (engineInfo == null)
                        {
                            engineInfo = new Kernel.Engine.EngineInfo(TagHelper.engine);
                        }

                        if (string.IsNullOrEmpty(model.docName) == false)
                        {
                            engineInfo.Info = model.docName;
                        }

                        // DateTime text goes through ProtobufConverter. A failure in converting or
                        // in setting is swallowed, and then nothing is written.
                        if (prop.Type == EnumTagType.DateTime)
                        {
                            try
                            {
                                DateTime date = ProtobufConverter.ConvertToDatetime(value);

                                tagState.SetValueWithEngineInfo(date, engineInfo);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            tagState.SetValueWithEngineInfo(value, engineInfo);
                        }
                    }
                    else
                    {
                        prop.Value = value;
                    }
                }
                else
                {
                    // Any nonzero index, or a property with no ITag behind it, is set directly
                    // through Value.
                    prop.Value = value;
                }
                }
                finally
                {
                    PermissionHandler.IsServerUpdate = false;
                }
            }

            string preValueOfTag = "";
            if (prop.Tag is ITag)
            {
                preValueOfTag = (string)(prop.Tag as ITag).Name.Value;

                if (preValueOfTag.Contains('/'))
                {
                    preValueOfTag = preValueOfTag.Substring(preValueOfTag.LastIndexOf('/') + 1);
                }
            }

            // Listeners are signalled only when CompareTo reports that the property differs from
            // the coerced value.
            if (prop.CompareTo(value) != 0)
            {
                tagEvent.Set();
            }
        }

        [HttpPost("ReadTag")]
        public string? ReadTag([FromBody] TagModel model)
        {
            // The name is normalized exactly as in WriteTag, so both endpoints use the same index
            // key. Viewer-local values are not reachable here, and unknown names return null.
            var tag = TagKey.FormatTagName(model.property);

            if (WebApiServer.IndexToEvent.ContainsKey(tag) == false)
            {
                return null;
            }

            IEvent tagEvent = WebApiServer.IndexToEvent[tag];
            var prop = tagEvent.Info as ITagProperty;

            // Events whose Info is not an ITagProperty also return null.
            if (prop is not null)
            {
                return prop.ValueString;
            }

            return null;
        }
    }
}
