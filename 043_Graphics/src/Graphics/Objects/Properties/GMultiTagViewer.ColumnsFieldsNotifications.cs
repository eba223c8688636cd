/*
 * Works out vector dimensions and sizes along a tag member path, relays change notifications
 * between the viewer and its column items, and exposes DataSource, StartIndex and Count with
 * undo-aware change reporting. GetIndexes walks the path through FindIndex, which moves a shared
 * type reference forward and records any dynamic vector in fields. Item edits reach the viewer
 * only once SetNotificationChanges has hooked the existing items; the collection handler then
 * hooks items added later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using WPFHelpers.Controls;
using WPFHelpers.Collections;
using WPFHelpers.Converters;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel;
using System.Windows;
using WPFHelpers.Validation;

using System.Collections.Specialized;

namespace Graphics.Objects.Properties
{
	public partial class GMultiTagViewer : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
	{
		#region Functions
		/// <summary>
		/// Calls FindIndex for members 1 through Length-2, each call starting from the member the
		/// previous one found, and keeps the largest value seen in each slot. Slot 0 starts at 0
		/// and the size slots at -1, so with two or fewer members the loop never runs and the
		/// result is {0, -1, -1, -1}.
		/// </summary>
		private int[] GetIndexes(ITypeString tm, string[] members)
		{
			int[] indices = new int[4];
			ITypeString itmAux = tm;
			int[] iTmpIndex;
			int iMembersAux = members.Length - 1;

			indices[0] = 0;
			indices[1] = -1;
			indices[2] = -1;
			indices[3] = -1;
			int i = 1;
			while (i < iMembersAux)
			{
				iTmpIndex = FindIndex(ref itmAux, members, i++);
				if (indices[0] < iTmpIndex[0])
					indices[0] = iTmpIndex[0];
				if (indices[1] < iTmpIndex[1])
					indices[1] = iTmpIndex[1];
				if (indices[2] < iTmpIndex[2])
					indices[2] = iTmpIndex[2];
				if (indices[3] < iTmpIndex[3])
					indices[3] = iTmpIndex[3];
			}

			return indices;
		}

		/// <summary>
		/// Looks up members[index] under tm. Slot 0 holds the dimension (-1 not found, 0 scalar, 1
		/// to 3 vector) and slots 1 to 3 the sizes, with -1 for sizes the dimension lacks; a 2-D
		/// vector of 4 by 8 gives {2, 4, 8, -1}.
		/// </summary>
		private int[] FindIndex(ref ITypeString tm, string[] members, int index)
		{
			int iDim = -1, iSize = -1, iSize1 = -1, iSize2 = -1;
			ITypeString auxItm = null;
			auxItm = Kernel.Tag.TagManager.FindMember(tm, members, index);

			int[] indexes = new int[5];
            if  (auxItm is Vector1Dim)
            {
                if (auxItm is DynamicVector)
                {
                    // The flag is only ever set here, and the field keeps the last dynamic vector
                    // met.
                    hasDynVectorMember = true;
                    _auxDynVec = (auxItm as DynamicVector);
                }
                iSize = (auxItm as Vector1Dim).Size1.ValueInt;
                iDim = 1;
            }
            else if (auxItm is Vector2Dim)
            {
                iSize = (auxItm as Vector2Dim).Size1.ValueInt;
                iSize1 = (auxItm as Vector2Dim).Size2.ValueInt;
                iDim = 2;
            }
            else if (auxItm is Vector3Dim)
            {
                iSize = (auxItm as Vector3Dim).Size1.ValueInt;
                iSize1 = (auxItm as Vector3Dim).Size2.ValueInt;
                iSize2 = (auxItm as Vector3Dim).Size3.ValueInt;
                iDim = 3;
            }
            else if (auxItm != null)
                iDim = 0;

			indexes[0] = iDim;
			indexes[1] = iSize;
			indexes[2] = iSize1;
			indexes[3] = iSize2;
			// tm becomes the found member, or null, so the caller's next lookup continues from
			// here.
			tm = auxItm;
			return indexes;
		}

		/// <summary>
		/// Property-changing handlers go on only when subscribed is false; collection-changed and
		/// per-item property-changed handlers always go on, and each item gets the same flag.
		/// </summary>
		public void SetNotificationChanges(bool subscribed)
		{
			_bIsSubscribed = subscribed;
			if (!_bIsSubscribed)
			{
				_columnsFields.RegisterOnPropertyChanging(_columnsFields_CollectionChanging);
			}
			_columnsFields.RegisterOnCollectionChanged(_columnsFields_CollectionChanged);

            foreach (MultiTagViewerItem item in (_columnsFields))
            {
                item.RegisterOnPropertyChanged(item_PropertyChanged);
                if (!_bIsSubscribed)
                {
                    item.RegisterOnPropertyChanging(item_PropertyChanging);
                }
                item.SetNotificationChanges(_bIsSubscribed);
            }
		}

        private void _columnsFields_CollectionChanging(object sender, PropertyChangingEventArgs e)
        {
			if (!InUndoRedo)
			{
                this.SetChanging("ColumnsFields");
			}
        }


        private void _columnsFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.SetChanged("ColumnsFields");


			// Only an Add is handled, and only its first new item is wired the same way as in
			// SetNotificationChanges.
			if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems.Count > 0)
			{
				MultiTagViewerItem item = e.NewItems[0] as MultiTagViewerItem;
				if (item != null) {
					item.RegisterOnPropertyChanged(item_PropertyChanged);
					if (!_bIsSubscribed) {
						item.RegisterOnPropertyChanging(item_PropertyChanging);
					}
					item.SetNotificationChanges(_bIsSubscribed);
				}
			}
			// Raised after every collection change, whatever the action.
			this.SetChanged("AllowColumnConfig");
		}

        private void item_PropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			if (InUndoRedo)
				return;
			SetChanging("ColumnsFields");
		}

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Other edits from an item become a child change of ColumnsFields with the item as
			// source; IsVisible and Error are re-raised under their own names from any sender, and
			// a non-item sender's other properties are re-raised unchanged.
			if (sender is MultiTagViewerItem && e.PropertyName != "IsVisible" && e.PropertyName != "Error")
			{
				this.SetChildChanged(new PHIPropertyChangedEventArgs("ColumnsFields", "GraphicObject", sender, "Changed"));
			}
			else if (e.PropertyName == "IsVisible")
            {
				SetChanged("IsVisible");
            }
			else if (e.PropertyName == "Error")
            {
				SetChanged("Error");
            }
			else
			{
				SetChanged(e.PropertyName);
			}

		}

		#endregion

		#region Derived from Graphic

		/// <summary>
		/// Sets and retrieves the Data Source
		/// </summary>
		public string DataSource
		{
			get { return _dataSource; }
			set
			{
				// Assigning the current value raises nothing.
				if (_dataSource != value)
				{
					if (!InUndoRedo)
					{
						SetChanging("DataSource");
					}
					_dataSource = value;
					// The flag is held true while rebuilding so the changes made by
					// UpdateFromDataSource and the clear skip their SetChanging calls; it ends
					// false.
					m_bInUndoRedo = true;
					UpdateFromDataSource();
					if (!IsUserObjectChild)
					{
                        ColumnsFields.Clear();
					}
					m_bInUndoRedo = false;
					SetChanged("ColumnsFields");
					SetChanged("DataSource");
					SetChanged("StartIndex");
					SetChanged("Count");
				}


			}
		}

        /// <summary>
        ///     Start index to check
        /// </summary>
        public int StartIndex
            {
            get { return _startIndex; }
            set
                {
                // Negative values are stored as 0, so -5 becomes 0.
                if (value < 0) { value = 0; }
                if (_startIndex != value)
                    {
                    if (! InUndoRedo)
                        {
                        SetChanging("StartIndex");
                        }
                    _startIndex = value;
                    }
                // Raised even when the value did not change.
                SetChanged("StartIndex");
                }
            }


        /// <summary>
        ///     Number of elements to check
        /// </summary>
        public int Count
            {
            get { return _count; }
            set
                {
                // Same clamping as StartIndex: any negative count becomes 0.
                if (value < 0) { value = 0; }
                if (_count != value)
                    {
                    if (!InUndoRedo)
                        {
                        SetChanging("Count");
                        }
                    _count = value;
                    }
                SetChanged("Count");
                }
            }

		#endregion

	}
}
