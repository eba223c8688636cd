/*
 * Pairs an integer position with an OPCHDAItemWrapper so that either can be held alone or both
 * together, and compares pairs by their wrapper only.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using OPCHDAClientEditor.Controls;

namespace OPCHDAClientEditor
{
	public class IndexOPCHDAItemWrapper
    {
        private int nIndex;
        public int Index
        {
            get { return nIndex; }
            set { nIndex = value; }
        }
        private OPCHDAItemWrapper oWrapper;
        public OPCHDAItemWrapper Wrapper
        {
            get { return oWrapper; }
            set { oWrapper = value; }
        }
        public IndexOPCHDAItemWrapper(int nIndex)
        {
            this.Index = nIndex;
            this.Wrapper = null;
        }
        public IndexOPCHDAItemWrapper(OPCHDAItemWrapper oWrapper)
        {
            // An Index of -1 marks a pair that was built from a wrapper whose position is not
            // known.
            this.Index = -1;
            this.Wrapper = oWrapper;
        }
        public IndexOPCHDAItemWrapper(int nIndex, OPCHDAItemWrapper oWrapper)
        {
            this.Index = nIndex;
            this.Wrapper = oWrapper;
        }
        public override bool Equals(object obj)
        {
            IndexOPCHDAItemWrapper ic = obj as IndexOPCHDAItemWrapper;
            if (ic == null)
                return false;
            // Index is ignored here, so pairs at different positions that hold the same wrapper
            // are equal, and pairs built from an index alone all equal one another because their
            // wrappers are all null.
            return ic.Wrapper == this.Wrapper;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
