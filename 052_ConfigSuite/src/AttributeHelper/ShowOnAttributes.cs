#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper
{
    /// <summary>
    /// Whether a tag property is shown in the tag viewer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ShowOnTagViewerAttribute : System.Attribute
    {
        public ShowOnTagViewerAttribute(bool show)
        {
            Show = show;
        }

        public bool Show { get; set; }
    }

    /// <summary>
    /// Whether a tag property is shown in the data watcher.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ShowOnDataWatcherAttribute : System.Attribute
    {
        public ShowOnDataWatcherAttribute(bool show)
        {
            Show = show;
        }

        public bool Show { get; set; }
    }

    /// <summary>
    /// Whether a tag property is shown in the multi tag viewer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ShowOnMultiTagViewerAttribute : System.Attribute
    {
        public ShowOnMultiTagViewerAttribute(bool show)
        {
            Show = show;
        }

        public bool Show { get; set; }
    }
}
