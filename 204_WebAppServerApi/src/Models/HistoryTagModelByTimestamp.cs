/*
 * Groups a tag name, a file path, string start and end bounds, header and tag lists, a filter tag
 * and value pair, and a long offset into settable properties. The class does no validation or
 * parsing.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class HistoryTagModelByTimestamp
    {
        private string _tagName;
        public string tagName
        {
            get { return _tagName; }
            set { _tagName = value; }
        }

        private string _filePath;
        public string filePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// Both bounds are kept as raw strings, unlike the doubles in HistoryTagModel, and this
        /// class neither parses nor compares them.
        /// </summary>
        private string _startDate;
        public string startDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        private string _endDate;
        public string endDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        private List<string> _headers;
        public List<string> headers
        {
            get { return _headers; }
            set { _headers = value; }
        }

        /// <summary>
        /// Both lists are returned as stored and are null until set, so callers must check for null
        /// before using them.
        /// </summary>
        private List<string> _tags;
        public List<string> tags
        {
            get { return _tags; }
            set { _tags = value; }
        }

        /// <summary>
        /// _filterTag has no access modifier, so the language makes it private like the other
        /// fields.
        /// </summary>
        string _filterTag;
        public string filterTag
        {
            get { return _filterTag; }
            set { _filterTag = value; }
        }

        private string _filterValue;
        public string filterValue
        {
            get { return _filterValue; }
            set { _filterValue = value; }
        }

        /// <summary>
        /// tsOffset is a long and stays 0 when it is not assigned.
        /// </summary>
        private long _tsOffset;
        public long tsOffset
        {
            get { return _tsOffset; }
            set { _tsOffset = value; }
        }
    }
}
