/*
 * Holds the state of one web viewer: its screens, pending changed items per screen, per-document
 * alive counters, tag subscriptions by document, the current user and login blocking.
 * AddItemForUpdate copies each changed item into the pending list of every current screen. The
 * alive counters are zeroed by ResetCount and ResetViewerDocsCount and raised by the
 * IncrementCount overloads, so IsAlive and CheckCloseDocs report what happened since the last
 * reset. Login blocking compares the time stored by BlockLogin with the configured block time in
 * minutes.
 */
using Kernel;
using Kernel.Security;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using ServiceCommonTypes.Tags;

namespace WebAppServerApi.Classes;

public class WebViewer
{
    #region properties
    public string Id { get; set; }
    public List<ViewerTagItem> ViewerTags { get; set; }
    public Dictionary<string, List<ChangedItemWithType>> Items { get; set; } //dict<screen name, list<changedItem>>
    public List<string> Screens { get; set; }
    public Dictionary<string, HashSet<string>> ItemsSubscribeByDoc { get; set; }
    public Dictionary<string, int> DocsAlives { get; set; }
    public List<AlarmEventHistItem> EventItems { get; set; }
    public HashSet<string> PropertyIndexes { get; set; }
    public List<string> RemovedProperties { get; set; }
    public Dictionary<string, int> TagManagerVersion { get; set; }
    public bool NeedsReload { get; set; }
    public User CurrentUser { get; set; }
    public DateTime ActivatedTime
    {
        get => _activatedTime;
        set
        {
            _activatedTime = value;
        }
    }
    public DateTime LoginBlockedTime => _loginBlockedTime;
    /// <summary>
    /// Block minutes converted to seconds, minus the seconds elapsed since BlockLogin. For example,
    /// a 5-minute block set 100 s ago gives 300 - 100 = 200. The value turns negative once the
    /// block has run out.
    /// </summary>
    public int LoginBlockSecondsLeft
    {
        get
        {
            var elapsedTime = DateTime.Now - _loginBlockedTime;          
            var seconds = (int)elapsedTime.TotalSeconds;
            var limitTime = new TimeSpan(0, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime, 0);
            var limitTimeSeconds = (int)limitTime.TotalSeconds;
            return limitTimeSeconds - seconds;
        }
    }
    public int LoginAttempts => _loginAttempts;
    /// <summary>
    /// True only while less time than the configured block minutes has passed since BlockLogin. The
    /// constructor sets the block time to DateTime.MinValue, so a new viewer is not blocked.
    /// </summary>
    public bool IsLoginBlocked
    {
        get
        {
            var elapsedTime = DateTime.Now - _loginBlockedTime;
            var isBlocked = elapsedTime < new TimeSpan(0, ProjectSettingsHandler.SecuritySettings.LoginBlockedTime, 0);
            return isBlocked;
        }
    }
    /// <summary>
    /// True when SecurityHelper.CheckBlockLoginTries rejects the current attempt count.
    /// </summary>
    public bool ShouldBlockLogin => !SecurityHelper.CheckBlockLoginTries(_loginAttempts);
    #endregion

    #region private fields
    /// <summary>
    /// Raised by the parameterless IncrementCount, zeroed by ResetCount and read by IsAlive.
    /// </summary>
    private int _aliveCount;
    private DateTime _activatedTime;
    private int _loginAttempts;
    private DateTime _loginBlockedTime;
    #endregion

    #region constructor
    public WebViewer()
    {
        _loginBlockedTime = DateTime.MinValue;
        ActivatedTime = DateTime.Now;
        UpdateViewerTags();
        DocsAlives = new Dictionary<string, int>();
        Items = new Dictionary<string, List<ChangedItemWithType>>();
        ItemsSubscribeByDoc = new Dictionary<string, HashSet<string>>();
        Screens = new List<string>();
        RemovedProperties = new List<string>();
        PropertyIndexes = new HashSet<string>();
        EventItems = new List<AlarmEventHistItem>();
        TagManagerVersion = new Dictionary<string, int>();
        CurrentUser = SecurityHandler.DefaultUser;
    }
    #endregion

    #region methods
    /// <summary>
    /// For each screen, a missing list is created holding this item. Otherwise the entry with the
    /// same Key gets its Type and Value overwritten, or the item is appended. With no screens,
    /// nothing is stored. A newly added item is the same instance in every screen's list.
    /// </summary>
    public void AddItemForUpdate(ChangedItemWithType item)
    {
        foreach (var screen in Screens)
        {
            if (!Items.TryGetValue(screen, out List<ChangedItemWithType>? screenTags))
            {
                screenTags = new List<ChangedItemWithType> { item };
                Items.Add(screen, screenTags);
                continue;
            }
            var currentItem = screenTags.FirstOrDefault(i => i.Key == item.Key);
            if (currentItem is not null)
            {
                currentItem.Type = item.Type;
                currentItem.Value = item.Value;
            }
            else
            {
                screenTags.Add(item);
            }
        }
    }

