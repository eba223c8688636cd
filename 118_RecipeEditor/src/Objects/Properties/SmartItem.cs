/*
 * Holds one smart item of a recipe: a tag, a type index, a token, an anchored value, a line, two
 * quantity/until-end pairs, uniqueness and indentation flags, and a collection of AnchorItem
 * children, all persisted through DataContract member names. Most tracked setters raise
 * PropertyChanging before storing, unless InUndoRedo is set, and PropertyChanged after.
 * SetNotificationChanges hooks the anchor collection and each anchor to handlers that rewrap their
 * events with a "SmartItems" or "Anchors" prefix and a [this, child] object pair, then raise them
 * again through this item's own events. Several setters also fire BrushEditorEvent before the
 * value changes. ItemIndex comes from an outside GetItemIndex callback and prefixes every
 * automation id.
 */
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Kernel.Helpers;
using Kernel.Logic;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using Kernel.Messages;

namespace RecipeEditor.Objects.Properties
{
	[DataContract(Name = "SmartItem", Namespace = "RecipeEditor.Objects.Properties")]
	public partial class SmartItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IReferencedObject, IDisposable
	{
		/// <summary>
		/// The DataMember names are the persisted contract, so renaming them stops saved data from
		/// loading back into these fields.
		/// </summary>
		[DataMember(Name = "Tag")]
		private string tag;

		[DataMember(Name = "TypeIndex")]
		private int typeIndex;

		[DataMember(Name = "Token")]
		private int token;

		[DataMember(Name = "ValueAnchored")]
		private string valueAnchored;

		[DataMember(Name = "Line")]
		private int line;

		[DataMember(Name = "Anchors")]
		private PHIObservableCollectionWpf<AnchorItem> anchors;

		[DataMember(Name = "Quant1")]
		private int quant1;

		[DataMember(Name = "UntilEnd1")]
		private bool untilEnd1;

		[DataMember(Name = "Quant2")]
		private int quant2;

		[DataMember(Name = "UntilEnd2")]
		private bool untilEnd2;

		[DataMember(Name = "IsUnique")]
		private bool isUnique;

		/// <summary>
		/// This is nullable so that data lacking the member deserializes as null. OnDeserialized
		/// and the getter both turn null into true.
		/// </summary>
		[DataMember(Name = "KeepIndentation")]
		private bool? keepIndentation;

		/// <summary>
		/// Set during undo/redo so setters skip PropertyChanging. It has no DataMember, so it is
		/// not persisted.
		/// </summary>
		private bool inUndoRedo;

		/// <summary>
		/// isExp and isSel have no DataMember, so they are lost on serialization. Clone copies
		/// both.
		/// </summary>
		private bool isExp;

		private bool isSel;

		private bool disposed;

		public bool InUndoRedo
		{
			get
			{
				return this.inUndoRedo;
			}
			set
			{
				// The early return avoids walking the anchors when nothing changes. Otherwise the
				// flag is pushed down to each current anchor.
				if (this.inUndoRedo == value)
				{
					return;
				}
				this.inUndoRedo = value;
				foreach (AnchorItem anchor in this.Anchors)
				{
					anchor.InUndoRedo = value;
				}
			}
		}

		/// <summary>
		/// Defaults go through the setters, but no handlers are attached yet, so no events reach
		/// anyone. Clone passes false so it can fill Anchors with clones instead of three fresh
		/// anchors.
		/// </summary>
		public SmartItem(bool addNewItems = true)
		{
			this.Tag = "";
			this.ValueAnchored = "";
			this.Line = -1;
			this.Anchors = new PHIObservableCollectionWpf<AnchorItem>();
			this.Quant1 = 1;
			this.Quant2 = 1;
			this.IsUnique = true;
			this.KeepIndentation = true;
			if (addNewItems)
			{
				this.Anchors.Add(new AnchorItem());
				this.Anchors.Add(new AnchorItem());
				this.Anchors.Add(new AnchorItem());
			}
		}

