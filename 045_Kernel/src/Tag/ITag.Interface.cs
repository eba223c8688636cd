/*
 * Declares the contracts for tags and for references to tags. ITagReference pairs a settable tag
 * name with a read-only ITag and two flags: NeedsReload is read-only and NeedsSubscription can be
 * set. ITag takes naming and parenting from ITypeString, communication members from ITagComm, and
 * the IReferencedObject contract. It then adds a fixed set of ITagProperty members, lookups
 * between property numbers and names, CSV text accessors, and flags for alarms, viewers and
 * initialization. Most members carry three display attributes, each holding one boolean.
 */
using ConfigSuite.AttributeHelper;
using Kernel.Alarm;
using Kernel.Base;
using Kernel.Helpers;
using System.ComponentModel;
using System.Xml.Serialization;
using System;

namespace Kernel.Tag
{
    public interface ITagReference
    {
        string TagName
        {
            get;
            set;
        }

        ITag Tag
        {
            get;
        }
      
        bool NeedsReload
        {
            get;
        }

        bool NeedsSubscription
        {
            get;
            set;
        }
    }

    #region Interface: ITag

    public interface ITag: ITypeString, IReferencedObject, ITagComm
    {
        #region Properties

        [ShowOnTagViewer(false)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty Value { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty Timestamp { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty Quality { get; }

        
        /// <summary>
        /// Same name and type as ITagComm.CommUri, so this declaration hides the inherited one. A
        /// single public property in an implementing class satisfies both, while explicit
        /// implementations would need one per interface.
        /// </summary>
        [ShowOnTagViewer(false)]
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        ICommURI CommUri { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(true)]
        EnumTagType Type { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty Name { get; }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(true)]
        ITagProperty Description { get; }


        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty RetentiveValue { get; }


        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(false)]
        [ShowOnDataWatcher(false)]
        ITagProperty OPCAccess { get; }


        /// <summary>
        /// Hides ITagComm.Comm in the same way as CommUri above, with identical attributes.
        /// </summary>
        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty Comm { get; }



        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty InitialValue { get; }

        #endregion

        #region Methods

        /// <summary>
        /// These three methods are lookups around one integer numbering: number to property, name
        /// to number, and number to name. How an unknown name or an out-of-range number is reported
        /// is left to each implementation.
        /// </summary>
        ITagProperty GetProperty(int propNum);
        int GetPropertyIndex(string propertyName);
        string GetPropertyName(int index);

        [ShowOnTagViewer(false)]
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        string CSVParams
        {
            get;
            set;
        }
        
        [ShowOnTagViewer(false)]
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        
        string CSVHeader
        {
            get;
        }

        [ShowOnTagViewer(false)]
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        bool IsAlarmEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Browsable(false) is the System.ComponentModel attribute that hides a member from
        /// property grids. Unlike the members around it, this one carries none of the three display
        /// attributes.
        /// </summary>
        [Browsable(false)]
        bool IsPropertiesInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Takes the same kind of int property number that GetProperty accepts and GetPropertyIndex
        /// returns.
        /// </summary>
        void UpdateQualityTimestamp(int propIndex);

        [ShowOnTagViewer(false)]
        [ShowOnDataWatcher(false)]
        [ShowOnMultiTagViewer(false)]
        bool IsViewerTag
        {
            get;
            set;
        }

        [ShowOnTagViewer(true)]
        [ShowOnMultiTagViewer(true)]
        [ShowOnDataWatcher(false)]
        ITagProperty ValueOnBadQuality
        {
            get;
        }

        /// <summary>
        /// Pairs an untyped value with an EngineInfo, the same type that ITagProperty exposes as
        /// its EngineInfo property.
        /// </summary>
        void SetValueWithEngineInfo(object newValue, Kernel.Engine.EngineInfo engineInfo); 

        #endregion
    } 
    #endregion
}