    public void IncrementCount()
    {
        _aliveCount++;
    }

    /// <summary>
    /// Locks on the dictionary instance itself. The first ping for a document stores 1, and later
    /// pings add 1.
    /// </summary>
    public void IncrementCount(string docName)
    {
        if (DocsAlives is null)
            DocsAlives = new Dictionary<string, int>();

        var dict = DocsAlives;
        var locked = false;
        try
        {
            Monitor.Enter(dict, ref locked);

            if (!dict.ContainsKey(docName))
                dict.Add(docName, 1);
            else 
                dict[docName] += 1;
        }
        finally
        {
            if (locked)
                Monitor.Exit(dict);
        }
        
    }

    public void ResetCount()
    {
        _aliveCount = 0;
    }

    /// <summary>
    /// Counts are set to 0 but the keys are kept, so CheckCloseDocs can find documents that send no
    /// ping before the next check.
    /// </summary>
    public void ResetViewerDocsCount()
    {
        if (DocsAlives is null)
        {
            DocsAlives = new Dictionary<string, int>();
            return;
        }

        var dict = DocsAlives;
        var locked = false;
        try
        {
            Monitor.Enter(dict, ref locked);

            foreach (var key in DocsAlives.Keys)
            {
                DocsAlives[key] = 0;
            }
        }
        finally
        {
            if (locked)
                Monitor.Exit(dict);
        }
    }

    /// <summary>
    /// Returns true if the parameterless IncrementCount ran since the last ResetCount. Otherwise it
    /// clears all pending screen items, locking on the dictionary, and returns false.
    /// </summary>
    public bool IsAlive()
    {
        if (_aliveCount != 0)
            return true;

        var locked = false;
        var items = Items;
        try
        {
            Monitor.Enter(items, ref locked);
            Items.Clear();
        }
        finally
        {
            if (locked)
                Monitor.Exit(items);
        }

        return false;
    }

    /// <summary>
    /// Collects the documents that are still registered but whose counter is 0, meaning no ping
    /// since the last ResetViewerDocsCount.
    /// </summary>
    public HashSet<string> CheckCloseDocs()
    {
        var docsToCheck = new HashSet<string>();
        lock(DocsAlives)
        {
            foreach (var docName in DocsAlives.Keys)
            {
                if (DocsAlives[docName] == 0)
                {
                    docsToCheck.Add(docName);
                }
            }
        }
        return docsToCheck;
    }

    /// <summary>
    /// A tag is returned only if no other document's subscription set holds it. The given
    /// document's own set is ignored. Example: A {t1,t2} and B {t2}; checking A with {t1,t2} gives
    /// [t1].
    /// </summary>
    public List<string> CheckTagsToUnsubscribe(string docName, HashSet<string> tags)
    {
        var tagsToUnsubscribe = new List<string>();
        foreach (var tag in tags)
        {
            var subscribed = ItemsSubscribeByDoc.FirstOrDefault(kvp => kvp.Key != docName && kvp.Value != null && kvp.Value.Contains(tag)).Value;
            if (subscribed is null)
                tagsToUnsubscribe.Add(tag);
        }
        return tagsToUnsubscribe;
    }
    /// <summary>
    /// Keeps only the part after the last "/" of each tag name, so "a/b/c" becomes "c". Each entry
    /// also stores the type as an int and the initial value.
    /// </summary>
    private void UpdateViewerTags()
    {
        ViewerTags = new List<ViewerTagItem>();
        var viewerTags = TagManager.GetViewerTags();
        foreach (var tag in viewerTags)
        {
            var tagName = tag.Name.ValueString;
            if (tagName.Contains("/"))
            {
                tagName = tagName.Split("/").Last();
            }
            ViewerTags.Add(new ViewerTagItem(tagName, (int)tag.Type, tag.InitialValue.Value));
        }
    }

    /// <summary>
    /// Compares names case-insensitively through ToUpper, and the first match wins. Returns null
    /// for a null or empty name or when nothing matches.
    /// </summary>
    public ViewerTagItem GetViewerTagValue(string tagName)
    {
        if (ViewerTags != null)
        {
            foreach (var item in ViewerTags)
            {
                if (!string.IsNullOrEmpty(tagName) && (item.TagName.ToUpper() == tagName.ToUpper()))
                {
                    return item;
                }
            }
        }
        return null;
    }

    public void ResetLoginAttempts()
    {
        _loginAttempts = 0;
    }

    public void IncrementLoginAttempts()
    {
        _loginAttempts++;
    }

    /// <summary>
    /// Clears the attempt count so counting starts over after the block, then starts the block
    /// window from now.
    /// </summary>
    public void BlockLogin()
    {
        ResetLoginAttempts();
        _loginBlockedTime = DateTime.Now;
    }
    #endregion
}