		/// <summary>
		/// Wires only the anchors present when this runs. Each Register call first removes entries
		/// with the same method, so calling this again does not stack handlers. It is needed after
		/// construction, deserialization or an Anchors replacement, because none of those wire
		/// anything.
		/// </summary>
		public void SetNotificationChanges()
		{
			this.Anchors.RegisterOnCollectionChanged(this.OnAnchorsCollectionChanged);
			this.Anchors.RegisterOnPropertyChanging(this.OnChildPropertyChanging);
			foreach (AnchorItem current in this.Anchors)
			{
				current.RegisterOnPropertyChanged(this.OnChildPropertyChanged);
				current.RegisterOnPropertyChanging(this.OnChildPropertyChanging);
				current.RegisterGetItemIndex(this.GetAnchorItemIndex);
			}
		}

		private void OnAnchorsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Add and Remove bubble as a child change of type "Changed". Any other action, such as
			// Replace, Move or Reset, yields a plain "Anchors" notification.
			if (e != null && (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Remove))
			{
				this.SetChildChanged(new RENRIVANPropertyChangedEventArgs("SmartItems", "Anchors", this, "Changed"));
				return;
			}
			this.SetChanged("Anchors");
		}

		private void OnChildPropertyChanging(object sender, PropertyChangingEventArgs e)
		{
			// Args already wrapped by a deeper level keep their SubPropertyName when set, else
			// their PropertyName. They are re-prefixed with "SmartItems" and carry [this, original
			// child].
			if (e is PHIPropertyChangingEventArgs)
			{
				PHIPropertyChangingEventArgs changingArgs = e as PHIPropertyChangingEventArgs;
				string text = string.IsNullOrEmpty(changingArgs.SubPropertyName) ? changingArgs.PropertyName : changingArgs.SubPropertyName;
				this.SetChildChanging(new PHIPropertyChangingEventArgs("SmartItems", text, new object[2] { this, changingArgs.ChildObject }, changingArgs.ChangingType));
			}
			else if (sender is AnchorItem)
			{
				// A plain changing notice from an anchor first tells the brush editor which anchor
				// is about to change, then bubbles as an "Anchors" child change.
				if (this.BrushEditorEvent != null)
				{
					this.BrushEditorEvent(this, null, sender as AnchorItem);
				}
				this.SetChildChanging(new PHIPropertyChangingEventArgs("Anchors", e.PropertyName, new object[2] { this, sender }, "Changed"));
			}
			else
			{
				this.SetChanging(e.PropertyName);
			}
		}

