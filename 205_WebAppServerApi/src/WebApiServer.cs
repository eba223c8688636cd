/*
 * Relays tag value changes and alarm events from the kernel to the web viewer pages that
 * subscribed to them. Three static tables are shared by every instance: page GUID to WebViewer,
 * subscription key to the IEvent hooked on the tag property, and subscription key to the GUIDs of
 * the pages using it. SetEvent turns a changed property into an upper-cased "NAME;INDEX" item and
 * queues a separate copy on each page subscribed to that key. A timer started by InitWebApiServer
 * drops pages that stopped polling and prunes closed screens. Tag removal and alarm callbacks
 * registered there keep the tables and the viewers' alarm lists current.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Linq;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebAppServerApi.Classes;
using System.Linq;
using Kernel.Alarm;
using System.Globalization;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using System.Net;
using Kernel.ProjectInfo;

namespace WebAppServerApi
{
    /// <summary>
    /// Only SetEvent and the two property overrides are instance members. The tables and all
    /// subscription management are static, so every engine instance works on the same data.
    /// </summary>
    public class WebApiServer : AbstractEngine
    {
        //объявления для условий и их флагов
        public const string SUBSCRIBE_LOCK = "SUBSCRIBING_LOCK";

        //конструктор по умолчанию
        public WebApiServer()
        {
            // The adjusted culture is assigned only to the thread that runs this constructor, and
            // other threads keep their own culture.
            System.Globalization.CultureInfo culture = ConfigSuite.Internationalization.InternationalizationHelper.GetCulture();

            // If either the culture or the project settings are missing, the thread culture is
            // left unchanged.
            if (culture != null && ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                // Задаём фомат времени и даты
                if (!string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat))
                    culture.DateTimeFormat.LongTimePattern = ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat;

                // Each setting is applied only when it is non-empty, so an empty setting keeps the
                // culture's own pattern.
                if (!string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateSeparator))
                    culture.DateTimeFormat.DateSeparator = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateSeparator;

                if (!string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat))
                    culture.DateTimeFormat.ShortDatePattern = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat;

                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        #region Члены

        /// <summary>
        /// Holds one IEvent per upper-cased subscription key, shared by all pages. An entry is
        /// removed and its property unsubscribed once no page lists the key in mTagsIndexToId.
        /// </summary>
        private static Dictionary<string, IEvent> mPropsToWrite;
        /// <summary>
        /// Maps the same keys to the GUIDs of the pages that want them. SetEvent uses it to decide
        /// which viewers receive a change.
        /// </summary>
        private static Dictionary<string, List<string>> mTagsIndexToId;
        /// <summary>
        /// Besides mapping pages, this dictionary is the lock object that SetEvent, CheckViewer,
        /// OnSetAlarmEvent and Unsubscribe take around table access.
        /// </summary>
        private static Dictionary<string, WebViewer> mIdToWebViewer;
        /// <summary>
        /// индекс с переменными св-ва которых подписаны через DynVectors или BasicTags, их индексы передаются в IEvent.Name.ValueString
        /// </summary>
        public static Dictionary<string, IEvent> IndexToEvent { get { return mPropsToWrite; } }

        /// <summary>
        /// Вектор с проиндексированными индексами переменных, которые закидывается в тег с индексами векторов и в обычных тегах
        /// </summary>
        public static Dictionary<string, List<string>> IndexToId { get { return mTagsIndexToId; } }

        /// <summary>
        /// страница , на которой подписаны динамические теги по её GUID
        /// ключ- GUID страницы, значение - таблица с тегами
        /// </summary>
        public static Dictionary<string, WebViewer> IdToViewer { get { return mIdToWebViewer; } }

        #endregion

        #region Инициализация

        /// <summary>
        /// Creates the tables before any static member is used, and no member of this class assigns
        /// them again.
        /// </summary>
        static WebApiServer()
        {
            mIdToWebViewer = new Dictionary<string, WebViewer>();
            mPropsToWrite = new Dictionary<string, IEvent>();
            mTagsIndexToId = new Dictionary<string, List<string>>();
        }
        /// <summary>
        /// Kept in a field so that a repeated Init and Finalize can dispose the running timer.
        /// </summary>
        private static Timer mPageAliveChecker = null;
        public static void InitWebApiServer()
        {
            // The check period is 30 000 ms, which is 30 seconds.
            const int timerDelay = 30 * 1000;
            // A repeated Init disposes the previous timer first, so only one page checker runs at
            // a time.
            if (mPageAliveChecker != null)
            {
                mPageAliveChecker.Dispose();
            }
            // A due time of 0 makes the first check run immediately on a thread-pool thread, and
            // later checks run every 30 seconds.
            mPageAliveChecker = new Timer(CheckViewer, null, 0, timerDelay);
            // FinalizeWebApiServer unregisters these same two method groups, so the handlers must
            // stay static methods of this class.
            TagManager.RegisterOnTagRemoved(UpdateTagSubscription);
            GrpcService.Services.AlarmsService.RegisterOnSetEvent(OnSetAlarmEvent);
        }

        public static void FinalizeWebApiServer()
        {
            if (mPageAliveChecker != null)
            {
                // The field is nulled after disposal, so a later InitWebApiServer starts a fresh
                // timer without disposing it twice.
                mPageAliveChecker.Dispose();
                mPageAliveChecker = null;
            }
            TagManager.UnregisterOnTagRemoved(UpdateTagSubscription);
            GrpcService.Services.AlarmsService.UnregisterOnSetEvent(OnSetAlarmEvent);
        }

        /// <summary>
        /// Поток проверяет активность страниц
        /// </summary>
        public static void CheckViewer(object param)
        {
            // Dead pages are only collected inside the lock. Unsubscribe removes entries from
            // mIdToWebViewer, and doing that while enumerating its Values would throw
            // InvalidOperationException.
            List<WebViewer> pagesToRemove = new List<WebViewer>();

            lock (mIdToWebViewer)
            {
                Dictionary<string, WebViewer>.ValueCollection values = mIdToWebViewer.Values;

                foreach (WebViewer item in values)
                {
                    // For a live page the counters are reset for the next period. CheckCloseDocs
                    // is called before the per-screen counters are reset.
                    if (!item.IsAlive())
                        pagesToRemove.Add(item);
                    else
                    {
                        item.ResetCount();
                        checkCloseDocsInViewer(item);
                        item.ResetViewerDocsCount();
                    }
                }
            }

            if (pagesToRemove.Count > 0)
            {
                foreach (WebViewer item in pagesToRemove)
                {
                    Unsubscribe(item.Id);
                }
            }
        }

        /// <summary>
        /// Проверка закрытия мнемосхем
        /// </summary>
        /// <param name="d"></param>
        private static void checkCloseDocsInViewer(object d)
        {
            // The parameter is typed object but must be a WebViewer. A null viewer is ignored.
            if (d == null)
            {
                return;
            }

            // For each screen reported closed, the tags that CheckTagsToUnsubscribe returns for it
            // are unsubscribed for this page, and the screen's tag list is then dropped. Closed
            // screens without a tag list are skipped.
            var docNames = ((WebViewer)d).CheckCloseDocs();

            foreach (var p in docNames)
            {
                if (!((WebViewer)d).ItemsSubscribeByDoc.TryGetValue(p, out var docTags))
                {
                    continue;
                }

                var removedTags = ((WebViewer)d).CheckTagsToUnsubscribe(p, docTags);
                if (removedTags.Count > 0)
                {
                    // Goes through UnsubscribeProperties, so a shared property is released only
                    // when this page was its last subscriber.
                    UnsubscribeProperties(((WebViewer)d).Id, removedTags.ToArray());
                }

                ((WebViewer)d).ItemsSubscribeByDoc.Remove(p);
            }
        }
        /// <summary>
        /// Accepts either alarm item type and copies group, message, priority and time. Any other
        /// argument leaves ev with its default field values but still reaches every viewer.
        /// </summary>
        private static void OnSetAlarmEvent(object d)
        {
            EventItem ev = new EventItem();
            if (d is ServiceCommonTypes.Alarm.EventItemSCT sctItem)
            {
                ev.GroupString = sctItem.Group;
                ev.MessageString = sctItem.Message;
                ev.PriorityInt = sctItem.Priority;
                ev.EventTime = sctItem.OrderTime;
            }
            else if (d is EventItem eventItem)
            {
                ev.GroupString = eventItem.GroupString;
                ev.MessageString = eventItem.MessageString;
                ev.PriorityInt = eventItem.PriorityInt;
                ev.EventTime = eventItem.EventTime;
            }

            if (mIdToWebViewer == null)
            {
                return;
            }

            lock (mIdToWebViewer)
            {
                AlarmEventHistItem item = new AlarmEventHistItem();
                // Formatted with the project date-time pattern under the invariant culture and
                // wrapped in double quotes, so the text does not depend on the thread culture.
                item.EventTime = "\"" + ev.EventTime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture) + "\"";
                item.Group = ev.GroupString;
                item.Priority = ev.PriorityInt;
                item.Message = ev.MessageString;

                // One item instance is appended to every viewer's EventItems, each append taken
                // under that list's own lock.
                foreach (KeyValuePair<string, WebViewer> kvp in mIdToWebViewer)
                {
                    lock (kvp.Value.EventItems)
                    {
                        kvp.Value.EventItems.Add(item);
                    }
                }
            }
        }
        #endregion

        #region Переподписка

        /// <summary>
        /// TagRemoved releases every key of the removed tags. Any other action releases only the
        /// vector-element ("avatar") keys through resubscribeAvatars.
        /// </summary>
        public static void UpdateTagSubscription(string[] removedTags, ServiceCommonTypes.Tags.ActionType action)
        {
            switch (action)
            {
                case ServiceCommonTypes.Tags.ActionType.TagRemoved:
                    {
                        resubscribe(removedTags);
                        break;
                    }
                default:
                    {
                        resubscribeAvatars(removedTags);
                        break;
                    }
            }
        }

        #endregion

        /// <summary>
        /// переподписывает динамические теги циклически
        /// </summary>
        /// <param name="d"></param>
        private static void resubscribe(object d)
        {

            string[] tags = (string[])d;
            List<string> tagIndexesForUnsubscribe = new List<string>();
            // Example: if the formatted name is "Pump", the test uses "PUMP" and collects
            // "PUMP;0", "PUMP[2];1" and "PUMP.SPEED;0". The Contains check keeps a key listed only
            // once even when several removed names match it.
            for (int i = 0; i < tags.Length; i++)
            {
                string te = ServiceCommonTypes.Tags.TagKey.FormatTagName(tags[i]);
                foreach (var s in mPropsToWrite.Keys)
                {
                    // Matching is by the upper-cased name followed by ';', '[' or '.', so removing
                    // tag "A" releases the keys of "A" and its members, not those of "AB".
                    if ((s.StartsWith(te.ToUpper() + ";") || s.StartsWith(te.ToUpper() + "[") || s.StartsWith(te.ToUpper() + ".")) && !tagIndexesForUnsubscribe.Contains(s))
                    {
                        tagIndexesForUnsubscribe.Add(s);
                    }
                }
            }

            cleanupDictionaries(tagIndexesForUnsubscribe);
        }
        /// <summary>
        /// убирает переменные из словарей циклически если не осталось открытых страниц, которые использую этот элемент
        /// </summary>
        /// <param name="valuesToDelete"></param>
        private static void cleanupDictionaries(List<string> valuesToDelete)
        {
            //удаляем из основного индекса
            foreach (var i in valuesToDelete)
            {
                // Every key passed here must exist in mPropsToWrite. Entries whose Info is not an
                // ITagProperty stay in the table.
                var item = mPropsToWrite[i];
                if (!(item.Info is ITagProperty varProp))
                {
                    continue;
                }
                // Unsubscribes the shared IEvent from the property before dropping it, so the
                // kernel stops delivering changes for that key to SetEvent.
                varProp.Subscribe(item, false, false);
                mPropsToWrite.Remove(i);
            }

            //удаляем в вебвювере список тегов, подписанных на временный обработчик
            foreach (WebViewer id in mIdToWebViewer.Values)
            {
                // All viewers receive the whole list, including keys they never subscribed to.
                // mTagsIndexToId is not changed here.
                id.RemovedProperties.AddRange(valuesToDelete);
            }
        }

        #region Обновление удалившихся векторов-аватаров

        protected override bool EnableReloadOnTagChange => false;
        public override string EngineName => "WebTagsService";

        /// <summary>
        /// переподписка на тег глобального вектора
        /// </summary>
        /// <param name="d">массив со значениями аватаров в формате Имя_вектора[индекс]</param>
        private static void resubscribeAvatars(object d)
        {
            // A key is collected only if it differs from the formatted name, starts with that name
            // upper-cased and contains '['.
            string[] removedTags = (string[])d;
            List<string> TagIndexesForUnsubscribe = new List<string>();
            foreach (var s in removedTags)
            {
                string removedName = ServiceCommonTypes.Tags.TagKey.FormatTagName(s);

                foreach (var i in mPropsToWrite.Keys)
                {
                    if (i.Equals(removedName) || !i.StartsWith(removedName.ToUpper()) || !i.Contains("["))
                    {
                        continue;
                    }

                    // Example with the name "V[1]": "V[1].X" has no ';' and is collected. "V[1];2"
                    // is collected because the part before ';' equals the name and the index is
                    // not "0", while "V[1];0" stays subscribed.
                    if (!i.Contains(";"))
                    {
                        TagIndexesForUnsubscribe.Add(i);
                    }
                    else if (i.Split(';')[0].Equals(removedName) && !i.Split(';')[1].Equals("0"))
                    {
                        TagIndexesForUnsubscribe.Add(i);
                    }
                }

            }
            cleanupDictionaries(TagIndexesForUnsubscribe);
        }

        #endregion

        #region Методы добавления/удаления записей в таблицу просмотра

        /// <summary>
        /// прверяет, можно ли добавить пользователя еще для проверки с лимита
        /// </summary>
        /// <returns></returns>
        public static bool CanAddNewViewer(HttpRequest request)
        {
            // Loopback clients are all reported as "localhost", so IPv4 and IPv6 local connections
            // count as the same viewer for the license check.
            string viewerIP = GetClientIp(request);
            
            return LicenseInfo.CanAddNewViewer(viewerIP);
        }
        /// <summary>
        /// добавляет в таблицу новый документ для просмотра
        /// </summary>
        /// <param name="pageGuid"></param>
        /// <param name="docName"></param>
        public static void TryAddViewer(string pageGuid, string docName, string screenPath)
        {
            // A new page starts with its page and document counters incremented, the current
            // TagManager.SavedVersion recorded for the document, and one screen entry. An already
            // known page only gains the screen, and its counters are not touched.
            WebViewer pv;
            if (!mIdToWebViewer.TryGetValue(pageGuid, out pv))
            {
                pv = new WebViewer();
                pv.IncrementCount();
                pv.IncrementCount(docName);
                pv.Id = pageGuid;
                pv.TagManagerVersion.Add(docName, TagManager.SavedVersion);
                // A screen is identified by screenPath and docName joined without a separator; for
                // example "/plant/" + "Main" gives "/plant/Main".
                pv.Screens.Add(screenPath + docName);

                lock (mIdToWebViewer)
                {
                    mIdToWebViewer.Add(pageGuid, pv);
                }
                return;
            }

            if (pv.Screens.Contains(screenPath + docName)) //если уже есть такая мнемосхема - не добавляем
                return;
            else
                pv.Screens.Add(screenPath + docName);
        }

        /// <summary>
        /// Ищет временный webviewer в таблице viewers
        /// </summary>
        public static WebViewer GetWebViewer(string pageGuid, bool add)
        {
            // Returns the existing viewer. When add is true, it otherwise creates one with only
            // the page counter set, without screens or document versions. Otherwise it returns
            // null.
            WebViewer pv = null;
            if (mIdToWebViewer.ContainsKey(pageGuid))
            {
                pv = mIdToWebViewer[pageGuid];
            }
            else if (add)
            {
                pv = new WebViewer();
                pv.IncrementCount();
                pv.Id = pageGuid;
                lock (mIdToWebViewer)
                {
                    mIdToWebViewer.Add(pageGuid, pv);
                }
            }
            return pv;
        }

        /// <summary>
        /// удаляет страницу из списка отображаемых
        /// </summary>
        /// <param name="pageGuid"></param>
        public static void Unsubscribe(string pageGuid)
        {
            // An unknown GUID is ignored.
            if (!mIdToWebViewer.ContainsKey(pageGuid))
            {
                return;
            }
            WebViewer pv = mIdToWebViewer[pageGuid];
            try
            {
                // Drains the page's property keys one at a time and removes this page from each
                // key's subscriber list. The shared IEvent is released only when the list becomes
                // empty and Info is an ITagProperty. The emptied list itself stays in
                // mTagsIndexToId.
                while (pv.PropertyIndexes.Count > 0)
                {
                    string index = pv.PropertyIndexes.ElementAt(0);
                    pv.PropertyIndexes.Remove(index);

                    // The tables change under the lock SetEvent reads them with; the tag is
                    // released after it, as SetEvent runs under the tag's event lock.
                    IEvent e;
                    lock (mIdToWebViewer)
                    {
                        mTagsIndexToId[index].Remove(pageGuid);

                        if (mTagsIndexToId[index].Count != 0)
                        {
                            continue;
                        }

                        e = mPropsToWrite[index];

                        if (!(e.Info is ITagProperty))
                        {
                            continue;
                        }

                        mPropsToWrite.Remove(index);
                    }

                    ((ITagProperty)e.Info).Subscribe(e, false, false);
                }
            }
            catch { }
            // The page entry is removed even when the loop above stopped on an exception.
            lock (mIdToWebViewer)
            {
                mIdToWebViewer.Remove(pageGuid);
            }
        }
        #endregion

        #region Подписка на переменные

        /// <summary>
        /// Отписать страницу, с заданным идентификатором от списка переменных, длчя обновления ее значений
        /// особый случай,в случае векторов
        /// </summary>
        /// <param name="pageGuid">Идентификатор страницы Viewer, для которой отменяется подписка на переменные</param>
        /// <param name="tags">Список переменных, на которые отменям подписку, для этой страницы</param>
        public static void UnsubscribeProperties(string pageGuid, string[] tags)
        {
            // Unlike Unsubscribe, this drops an emptied key from both tables and removes the
            // IEvent even when Info is not an ITagProperty. The page's own PropertyIndexes are
            // left as they are.
            if (!mIdToWebViewer.ContainsKey(pageGuid))
            {
                return;
            }
            try
            {
                foreach (string s in tags)
                {
                    // The key is the TagManager.FormatName result with its first character removed
                    // and the rest upper-cased. It must match the keys SetEvent builds, or the tag
                    // is skipped.
                    String TagName = TagManager.FormatName(s).Substring(1).ToUpper();
                    if (!mTagsIndexToId.ContainsKey(TagName))
                    {
                        continue;
                    }

                    mTagsIndexToId[TagName].Remove(pageGuid);
                    if (mTagsIndexToId[TagName].Count != 0)
                    {
                        continue;
                    }

                    IEvent evn = mPropsToWrite[TagName];
                    if (evn.Info is ITagProperty item)
                    {
                        item.Subscribe(evn, false, false);
                    }
                    mPropsToWrite.Remove(TagName);
                    mTagsIndexToId.Remove(TagName);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region IP Address

        #region (X-Forwarded-For)
        /// <summary>
        /// Определяет IPадрес
        /// </summary>
        /// <returns></returns>
        public static string GetClientIp(HttpRequest request)
        {
            // Адрес клиента за доверенным прокси подставляется в RemoteIpAddress middleware ForwardedHeaders
            System.Net.IPAddress remoteIp = request.HttpContext.Connection.RemoteIpAddress;

            // The comparison is on text, so only the exact IPv4 and IPv6 loopback addresses become
            // "localhost". Any other address is returned in its usual text form.
            if (remoteIp.ToString() == IPAddress.Loopback.ToString()) //"127.0.0.1"
            {
                return "localhost";
            }
            else if (remoteIp.ToString() == IPAddress.IPv6Loopback.ToString()) //"::1"
            {
                return "localhost";
            }
            else
            {
                return remoteIp.ToString();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Устанавливает обработчики на события изменения значений виз элементов. Событие вызывается, когда меняется какое-либо значение НЕ ФОРМАТИРОВАННОГО тега
        /// </summary>
        public override bool SetEvent(IEvent ev)
        {
            if (ev == null)
            {
                return false;
            }

            // Monitor.Enter with the lockAcquired flag lets the finally block release the lock
            // only if it was actually taken. Every return path of this method yields false.
            Dictionary<string, WebViewer> key = mIdToWebViewer;

            if (key == null)
            {
                return false;
            }

            // значение качества тега "хорошее"
            const int goodQuality = 192;

            bool lockAcquired = false;
            try
            {
                System.Threading.Monitor.Enter(key, ref lockAcquired);

                ServiceCommonTypes.Tags.StateInfoWithType stateInfo = new ServiceCommonTypes.Tags.StateInfoWithType();

                ServiceCommonTypes.Tags.ChangedItemWithType[] data = new ServiceCommonTypes.Tags.ChangedItemWithType[1];

                ITagProperty varProp = ev.Info as ITagProperty;

                data[0] = new ServiceCommonTypes.Tags.ChangedItemWithType();

                ITag varTag = varProp.Tag as ITag;

                if (varTag != null)
                {
                    //теги для пользователя в WebViewer здесь не обрабатываются
                    if (varTag.IsViewerTag)
                    {
                        return false;
                    }

                    // For a plain tag the key is "NAME;INDEX" upper-cased; for example, property 0
                    // of tag "Pump" gives "PUMP;0". Vector properties use the vector's full name
                    // in the same form.
                    data[0].Key = string.Format("{0};{1}", ServiceCommonTypes.Tags.TagKey.FormatTagName(varTag.Name.ValueString), varProp.Index).ToUpper();
                }
                else if (varProp.Tag is DynamicVector vector)
                {
                    data[0].Key = string.Format("{0};{1}", ServiceCommonTypes.Tags.TagKey.FormatTagName(TagManager.GetVectorFullName(vector)), varProp.Index).ToUpper();
                }
                else
                {
                    // When the property belongs to neither a tag nor a dynamic vector, the key is
                    // left empty.
                    data[0].Key = "";
                }

                data[0].Type = (int)varProp.Type;

                bool isGoodQuality = true;
                // Only property index 0 of a plain tag is checked, and only when the tag does not
                // show values on bad quality. If its Quality differs from 192, the value is
                // replaced by "----".
                if (varProp.Index == 0 && varTag != null && !varTag.ValueOnBadQuality.ValueBool)
                {
                    ITagProperty quality = varTag.Quality;
                    if (quality != null && quality.ValueInt != goodQuality)
                    {
                        isGoodQuality = false;
                    }
                }

                if (!isGoodQuality)
                {
                    data[0].Value = "----";
                }
                else if (varProp.Type == Kernel.Tag.EnumTagType.Float)
                {
                    //замена запятых на точки для клиентской части вебвьювера
                    if (varProp.ValueString.Contains(','))
                        data[0].Value = varProp.ValueString.Replace(',', '.');
                    else
                        data[0].Value = varProp.ValueString;
                }
                else if (varProp.Type == Kernel.Tag.EnumTagType.String)
                {
                    // String values carry a trailing '#'.
                    data[0].Value = System.Convert.ToString(varProp.Value) + "#";
                }
                else if (varProp.Type == Kernel.Tag.EnumTagType.DateTime)
                {
                    // If the project pattern contains the "tt" designator, the invariant culture
                    // is used, so AM/PM come out as "AM"/"PM". Otherwise the current thread
                    // culture is used. The value itself is formatted with DateFormat and
                    // TimeFormat joined by a space and wrapped in quotes.
                    CultureInfo culture = ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) == -1
                        ? System.Threading.Thread.CurrentThread.CurrentCulture
                        : CultureInfo.InvariantCulture;
                    data[0].Value = "\"" + ((DateTime)varProp.Value).ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, culture) + "\"";
                }
                else
                {
                    data[0].Value = varProp.Value.ToString();
                }

                // Backslashes in the key become slashes; for example "FOLDER\PUMP;0" becomes
                // "FOLDER/PUMP;0". The subscriber table is looked up with this converted key.
                if (data[0].Key.Contains(@"\"))
                {
                    data[0].Key = data[0].Key.Replace(@"\", @"/");
                }

                stateInfo.TagsData = data;

                stateInfo.Action = 0;

                foreach (ServiceCommonTypes.Tags.ChangedItemWithType changedItem in stateInfo.TagsData)
                {
                    if (!mTagsIndexToId.ContainsKey(changedItem.Key))
                    {
                        continue;
                    }

                    // Each subscribed page gets its own clone queued under that page's Items lock,
                    // so pages do not share one item instance. GUIDs with no viewer left are
                    // skipped.
                    foreach (string pageID in mTagsIndexToId[changedItem.Key])
                    {
                        if (!mIdToWebViewer.ContainsKey(pageID))
                        {
                            continue;
                        }

                        WebViewer pv = mIdToWebViewer[pageID];
                        ServiceCommonTypes.Tags.ChangedItemWithType itemCopy = changedItem.Clone() as ServiceCommonTypes.Tags.ChangedItemWithType;

                        lock (pv.Items)
                        {
                            pv.AddItemForUpdate(itemCopy);
                        }
                    }
                }
            }
            finally
            {
                if (lockAcquired)
                    System.Threading.Monitor.Exit(key);
            }

            return false;
        }

        /// <summary>
        /// A read-only lookup: it returns null for a null or unknown GUID and never creates a
        /// viewer.
        /// </summary>
        public static WebViewer getCurrentWebViewer(string pageGuid)
        {
            if (pageGuid != null && IdToViewer.ContainsKey(pageGuid))
            {
                return IdToViewer[pageGuid];
            }
            return null;
        }
    }
}
