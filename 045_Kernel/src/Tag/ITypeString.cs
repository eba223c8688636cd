/*
 * Declares naming shared by every ITag. SetName receives a TagManager parent together with a name,
 * GetParent returns a TagManager, and two read-only strings give a type string and an atomic name.
 */
using ConfigSuite.AttributeHelper;
using Kernel.Alarm;
using Kernel.Base;
using Kernel.Helpers;
using System;

namespace Kernel.Tag
{
    public interface ITypeString : IDisposable, ICloneable
    {  
         void SetName(TagManager parent, string name);
         TagManager GetParent();

         [ShowOnTagViewer(false)]
         [ShowOnDataWatcher(false)]
         [ShowOnMultiTagViewer(false)]
         string StringType { get;}

         [ShowOnTagViewer(true)]
         [ShowOnDataWatcher(false)]
         [ShowOnMultiTagViewer(false)]
         string AtomicName { get;  }
    }
}
