/*
 * Carries a tag name, a file path, start and end dates, header and tag lists, a filter tag and
 * value, and a long offset in one mutable object. The properties have lower-case names over fields
 * ending in Value, and each getter and setter passes the field through unchanged. Dates are kept
 * as strings and are neither parsed nor compared here, so their format, and whether start comes
 * before end, are left to the code that uses them. Until assigned, strings and lists are null and
 * tsOffset is zero.
 */
using System.Collections.Generic;

namespace WebAppServerApi.Models
{
    public class HistoryTagModelByTimestamp
    {
        private string tagNameValue;

        private string filePathValue;

        private string startDateValue;

        private string endDateValue;

        private List<string> headersValue;

        private List<string> tagsValue;

        private string filterTagValue;

        private string filterValueValue;

        private long tsOffsetValue;

        public HistoryTagModelByTimestamp()
        {
        }

        public string tagName
        {
            get
            {
                return this.tagNameValue;
            }
            set
            {
                this.tagNameValue = value;
            }
        }

        public string filePath
        {
            get
            {
                return this.filePathValue;
            }
            set
            {
                this.filePathValue = value;
            }
        }

        public string startDate
        {
            get
            {
                return this.startDateValue;
            }
            set
            {
                this.startDateValue = value;
            }
        }

        public string endDate
        {
            get
            {
                return this.endDateValue;
            }
            set
            {
                this.endDateValue = value;
            }
        }

        /// <summary>
        /// Both list properties keep the caller's reference rather than a copy. Nothing here
        /// requires headers and tags to have the same count.
        /// </summary>
        public List<string> headers
        {
            get
            {
                return this.headersValue;
            }
            set
            {
                this.headersValue = value;
            }
        }

        public List<string> tags
        {
            get
            {
                return this.tagsValue;
            }
            set
            {
                this.tagsValue = value;
            }
        }

        public string filterTag
        {
            get
            {
                return this.filterTagValue;
            }
            set
            {
                this.filterTagValue = value;
            }
        }

        public string filterValue
        {
            get
            {
                return this.filterValueValue;
            }
            set
            {
                this.filterValueValue = value;
            }
        }

        /// <summary>
        /// Any long is accepted, including negative values. This class does not fix the offset's
        /// unit.
        /// </summary>
        public long tsOffset
        {
            get
            {
                return this.tsOffsetValue;
            }
            set
            {
                this.tsOffsetValue = value;
            }
        }
    }
}
