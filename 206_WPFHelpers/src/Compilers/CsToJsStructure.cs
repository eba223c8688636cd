/*
 * Keeps CsToJsObject entries unique by FunctionName, using two lists kept in step: position i of
 * the name list holds the name of the object at position i of the object list. Add and AddRange
 * append to both only when the name is new, while Remove and Clear shrink both together. The
 * indexers reach an object through its name or its position. Dispose disposes every stored object
 * and drops both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WPFHelpers.Compilers
{
    public class CsToJsStructure : IDisposable
    {
        /// <summary>
        /// Name list used both for duplicate checks and as the lookup key into _CsToJsObjects;
        /// every lookup is a linear scan.
        /// </summary>
        private List<string> _CsToJsObjectsIndex;
        private List<CsToJsObject> _CsToJsObjects;
        private bool disposed = false;

        public List<string> CsToJsObjectsIndex
        {
            get
            {
                return _CsToJsObjectsIndex;
            }
        }

        public List<CsToJsObject> CsToJsObjects
        {
            get { return _CsToJsObjects; }
        }

        public CsToJsStructure()
        {
            _CsToJsObjectsIndex = new List<string>();
            _CsToJsObjects = new List<CsToJsObject>();
        }

        public void Add(CsToJsObject oObject)
        {
            // A second object with an existing name is ignored, so the first one added wins; for
            // example, adding two objects named "init" leaves Count at 1.
            if (!_CsToJsObjectsIndex.Contains(oObject.FunctionName))
            {
                _CsToJsObjectsIndex.Add(oObject.FunctionName);
                _CsToJsObjects.Add(oObject);
            }
        }

        public void AddRange(IList<CsToJsObject> oObjects)
        {
            for (int i = 0; i < oObjects.Count; i++)
            {
                var objItem = oObjects[i];

                // Names added earlier in the same call also count as duplicates, because the index
                // grows as the loop runs.
                if (!_CsToJsObjectsIndex.Contains(objItem.FunctionName))
                {
                    _CsToJsObjectsIndex.Add(objItem.FunctionName);
                    _CsToJsObjects.Add(objItem);
                }
            }
        }

        /// <summary>
        /// The name and the object stored at its position are removed together, so passing a
        /// different object that shares the name removes the stored one and keeps the lists aligned.
        /// </summary>
        public void Remove(CsToJsObject oObject)
        {
            if (_CsToJsObjectsIndex.Contains(oObject.FunctionName))
            {
                int idx = _CsToJsObjectsIndex.IndexOf(oObject.FunctionName);
                _CsToJsObjectsIndex.RemoveAt(idx);
                _CsToJsObjects.RemoveAt(idx);
            }
        }

        public void Clear()
        {
            _CsToJsObjectsIndex.Clear();
            _CsToJsObjects.Clear();
        }
        public bool Contains(string funtionName)
        {
            return this[funtionName] != null;
        }

        public CsToJsObject this[string functionName]
        {
            get
            {
                // A missing name gives null rather than an exception, and Contains relies on this.
                return (_CsToJsObjectsIndex.Contains(functionName)) ? _CsToJsObjects[(_CsToJsObjectsIndex.IndexOf(functionName))] : null;

            }
        }

        public CsToJsObject this[int objectIndex]
        {
            get
            {
                // Positions that are negative or at or past Count return null instead of throwing.
                if (objectIndex < 0)
                    return null;
                if (objectIndex >= _CsToJsObjects.Count)
                    return null;
                return _CsToJsObjects[objectIndex];
            }
        }

        public int Count
        {
            get
            {
                return _CsToJsObjects.Count;
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {

            // A second call returns here, so the stored objects are disposed at most once.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                _CsToJsObjectsIndex.Clear();
                _CsToJsObjectsIndex = null;
                if (_CsToJsObjects != null)
                {
                    // Each non-null object is disposed and its slot set to null before the list is
                    // cleared.
                    for (int i = 0; i < _CsToJsObjects.Count; i++)
                    {
                        if (_CsToJsObjects[i] != null)
                        {
                            _CsToJsObjects[i].Dispose();
                            _CsToJsObjects[i] = null;
                        }
                    }
                    _CsToJsObjects.Clear();
                    _CsToJsObjects = null;
                }
            }
            disposed = true;
        }
    }

}
