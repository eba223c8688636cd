/*
 * Models a tree node with an optional wrapped object, a parent link and a child list. Setting
 * Parent and adding to Children are independent, so callers must keep both links consistent.
 * Serialization records no fields, so a deserialized node comes back with no children, parent or
 * object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ObjectGraph
{
    [Serializable]
    internal class TreeNode2 : ISerializable
    {
        object objInstance;
        private List<TreeNode2> children;
        private TreeNode2 parent;

        public TreeNode2()
        {
            children = new List<TreeNode2>();
            objInstance = null;
        }
        public TreeNode2(TreeNode2 instance)
        {
            children = new List<TreeNode2>();
            // The given node is kept as the wrapped object, not added as a child or parent.
            objInstance = instance;
        }
        public TreeNode2(SerializationInfo info, StreamingContext ctxt)
        {
            children = new List<TreeNode2>();
        }
        public TreeNode2 Parent
        {
            get
            {
                return parent;
            }
            set
            {
                this.parent = value;
            }
        }

        /// <summary>
        /// Returns the live list, so callers add and remove children directly.
        /// </summary>
        public IList<TreeNode2> Children
        {
            get
            {
                return children;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {

        }
    }
}
