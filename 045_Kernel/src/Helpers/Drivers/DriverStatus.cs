/*
 * Keeps a driver's status tags in three groups: a list of general status tags, and two maps that
 * link each device document to its read-status tag or its write-status tag. Tags are registered by
 * name, resolved through TagManager from a document's StatusRead and StatusWrite names, or passed
 * in directly as ITag objects with a type code: 0 for the list, 1 for the read map and 2 for the
 * write map. Updates use the same code: 0 writes the new value into the tags of all three groups,
 * while 1 and 2 change only the tag mapped to one document. That document is found by reference or
 * by its FullNameDocument. Copy makes new collections that still hold the same tag objects.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Kernel;
using Kernel.Tag;

namespace Kernel.Helpers.Drivers
{
    public class DriverStatus
    {
        public DriverStatus()
        {
            Status = new List<ITag>();
            StatusReadDic = new Dictionary<IDriverAsDeviceDocument, ITag>();
            StatusWriteDic = new Dictionary<IDriverAsDeviceDocument, ITag>();
        }

        /// <summary>
        /// General status tags. They change only through type 0 calls.
        /// </summary>
        public List<ITag> Status { get; set; }
       
        /// <summary>
        /// Keyed by document reference. UpdateStatusTag looks documents up by dictionary key
        /// equality, while UpdateStatusTagByDocFullNameDocument scans the keys by FullNameDocument.
        /// </summary>
        public Dictionary<IDriverAsDeviceDocument, ITag> StatusReadDic { get; set; }
        
        public Dictionary<IDriverAsDeviceDocument, ITag> StatusWriteDic { get; set; }
        //==================== Update STATUS ============================
        
        public void UpdateStatusTagByDocFullNameDocument(int newStatus, int type, string fullNameDocument)
        {
            // Type 0 ignores the name and updates every group.
            if (type == 0)
            {
                UpdateStatusTag(newStatus, type, null);
                return;
            }
            IDriverAsDeviceDocument docRead = null;
            IDriverAsDeviceDocument docWrite = null;

            // Tìm document
            if (type == 1)
            {
                var pairRead = StatusReadDic.FirstOrDefault(d => d.Key != null && d.Key.FullNameDocument == fullNameDocument);
                if (pairRead.Key == null) return;

                docRead = pairRead.Key;
            }
            else
            {
                // Any type other than 0 or 1 searches the write map. UpdateStatusTag then handles
                // only type 2, so other codes find the document but change nothing.
                var pairWrite = StatusWriteDic.FirstOrDefault(d => d.Key != null && d.Key.FullNameDocument == fullNameDocument);
                if (pairWrite.Key == null) return;

                docWrite = pairWrite.Key;
            }

            // Cập nhật status cho bản ghi phù hợp
            if (docRead != null)
            {
                UpdateStatusTag(newStatus, type, docRead);
            }
            else if (docWrite != null) 
            { 
                UpdateStatusTag(newStatus, type, docWrite);
            } 
        }
        public void UpdateStatusTag(int newStatus, int type, IDriverAsDeviceDocument doc)
        {
            ITag readTag, writeTag;
            switch (type)
            {
                //Cập nhay toàn bộ status, status read, status write
                case 0:
                    if (Status != null)
                    {
                        foreach (ITag tag in Status)
                        {
                            // Null entries in the list are skipped. This loop takes no lock,
                            // unlike the map loops below.
                            if (tag != null)
                                tag.Value.Value = newStatus;
                        }
                    }
                    // An exception here ends the whole update quietly. For example, if a read-map
                    // entry throws, the rest of that map and the whole write map keep their old
                    // values.
                    try
                    {
                        lock (StatusReadDic)
                        {
                            foreach (var pair in StatusReadDic)
                            {
                                pair.Value.Value.Value = newStatus;
                            }
                        }
                        lock (StatusWriteDic)
                        {
                            foreach (var pair in StatusWriteDic)
                            {
                                pair.Value.Value.Value = newStatus;
                            }
                        }
                    }
                    catch { }
                    break;
                case 1:

                    // A null document means no update. Dictionary.TryGetValue would throw
                    // ArgumentNullException on a null key.
                    if (doc == null)
                    {
                        readTag = null;
                    }
                    else
                    {
                        StatusReadDic.TryGetValue(doc, out readTag);
                    }

                    if (readTag != null)
                        readTag.Value.Value = newStatus;
                   
                    break;
                case 2:

                    if (doc == null)
                    {
                        writeTag = null;
                    }
                    else
                    {
                        StatusWriteDic.TryGetValue(doc, out writeTag);
                    }

                    if (writeTag != null)
                        writeTag.Value.Value = newStatus;
                    break;
            }
        }
        /// <summary>
        /// The document must not be null, because its StatusRead and StatusWrite are read first.
        /// Each name that is empty, or that does not resolve to an ITag, leaves its group
        /// unchanged. The general tag is added only if the list does not already hold it. The read
        /// and write tags replace any earlier mapping for this document. Unlike the other overload,
        /// this one takes no locks.
        /// </summary>
        public void AddStatusTag(string status, IDriverAsDeviceDocument doc)
        {
            string statusRead = doc.StatusRead;
            string statusWrite = doc.StatusWrite;
            ITag tag = string.IsNullOrEmpty(status) ? null : TagManager.GetRuntimeTagFromTagName(status) as ITag;
            ITag readTag = string.IsNullOrEmpty(statusRead) ? null : TagManager.GetRuntimeTagFromTagName(statusRead) as ITag;
            ITag writeTag = string.IsNullOrEmpty(statusWrite) ? null : TagManager.GetRuntimeTagFromTagName(statusWrite) as ITag;

            // The setters are public, so a collection may have been set to null. It is recreated
            // here before use.
            if (Status == null)
            {
                Status = new List<ITag>();
            }
            if (tag != null && !Status.Contains(tag))
            {
                Status.Add(tag);
            }
            if (readTag != null)
            {
                if (StatusReadDic == null)
                {
                    StatusReadDic = new Dictionary<IDriverAsDeviceDocument, ITag>();
                }
                if (StatusReadDic.ContainsKey(doc))
                {
                    StatusReadDic[doc] = readTag;
                }
                else
                {
                    StatusReadDic.Add(doc, readTag);
                }

            }
            if (writeTag != null)
            {
                if (StatusWriteDic == null)
                {
                    StatusWriteDic = new Dictionary<IDriverAsDeviceDocument, ITag>();
                }
                if (StatusWriteDic.ContainsKey(doc))
                {
                    StatusWriteDic[doc] = writeTag;
                }
                else
                {
                    StatusWriteDic.Add(doc, writeTag);
                }
            }
        }

        //Thêm tag vào các Dic
        public void AddStatusTag(ITag tag, int type, IDriverAsDeviceDocument doc)
        {
            //Xử lí dictionary status read
            if (type == 1)
            {
                // Type 1 maps the tag to the document and replaces any earlier read tag for it.
                // Type 2 below does the same for the write map.
                lock (StatusReadDic) // Khóa StatusReadDic để bảo vệ truy cập đến StatusReadDic
                {
                    if (StatusReadDic.ContainsKey(doc))
                    {
                        StatusReadDic[doc] = tag;
                    }
                    else
                    {
                        StatusReadDic.Add(doc, tag);
                    }
                }    
            }
            //Xử lí Dictionary status write
            if (type == 2)
            {
                lock (StatusWriteDic) // Khóa StatusWriteDic để bảo vệ truy cập đến StatusWriteDic
                {
                    if (StatusWriteDic.ContainsKey(doc))
                    {
                        StatusWriteDic[doc] = tag;
                    }
                    else
                    {
                        StatusWriteDic.Add(doc, tag);
                    }
                }    
            }
            //Cập nhật List Status
            if((type == 0 )&& (!Status.Contains(tag)))
            {
                // Type 0 adds the tag to the list only if it is not already there, so the list
                // holds each tag once. The Contains check is made before the lock is taken.
                lock (Status) // Khóa Status để đảm bảo chỉ có một luồng được truy cập vào Status cùng lúc
                {
                    Status.Add(tag);
                }
            }       
        }
        //Xóa tag khỏi các Dic
        public void RemoveStatusTag(ITag tag, int type, IDriverAsDeviceDocument doc)
        {
            // List.Remove drops only the first matching entry and does nothing if the tag is
            // absent. The tag and document arguments are each used only by the type that needs
            // them.
            if ((type == 0))
            {
                lock (Status) // Khóa Status để đảm bảo chỉ có một luồng được truy cập vào Status cùng lúc
                {
                    Status.Remove(tag);
                }

            }
            //xóa dictionary status read
            if (type == 1)
            {
                lock (StatusReadDic) // Khóa StatusReadDic để bảo vệ truy cập đến StatusReadDic
                {
                    // A dictionary holds at most one entry per key, so this loop runs at most
                    // once. A document that is absent is simply left alone.
                    while(StatusReadDic.ContainsKey(doc))
                    {
                        StatusReadDic.Remove(doc);
                    }
                }
            }
            //Xóa Dictionary status write
            if (type == 2)
            {
                lock (StatusWriteDic) // Khóa StatusWriteDic để bảo vệ truy cập đến StatusWriteDic
                {
                    while(StatusWriteDic.ContainsKey(doc))
                    {
                        StatusWriteDic.Remove(doc);
                    }
                }
            }
        }
       
        /// <summary>
        /// Adding or removing entries on the clone does not touch this instance's collections. The
        /// ITag objects and document keys are shared, though, so setting a value through the clone
        /// also changes what this instance sees.
        /// </summary>
        public DriverStatus Copy()
        {
            DriverStatus clone = new DriverStatus()
            {
                Status = new List<ITag>(Status),
                StatusReadDic = new Dictionary<IDriverAsDeviceDocument, ITag>(StatusReadDic),
                StatusWriteDic = new Dictionary<IDriverAsDeviceDocument, ITag>(StatusWriteDic)
            };          
            return clone;
        }
    }
}
