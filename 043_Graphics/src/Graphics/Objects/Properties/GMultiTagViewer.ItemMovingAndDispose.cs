/*
 * Resolves a tag name to a typed tag through the compiled document's screen-tag values, and
 * brackets item moves by detaching and reattaching the changing listener on ColumnsFields.
 * OnItemMoving should run before a move and OnItemMoved after it, so collection changes made
 * during the move don't reach _columnsFields_CollectionChanging. Both move events use lock-free
 * add and remove accessors over the itemMovingHandler and itemMovedHandler fields. Dispose unhooks
 * every listener on the column collection and its items, disposes the items, and then drops the
 * references the viewer holds.
 */
using Kernel.Helpers;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Kernel;


using Kernel.Tag;

namespace Graphics.Objects.Properties
{
    public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {
        #region Data Member

        public delegate Dictionary<string, string> GetScreenTagsHandler();

        #endregion

        #region private Function
        /// <summary>
        /// Returns null when nothing resolves, and sets oTag only when the caller passed null; any
        /// exception is swallowed and leaves null or the tag already found.
        /// </summary>
        private ITypeString GetScreenTag(string sTemp, ref object oTag, IDocumentLogic CompiledObject)
        {
            string QualifiedTag = null;

            GeneralTagEnumerator te = null;
            ITypeString pTag = null;
            try
            {
                // Normalizes the name, so "Pump1" and "Pump1._Name" both become "#Pump1._Name".
                if (sTemp.EndsWith("._Name"))
                {
                    QualifiedTag = sTemp;
                }
                else
                {
                    QualifiedTag = sTemp + "._Name";
                }
                if (QualifiedTag[0] != '#')
                {
                    QualifiedTag = "#" + QualifiedTag;
                }
                //
                string sVarTag = DataSource;
                // Reduces DataSource to its root name, e.g. "#Var.Field" becomes "Var". A null
                // DataSource throws here and the catch makes the method return null.
                if (sVarTag.StartsWith("#"))
                {
                    sVarTag = sVarTag.Remove(0, 1);
                }
                if (sVarTag.Contains('.'))
                {
                    sVarTag = sVarTag.Substring(0, sVarTag.IndexOf('.'));
                }
                if (m_sScreenTagDic.ContainsKey(sVarTag))
                {
                    string pTagEntry;
                    pTagEntry = m_sScreenTagDic[sVarTag];
                }
                //
                if (CompiledObject != null)
                {
                    // The compiled document maps the qualified name to a screen tag value, which
                    // is then parsed as an "@" reference against the screen tag dictionary.
                    string szScreenTagValue = CompiledObject.getScreenTagValue(QualifiedTag).ToString();
                    te = new GeneralTagEnumerator("@" + szScreenTagValue, m_sScreenTagDic);
                    // Only the first enumerated entry is checked, and an entry with any error code
                    // other than NoError yields null.
                    if (te.MoveNext())
                    {
                        KeyValuePair<EnumTagStringErrors, String> ret = te.Current.ErrorCode;
                        if (ret.Key == EnumTagStringErrors.NoError)
                        {
                            ITypeString foundTag = te.FindTag(te.Current);
                            if (foundTag != null)
                            {
                                // The indexer on TagsMap is used directly, so a MainTag missing
                                // from the map throws and is absorbed by the catch.
                                if (oTag == null && !string.IsNullOrEmpty(te.Current.MainTag.ToString()))
                                {
                                    oTag = TagManager.TagsMap[te.Current.MainTag.ToUpper()];
                                }
                                pTag = foundTag;
                            }
                        }
                    }
                    te.Dispose();
                    te = null;
                }
            }
            catch { }
            return pTag;

        }
        #endregion
        #region Public Property
        public bool IsUserObjectChild
        {
            get { return (m_bIsUserObjectChild); }
            set { m_bIsUserObjectChild = value; }
        }

        public bool IsMoving
        {
            get { return (m_bIsMoving); }
            set { m_bIsMoving = value; }
        }
        #endregion

        #region Multiple Item Moving Notification
        public event ItemMovingHandler ItemMoving
        {
            add
            {
                // Rebuilds the invocation list from a snapshot and swaps it in only if the field
                // still holds that snapshot, retrying when another thread changed it in between.
                ItemMovingHandler temp, temp1;
                do
                {
                    temp = itemMovingHandler;
                    temp1 = (ItemMovingHandler)System.Delegate.Combine(temp, value);
                }
                while (temp != System.Threading.Interlocked.CompareExchange(ref itemMovingHandler, temp1, temp));
            }
            remove
            {
                ItemMovingHandler temp, temp1;
                do
                {
                    temp = itemMovingHandler;
                    temp1 = (ItemMovingHandler)System.Delegate.Remove(temp, value);
                }
                while (temp != System.Threading.Interlocked.CompareExchange(ref itemMovingHandler, temp1, temp));
            }
        }
        /// <summary>
        /// Detaching the changing listener first means collection changes made while the item moves
        /// are not handled as ordinary edits.
        /// </summary>
        public void OnItemMoving()
        {
            ColumnsFields.UnregisterOnPropertyChanging(_columnsFields_CollectionChanging);
            if (itemMovingHandler != null)
            {
                // Invokes the field directly after the null check, so a handler removed
                // concurrently between the check and the call can still leave a null call.
                itemMovingHandler(this);
            }
        }
        #endregion
        #region Property Notification
        public event ItemMovingHandler ItemMoved
        {
            add
            {
                // Same compare-and-swap retry loop as ItemMoving, applied to itemMovedHandler.
                ItemMovingHandler temp, temp1;
                do
                {
                    temp = itemMovedHandler;
                    temp1 = (ItemMovingHandler)System.Delegate.Combine(temp, value);
                }
                while (temp != System.Threading.Interlocked.CompareExchange(ref itemMovedHandler, temp1, temp));
            }
            remove
            {
                ItemMovingHandler temp, temp1;
                do
                {
                    temp = itemMovedHandler;
                    temp1 = (ItemMovingHandler)System.Delegate.Remove(temp, value);
                }
                while (temp != System.Threading.Interlocked.CompareExchange(ref itemMovedHandler, temp1, temp));
            }
        }
        /// <summary>
        /// Pairs with OnItemMoving by reattaching the listener; when _bIsSubscribed is true,
        /// registration is skipped.
        /// </summary>
        public void OnItemMoved()
        {
            if (!_bIsSubscribed)
            {
                ColumnsFields.RegisterOnPropertyChanging(_columnsFields_CollectionChanging);
            }
            if (itemMovedHandler != null)
                itemMovedHandler(this);
        }
        #endregion
        #region IDisposable Members
        /// <summary>
        /// Suppresses finalization because all cleanup has already run through Dispose(true).
        /// </summary>
        public void Dispose()
        {

            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes a second Dispose call a no-op.
            if (!disposed)
            {

                if (disposing)
                {
                    if (_columnsFields != null)
                    {
                        // Collection listeners are removed before items are disposed, so clearing
                        // and nulling the items raises nothing into this viewer.
                        _columnsFields.UnregisterOnCollectionChanged(_columnsFields_CollectionChanged);
                        _columnsFields.UnregisterOnPropertyChanging(_columnsFields_CollectionChanging);
                        // Each non-null item is unhooked from both property handlers and disposed,
                        // and its slot is then set to null.
                        for (int i = 0; i < _columnsFields.Count; i++)
                        {
                            if (_columnsFields[i] != null)
                            {
                                _columnsFields[i].UnregisterOnPropertyChanged(item_PropertyChanged);
                                _columnsFields[i].UnregisterOnPropertyChanging(item_PropertyChanging);
                                _columnsFields[i].Dispose();
                                _columnsFields[i] = null;
                            }
                        }
                        _columnsFields.Clear();
                        _columnsFields = null;
                    }
                    if (treeView1 != null)
                    {
                        treeView1 = null;
                    }
                    // The dictionary is cleared as well as released, which also empties it for any
                    // other holder of the same instance.
                    if (m_sScreenTagDic != null)
                    {
                        m_sScreenTagDic.Clear();
                        m_sScreenTagDic = null;
                    }
                    _dataSource = null;
                    _screenTagType = null;
                }
                // Indicate that the instance has been disposed.
                disposed = true;
            }
        }
        #endregion
    }
}