		private void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Mirrors OnChildPropertyChanging for the after-change side, without the brush editor
			// call.
			if (e is RENRIVANPropertyChangedEventArgs)
			{
				RENRIVANPropertyChangedEventArgs changedArgs = e as RENRIVANPropertyChangedEventArgs;
				string text = string.IsNullOrEmpty(changedArgs.SubPropertyName) ? changedArgs.PropertyName : changedArgs.SubPropertyName;
				this.SetChildChanged(new RENRIVANPropertyChangedEventArgs("SmartItems", text, new object[2] { this, changedArgs.ChildObject }, changedArgs.ChangedType));
			}
			else if (sender is AnchorItem)
			{
				this.SetChildChanged(new RENRIVANPropertyChangedEventArgs("Anchors", e.PropertyName, new object[2] { this, sender }, "Changed"));
			}
			else
			{
				this.SetChanged(e.PropertyName);
			}
		}

		/// <summary>
		/// True only when both Tag and ValueAnchored are null or empty. For example, Tag "" with
		/// ValueAnchored "" gives true, and Tag "A" gives false at once.
		/// </summary>
		public bool IsEmpty()
		{
			if (!string.IsNullOrEmpty(this.Tag))
			{
				return false;
			}
			return string.IsNullOrEmpty(this.ValueAnchored);
		}

		public string Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				// Usual setter pattern: skip equal values, announce changing unless in undo/redo,
				// store, then announce changed.
				if (value != this.tag)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("Tag");
					}
					this.tag = value;
					this.SetChanged("Tag");
				}
			}
		}

		public int TypeIndex
		{
			get
			{
				return this.typeIndex;
			}
			set
			{
				if (this.typeIndex != value)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("TypeIndex");
					}
					// The brush editor is called with a null brush and a null anchor while the old
					// type is still stored.
					if (this.BrushEditorEvent != null)
					{
						this.BrushEditorEvent(this, null, null);
					}
					this.typeIndex = value;
					this.SetChanged("TypeIndex");
					// Type is derived from typeIndex, so bindings on it need their own notice.
					this.SetChanged("Type");
				}
			}
		}

		public string Type
		{
			get
			{
				// Casts the stored index to eSmartItemType. An index with no named member prints
				// as its number.
				return ((eSmartItemType)this.typeIndex).ToString();
			}
		}

		public int Token
		{
			get
			{
				return this.token;
			}
			set
			{
				if (this.token != value)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("Token");
					}
					this.token = value;
					this.SetChanged("Token");
				}
			}
		}

		public PHIObservableCollectionWpf<AnchorItem> Anchors
		{
			get
			{
				return this.anchors;
			}
			set
			{
				// Unlike the other setters there is no equality check, so every assignment raises
				// both events. Handlers are not moved to the new collection, which is why
				// SetSmartItemProps calls SetNotificationChanges afterwards.
				if (!this.InUndoRedo)
				{
					this.SetChanging("Anchors");
				}
				if (this.BrushEditorEvent != null)
				{
					this.BrushEditorEvent(this, null, null);
				}
				this.anchors = value;
				this.SetChanged("Anchors");
			}
		}

		private bool AreAnchorsEqual(PHIObservableCollectionWpf<AnchorItem> other)
		{
			// Compares position by position with AnchorItem.Equals. A count mismatch ends the
			// check early.
			if (this.Anchors.Count != other.Count)
			{
				return false;
			}
			for (int i = 0; i < other.Count; i++)
			{
				if (!this.Anchors[i].Equals(other[i]))
				{
					return false;
				}
			}
			return true;
		}

		public string ValueAnchored
		{
			get
			{
				return this.valueAnchored;
			}
			set
			{
				if (!(value != this.valueAnchored))
				{
					return;
				}
				if (!this.InUndoRedo)
				{
					this.SetChanging("ValueAnchored");
				}
				this.valueAnchored = value;
				// No plain "ValueAnchored" PropertyChanged is raised. Listeners get a child change
				// typed "Changed" for a non-empty value or "Remove" for null or empty.
				if (!string.IsNullOrEmpty(this.valueAnchored))
				{
					this.SetChildChanged(new RENRIVANPropertyChangedEventArgs("ValueAnchored", "", this, "Changed"));
				}
				else
				{
					this.SetChildChanged(new RENRIVANPropertyChangedEventArgs("ValueAnchored", "", this, "Remove"));
				}
			}
		}

		public int Line
		{
			get
			{
				return this.line;
			}
			set
			{
				// Line raises neither PropertyChanging nor PropertyChanged.
				if (this.line != value)
				{
					this.line = value;
				}
			}
		}

		public bool IsUnique
		{
			get
			{
				return this.isUnique;
			}
			set
			{
				// IsUnique raises only PropertyChanged, with no PropertyChanging before it.
				if (this.isUnique != value)
				{
					this.isUnique = value;
					this.SetChanged("IsUnique");
				}
			}
		}

		public bool KeepIndentation
		{
			get
			{
				// Null, for example from older data before OnDeserialized runs, reads as true.
				return this.keepIndentation.HasValue ? this.keepIndentation.Value : true;
			}
			set
			{
				// Comparing bool? with bool makes null unequal to true, so assigning true over
				// null still stores it and raises both events.
				if (this.keepIndentation == value)
				{
					return;
				}
				if (!this.InUndoRedo)
				{
					this.SetChanging("KeepIndentation");
				}
				this.keepIndentation = value;
				this.SetChanged("KeepIndentation");
			}
		}

		public bool IsExp
		{
			get
			{
				return this.isExp;
			}
			set
			{
				// Raises PropertyChanged on every assignment, even an unchanged one. IsSel below
				// raises nothing.
				this.isExp = value;
				this.SetChanged("IsExp");
			}
		}

		public bool IsSel
		{
			get
			{
				return this.isSel;
			}
			set
			{
				this.isSel = value;
			}
		}

		public int Quant1
		{
			get
			{
				return this.quant1;
			}
			set
			{
				if (this.quant1 != value)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("Quant1");
					}
					if (this.BrushEditorEvent != null)
					{
						this.BrushEditorEvent(this, null, null);
					}
					this.quant1 = value;
					this.SetChanged("Quant1");
				}
			}
		}

		public bool UntilEnd1
		{
			get
			{
				return this.untilEnd1;
			}
			set
			{
				if (this.untilEnd1 != value)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("UntilEnd1");
					}
					if (this.BrushEditorEvent != null)
					{
						this.BrushEditorEvent(this, null, null);
					}
					this.untilEnd1 = value;
					this.SetChanged("UntilEnd1");
				}
			}
		}

		public int Quant2
		{
			get
			{
				return this.quant2;
			}
			set
			{
				if (this.quant2 != value)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("Quant2");
					}
					if (this.BrushEditorEvent != null)
					{
						this.BrushEditorEvent(this, null, null);
					}
					this.quant2 = value;
					this.SetChanged("Quant2");
				}
			}
		}

		public bool UntilEnd2
		{
			get
			{
				return this.untilEnd2;
			}
			set
			{
				if (this.untilEnd2 != value)
				{
					if (!this.InUndoRedo)
					{
						this.SetChanging("UntilEnd2");
					}
					if (this.BrushEditorEvent != null)
					{
						this.BrushEditorEvent(this, null, null);
					}
					this.untilEnd2 = value;
					this.SetChanged("UntilEnd2");
				}
			}
		}

		/// <summary>
		/// Copies each differing property through its setter so the usual events fire per property.
		/// </summary>
		public void SetSmartItemProps(SmartItem oSmartItem)
		{
			// Clearing first raises a "Remove" child change. The source's value is set at the end.
			// For this "x" and source "y", that gives "Remove" then "Changed". If the source is
			// also empty, only the first "Remove" fires.
			this.ValueAnchored = "";
			if (this.Tag != oSmartItem.Tag)
			{
				this.Tag = oSmartItem.Tag;
			}
			if (this.TypeIndex != oSmartItem.TypeIndex)
			{
				this.TypeIndex = oSmartItem.TypeIndex;
			}
			if (!this.AreAnchorsEqual(oSmartItem.Anchors))
			{
				// Takes the source's collection instance itself, not copies, then wires this
				// item's handlers onto it.
				this.Anchors = oSmartItem.Anchors;
				this.SetNotificationChanges();
			}
			if (this.Quant1 != oSmartItem.Quant1)
			{
				this.Quant1 = oSmartItem.Quant1;
			}
			if (this.UntilEnd1 != oSmartItem.UntilEnd1)
			{
				this.UntilEnd1 = oSmartItem.UntilEnd1;
			}
			if (this.Quant2 != oSmartItem.Quant2)
			{
				this.Quant2 = oSmartItem.Quant2;
			}
			if (this.UntilEnd2 != oSmartItem.UntilEnd2)
			{
				this.UntilEnd2 = oSmartItem.UntilEnd2;
			}
			if (this.IsUnique != oSmartItem.IsUnique)
			{
				this.IsUnique = oSmartItem.IsUnique;
			}
			if (this.KeepIndentation != oSmartItem.KeepIndentation)
			{
				this.KeepIndentation = oSmartItem.KeepIndentation;
			}
			if (this.Token != oSmartItem.Token)
			{
				this.Token = oSmartItem.Token;
			}
			if (this.Line != oSmartItem.Line)
			{
				// Line is copied silently, since its setter raises no events.
				this.Line = oSmartItem.Line;
			}
			this.ValueAnchored = oSmartItem.ValueAnchored;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetChanged(string prop)
		{
			if (this.PropertyChanged != null)
			{
				// Plain notifications carry only the property name. Child changes go through
				// SetChildChanged with the richer args.
				this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
			}
		}

		protected void SetChildChanged(RENRIVANPropertyChangedEventArgs e)
		{
			if (this.PropertyChanged == null)
			{
				return;
			}
			this.PropertyChanged(this, e);
		}

		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			// While LogicalCompiler.ValidatingApplication is true, registration is skipped
			// entirely.
			if (!LogicalCompiler.ValidatingApplication)
			{
				if (this.PropertyChanged != null)
				{
					// Removing entries with the same method before adding keeps a repeat
					// registration from invoking the handler twice.
					this.UnregisterOnPropertyChanged(handler);
				}
				this.PropertyChanged += handler;
			}
		}

		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (this.PropertyChanged == null)
			{
				return;
			}
			Delegate[] invocationList = this.PropertyChanged.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				// Matches on MethodInfo only, not on the target, so a handler with the same method
				// on another instance is removed too.
				if (invocationList[i].Method == handler.Method)
				{
					this.PropertyChanged -= (PropertyChangedEventHandler)invocationList[i];
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		protected void SetChanging(string name)
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(name));
			}
		}

		protected void SetChildChanging(PHIPropertyChangingEventArgs e)
		{
			if (this.PropertyChanging == null)
			{
				return;
			}
			this.PropertyChanging(this, e);
		}

		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (!LogicalCompiler.ValidatingApplication)
			{
				if (this.PropertyChanging != null)
				{
					this.UnregisterOnPropertyChanging(handler);
				}
				this.PropertyChanging += handler;
			}
		}

		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (this.PropertyChanging == null)
			{
				return;
			}
			Delegate[] invocationList = this.PropertyChanging.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Method == handler.Method)
				{
					this.PropertyChanging -= (PropertyChangingEventHandler)invocationList[i];
				}
			}
		}

		/// <summary>
		/// Within this class the brush argument is always passed as null.
		/// </summary>
		public delegate void BrushEditor(SmartItem sItem, System.Windows.Media.Brush newBrush, AnchorItem item = null);

		public event BrushEditor BrushEditorEvent;

		public void RegisterBrushEditorEvent(BrushEditor handler)
		{
			// Unlike the other Register methods, this one does not check
			// LogicalCompiler.ValidatingApplication, but it ignores a null handler.
			if (handler == null)
			{
				return;
			}
			if (this.BrushEditorEvent != null)
			{
				this.UnregisterBrushEditorEvent(handler);
			}
			this.BrushEditorEvent += handler;
		}

		public void UnregisterBrushEditorEvent(BrushEditor handler)
		{
			if (handler == null || this.BrushEditorEvent == null)
			{
				return;
			}
			Delegate[] invocationList = this.BrushEditorEvent.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				Delegate val = invocationList[i];
				if (val.Method == handler.Method)
				{
					this.BrushEditorEvent -= (BrushEditor)val;
				}
			}
		}

		public object Clone()
		{
			// Fields are written directly so the clone raises no change events. Event handlers are
			// not copied, so the clone needs SetNotificationChanges to bubble events.
			SmartItem smartItem = new SmartItem(false);
			smartItem.tag = this.Tag;
			smartItem.token = this.Token;
			smartItem.typeIndex = this.TypeIndex;
			smartItem.valueAnchored = this.ValueAnchored;
			smartItem.line = this.Line;
			smartItem.quant1 = this.quant1;
			smartItem.untilEnd1 = this.untilEnd1;
			smartItem.quant2 = this.quant2;
			smartItem.untilEnd2 = this.untilEnd2;
			smartItem.isUnique = this.isUnique;
			smartItem.IsSel = this.isSel;
			smartItem.IsExp = this.IsExp;
			smartItem.keepIndentation = this.keepIndentation;
			foreach (AnchorItem current in this.Anchors)
			{
				// Each anchor is cloned with AnchorItem.Clone, so the copy does not share anchor
				// instances with this item.
				smartItem.Anchors.Add(current.Clone() as AnchorItem);
			}
			return smartItem;
		}

		/// <summary>
		/// Matches on method name only, which is looser than the unregister methods that compare
		/// MethodInfo. A same-named method on another type also counts.
		/// </summary>
		public bool IsPropertyChangingEventHandlerRegistered(PropertyChangingEventHandler prospectiveHandler)
		{
			if (this.PropertyChanging == null)
			{
				return false;
			}
			Delegate[] invocationList = this.PropertyChanging.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Method.Name == prospectiveHandler.Method.Name)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsPropertyChangedEventHandlerRegistered(PropertyChangedEventHandler prospectiveHandler)
		{
			if (this.PropertyChanged == null)
			{
				return false;
			}
			Delegate[] invocationList = this.PropertyChanged.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Method.Name == prospectiveHandler.Method.Name)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsBrushEditorEventRegistered(BrushEditor prospectiveHandler)
		{
			if (this.BrushEditorEvent == null)
			{
				return false;
			}
			Delegate[] invocationList = this.BrushEditorEvent.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				if (invocationList[i].Method.Name == prospectiveHandler.Method.Name)
				{
					return true;
				}
			}
			return false;
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			// Data without anchors gets the same three default anchors the constructor adds.
			// Handlers still need SetNotificationChanges.
			if (this.anchors == null)
			{
				this.anchors = new PHIObservableCollectionWpf<AnchorItem>();
				this.anchors.Add(new AnchorItem());
				this.anchors.Add(new AnchorItem());
				this.anchors.Add(new AnchorItem());
			}
			if (!this.keepIndentation.HasValue)
			{
				this.keepIndentation = true;
			}
		}

		public EditorReference GetEditorReference()
		{
			return new RecipeEditorReference(this.Tag, "SmartItem");
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// A second call returns at once. With disposing false, only the flag is set.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this.disposed)
			{
				return;
			}
			if (disposing)
			{
				// Handlers are removed before each anchor is disposed and its slot nulled.
				// Afterwards Anchors returns null, so later use of members that read it fails.
				if (this.anchors != null)
				{
					this.anchors.UnregisterOnCollectionChanged(this.OnAnchorsCollectionChanged);
					this.anchors.UnregisterOnPropertyChanging(this.OnChildPropertyChanging);
					for (int i = 0; i < this.anchors.Count; i++)
					{
						this.anchors[i].UnregisterOnPropertyChanged(this.OnChildPropertyChanged);
						this.anchors[i].UnregisterOnPropertyChanging(this.OnChildPropertyChanging);
						this.anchors[i].Dispose();
						this.anchors[i] = null;
					}
					this.anchors.Clear();
					this.anchors = null;
				}
				this.tag = null;
				this.valueAnchored = null;
			}
			this.disposed = true;
		}

		public delegate int GetItemIndexHandler(SmartItem item);

		public event GetItemIndexHandler GetItemIndex;

		public int ItemIndex
		{
			get
			{
				// Without a registered callback the index is 0, so every automation id then starts
				// with "0".
				if (this.GetItemIndex != null)
				{
					return this.GetItemIndex(this);
				}
				return 0;
			}
		}

		public void RegisterGetItemIndex(GetItemIndexHandler handler)
		{
			if (!LogicalCompiler.ValidatingApplication)
			{
				if (this.GetItemIndex != null)
				{
					this.UnregisterGetItemIndex(handler);
				}
				this.GetItemIndex += handler;
			}
		}

		public void UnregisterGetItemIndex(GetItemIndexHandler handler)
		{
			if (this.GetItemIndex == null)
			{
				return;
			}
			Delegate[] invocationList = this.GetItemIndex.GetInvocationList();
			for (int i = 0; i < invocationList.Length; i++)
			{
				Delegate val = invocationList[i];
				if (val.Method == handler.Method)
				{
					this.GetItemIndex -= (GetItemIndexHandler)val;
				}
			}
		}

		public string GetAnchorItemIndex(AnchorItem item)
		{
			int itemIndex = this.ItemIndex;
			// Joins the two numbers with no separator. ItemIndex 1 and anchor position 2 give
			// "12".
			return itemIndex.ToString() + this.anchors.IndexOf(item).ToString();
		}

		/// <summary>
		/// Each automation id is ItemIndex followed by a control name. ItemIndex 3 gives
		/// "3btnRemoveItem".
		/// </summary>
		public string BtnRemoveItemAutomationId
		{
			get
			{
				return this.ItemIndex + "btnRemoveItem";
			}
		}

		public string TagPickerAutomationId
		{
			get
			{
				return this.ItemIndex + "tpTagName";
			}
		}

		public string CmbTypeAutomationId
		{
			get
			{
				return this.ItemIndex + "cmbType";
			}
		}

		public string TxtQuant1AutomationId
		{
			get
			{
				return this.ItemIndex + "txtQuant1";
			}
		}

		public string TxtQuant2AutomationId
		{
			get
			{
				return this.ItemIndex + "txtQuant2";
			}
		}

		public string ChkEnd1AutomationId
		{
			get
			{
				return this.ItemIndex + "chkEnd1";
			}
		}

		public string ChkEnd2AutomationId
		{
			get
			{
				return this.ItemIndex + "chkEnd2";
			}
		}

		public string BtnRemoveAnchoredValueAutomationId
		{
			get
			{
				return this.ItemIndex + "btnRemoveAnchoredValue";
			}
		}
	}
}
