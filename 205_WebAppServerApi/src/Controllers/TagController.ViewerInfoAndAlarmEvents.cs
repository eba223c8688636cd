/*
 * Exposes HTTP endpoints that describe the web viewer calling them and the runtime tags it asks
 * about, and keeps static handler chains used to fetch alarm history, the oldest event and events.
 * The viewer endpoints look up a session by page guid, or read the client address from the request
 * and substitute the MachineIP tag's value when that address mentions localhost. GetHostName then
 * resolves the chosen address through DNS. The tag endpoints hand name resolution to TagManager
 * and serialise the limits of numeric tags into JSON strings. The three private events share a
 * lock-free add/remove pattern over static delegate fields, and the Register methods first strip
 * any equal handler so a repeated registration replaces the earlier one instead of stacking it.
 */
using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using Kernel.Tag;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    ///     Controller Api restituisce informazioni relativi ai tag
    /// </summary>
    public partial class TagController : ControllerBase
    {
#pragma warning disable 1591

        #region getSystemTagsViewer
        /// <summary>
        ///     Restituisce alcune informazioni, come il nome utente, il profilo dell'utente, data di accesso al
        ///     pagina web,
        ///     tempo della permanenza nella pagina web
        /// </summary>
        /// <param name="pageGuid">Identificativo univoco che quella istanza iniziale della pagina web</param>
        /// <returns>Stringa contenete Nome, Profilo, attivazione e permanenza della pagina web</returns>
        [HttpGet("getSystemTagsViewer/{pageGuid}")]
        public string[] GetSystemTagsViewer(string pageGuid)
        {
            // Four empty slots are returned when the guid matches no viewer or the viewer has no
            // user, so callers always get an array of length four: name, profile name, activation
            // time, seconds elapsed.
            var result = new string[4] { "", "", "", "" };
            var wViewer = WebApiServer.getCurrentWebViewer(pageGuid);
            if (wViewer != null)
            {
                if (wViewer.CurrentUser != null)
                {
                    result[0] = wViewer.CurrentUser.Name;
                    result[1] = wViewer.CurrentUser.UserProfile.Name;
                    // Invariant culture keeps the formatted activation time independent of the
                    // server locale; the pattern itself comes from project settings.
                    result[2] = wViewer.ActivatedTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture);
                    // The int cast truncates toward zero, so a viewer activated 90.7 seconds ago
                    // yields "90".
                    result[3] = ((int)(DateTime.Now - wViewer.ActivatedTime).TotalSeconds).ToString();
                }
            }
            return result;
        }
        #endregion

        #region GetViewerIP
        /// <summary>
        ///     Restituisce l'IP della macchina che accede alla pagina web
        /// </summary>
        /// <returns>Stringa indicante l'IP</returns>
        [HttpPost("GetViewerIP")]
        public string GetViewerIP()
        {
            string? res = WebApiServer.GetClientIp(this.Request);
            // The check is case-insensitive through ToLower. A localhost client is the server's
            // own machine, so the MachineIP tag supplies an address meaningful to the page; if
            // that tag is absent the original text is returned.
            if (res.ToLower().Contains("localhost"))
            {
                var tg = TagManager.GetRuntimeTagFromTagName("MachineIP") as ITag;
                res = tg != null ? tg.Value.ValueString : res;
            }
            return res;
        }
        #endregion


        #region GetHostName
        /// <summary>
        ///     Restituisce l'Hostname della macchina che accede alla pagina web
        /// </summary>
        /// <returns>Stringa indicante l'Hostname</returns>
        [HttpPost("GetHostName")]
        public string GetHostName()
        {
            string res = "";
            string? ip = WebApiServer.GetClientIp(this.Request);

            // This is the same localhost substitution as in GetViewerIP, so the DNS lookup below
            // targets the machine address rather than a loopback name.
            if (ip.ToLower().Contains("localhost"))
            {
                var tg = TagManager.GetRuntimeTagFromTagName("MachineIP") as ITag;
                ip = tg != null ? tg.Value.ValueString : ip;
            }

            IPHostEntry entry;
            // A SocketException from resolution, such as an address with no reverse record, yields
            // an empty string instead of an error response; other exception types are not caught
            // here.
            try
            {
                entry = Dns.GetHostEntry(ip.ToString());
            }
            catch (SocketException)
            {
                return "";
            }
            if (entry == null)
                return "";

            res = entry.HostName;
            // Only the first label of a qualified name is returned, so "pc01.plant.local" becomes
            // "pc01", while a name without dots is returned unchanged.
            if (!res.Contains("."))
                return res;

            res = res.Substring(0, res.IndexOf("."));
            return res;
        }
        #endregion

        #region GetITagsNames
        /// <summary>
        ///     Restituisce il nome del tag a partire dal nome cosi come scritto all'interno dell'ERA. <br />
        ///     Supporto sintassi estesa <br />
        ///     In caso di errore restituisce <c>NULL</c>
        /// </summary>
        /// <param name="tagName"></param>
        /// <example>
        ///     <para>
        ///
        ///             \ts(ID)s\.\p(NamePLC)p\,
        ///             string.Format(@"\\ts(ID{0})s\.TAGINT_1",grid.CurrentRow.Index)
        ///         
        ///     </para>
        /// </example>
        /// <returns>Il nome vero del tag.</returns>
        [HttpPost("GetITagsNames")]
        public List<string> GetITagsNames(TagModel model)
        {
            #region Method Code

            // Resolution, including the extended syntax shown in the summary, happens entirely in
            // TagManager; this endpoint only unwraps the model.
            return TagManager.GetITagsNames(model.tagName);

            #endregion
        }
        #endregion

        #region GetTagsMinMax

        /// <summary>
        /// Restituisce i valori massimo e minimo dei tag dato un'elenco di nomi.<br/>
        /// I tag che non implementano la classe <see cref="ITagNumeric"/> , non vengono considerati.
        /// </summary>
        /// <param name="tagsName">List di tag</param>
        /// <returns>Lista di stringhe in formato json contente nome, min e max riferiti ad ogni tag</returns>
        [HttpPost("GetTagsMinMax")]
        public List<string> GetTagsMinMax(TagModel model)
        {
            List<string> res = new List<string>();
            // Names that resolve to no tag or to a non-numeric tag are skipped silently. The
            // result can therefore be shorter than the input and cannot be matched by index, so
            // each entry carries its own name.
            foreach (string s in model.tagsName)
            {
                var tg = TagManager.GetRuntimeTagFromTagName(s) as ITagNumeric;
                if (tg != null)
                {
                    // Each entry is a separate JSON string rather than an object. Commas in the
                    // limit text are turned into dots, so a value formatted as "1,5" is sent as
                    // "1.5".
                    JsonObject item = new JsonObject {
                        { "name", s },
                        { "min", tg.MinValue.ValueString.Replace(",",".") },
                        { "max", tg.MaxValue.ValueString.Replace(",", ".") }
                    };
                    res.Add(item.ToJsonString());
                }
            }
            return res;
        }
        #endregion

        #region GetAlarmHistory

        /// <summary>
        /// Event to retrieve history alarms
        /// </summary>
        private static event GetAlarmHistoryHandlerItems OnGetAlarmHistoryEventItems
        {
            // Delegates are immutable, so a new combined chain is built and published only if the
            // field still holds the chain it was built from. If another thread swapped it first,
            // CompareExchange returns that newer chain and the loop retries on it, so no
            // concurrent registration is lost.
            add
            {
                GetAlarmHistoryHandlerItems current = getAlarmHistoryHandlerItems;
                GetAlarmHistoryHandlerItems previous;
                do
                {
                    previous = current;
                    var combined = (GetAlarmHistoryHandlerItems)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref getAlarmHistoryHandlerItems, combined, previous);
                } while (current != previous);
            }
            // Removal uses the same retry loop. Delegate.Remove drops the last matching occurrence
            // and yields null when the chain becomes empty.
            remove
            {
                GetAlarmHistoryHandlerItems current = getAlarmHistoryHandlerItems;
                GetAlarmHistoryHandlerItems previous;
                do
                {
                    previous = current;
                    var reduced = (GetAlarmHistoryHandlerItems)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref getAlarmHistoryHandlerItems, reduced, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Removing any equal handler before adding keeps a single copy per target and method when
        /// this is called again with the same handler.
        /// </summary>
        public static void RegisterOnGetAlarmHistoryEventItems(GetAlarmHistoryHandlerItems handler)
        {
            if (getAlarmHistoryHandlerItems != null)
                UnregisterOnGetAlarmHistoryEventItems(handler);
            OnGetAlarmHistoryEventItems += handler;
        }
        public static void UnregisterOnGetAlarmHistoryEventItems(GetAlarmHistoryHandlerItems handler)
        {
            if (getAlarmHistoryHandlerItems != null)
            {
                // The invocation list is a snapshot, so removing inside the loop does not disturb
                // iteration. One removal is done per matching entry, which also clears duplicates.
                Delegate[] invocationList = getAlarmHistoryHandlerItems.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate d = invocationList[i];
                    // Matching is by target and method, the same identity Delegate.Remove uses for
                    // single-method delegates, so a delegate created anew from the same instance
                    // and method is still found.
                    if ((d.Target == handler.Target) && (d.Method == handler.Method))
                        OnGetAlarmHistoryEventItems -= handler;
                }
            }
        }
        #endregion

        #region GetOldestEvent

        /// <summary>
        /// Event to retrieve the oldest event
        /// </summary>
        private static event GetOldestEventHandler OnGetOldestEvent
        {
            // This is the same compare-and-swap retry as the alarm history event, applied to the
            // oldest-event handler field.
            add
            {
                GetOldestEventHandler current = getOldestEventHandler;
                GetOldestEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (GetOldestEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref getOldestEventHandler, combined, previous);
                } while (current != previous);
            }
            remove
            {
                GetOldestEventHandler current = getOldestEventHandler;
                GetOldestEventHandler previous;
                do
                {
                    previous = current;
                    var reduced = (GetOldestEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref getOldestEventHandler, reduced, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// As with alarm history, any equal handler is unregistered first so repeated calls leave
        /// one copy in the chain.
        /// </summary>
        public static void RegisterOnGetOldestEvent(GetOldestEventHandler handler)
        {
            if (getOldestEventHandler != null)
                UnregisterOnGetOldestEvent(handler);
            OnGetOldestEvent += handler;
        }
        public static void UnregisterOnGetOldestEvent(GetOldestEventHandler handler)
        {
            if (getOldestEventHandler != null)
            {
                // This takes a snapshot of the chain, and each entry matching by target and method
                // triggers one removal through the lock-free remove accessor.
                Delegate[] invocationList = getOldestEventHandler.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    Delegate d = invocationList[i];
                    if ((d.Target == handler.Target) && (d.Method == handler.Method))
                        OnGetOldestEvent -= handler;
                }
            }
        }
        #endregion

        #region GetEvents

        /// <summary>
        /// Event to retrieve Events
        /// </summary>
        private static event GetEventsHandler OnGetEvents
        {
            // The events handler field uses the same lock-free combine-and-retry pattern as the
            // two events above.
            add
            {
                GetEventsHandler current = getEventsHandler;
                GetEventsHandler previous;
                do
                {
                    previous = current;
                    var combined = (GetEventsHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref getEventsHandler, combined, previous);
                } while (current != previous);
            }
            remove
            {
                GetEventsHandler current = getEventsHandler;
                GetEventsHandler previous;
                do
                {
                    previous = current;
                    var reduced = (GetEventsHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref getEventsHandler, reduced, previous);
                } while (current != previous);
            }
        }
        #endregion
#pragma warning restore 1591
    }
}
