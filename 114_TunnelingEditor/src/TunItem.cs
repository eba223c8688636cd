/*
 * Holds one row of a tunneling editor: a left tag text, a right tag text and a direction between
 * them, plus warning, error and validation state, stored as a data contract. Setters of the
 * observable values raise PropertyChanging before a change and PropertyChanged after it, and the
 * tag setters mute these while InReplaceAction or InUndoRedo is set. The Direction setter stores
 * and announces the new value, then asks CanConfigureDirectionEvent whether it is allowed; if
 * refused, it restores the old value and sets a warning. GenerateExpression later turns the tag
 * texts into logical expressions built by a factory.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;

using Kernel.Tag;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Logic;

using ConfigSuite.Internationalization;
using System.ComponentModel;

using static Kernel.Helpers.RegularExpressions;

namespace TunnelingEditor
{
	/// <summary>
	/// Only fields marked DataMember are stored, so selection, row, validation flags and handlers
	/// come back at their defaults after a load.
	/// </summary>
	[DataContract(Name = "TunItem", Namespace = "TunnelingEditor")]
	public class TunItem
		: INotifyPropertyChanged
		, INotifyPropertyChanging
		, ICloneable
		, IReferencedObject
		, IComparable
		, IDisposable
	{
		#region Events

		/// <summary>
		/// Veto hook for direction changes: a handler gets this item and the candidate direction
		/// and returns false to refuse it. It is a public delegate field, not an event, so outside
		/// code can also invoke or reassign it.
		/// </summary>
		public CanConfigureDirectionHandler CanConfigureDirectionEvent;

		/// <summary>
		/// Adds the handler directly when nothing is registered; otherwise it first removes an
		/// equal delegate, so the same target and method is not subscribed twice.
		/// </summary>
		public void RegisterOnCanConfigureDirection(CanConfigureDirectionHandler handler)
		{
			if (CanConfigureDirectionEvent == null)
			{
				CanConfigureDirectionEvent += handler;
				return;
			}

			UnregisterOnCanConfigureDirection(handler);
			CanConfigureDirectionEvent += handler;
		}

		/// <summary>
		/// Subtracts the given handler once for each registered entry whose method matches; -= only
		/// takes out a delegate with the same target as well as the same method.
		/// </summary>
		public void UnregisterOnCanConfigureDirection(CanConfigureDirectionHandler handler)
		{
			if (CanConfigureDirectionEvent != null)
			{
				Delegate[] list = CanConfigureDirectionEvent.GetInvocationList();

				for (int i = 0; i < list.Length; i++)
				{
					if (((CanConfigureDirectionHandler)list[i]).Method == handler.Method)
					{
						CanConfigureDirectionEvent -= handler;
					}
				}
			}
		}

		/// <summary>
		/// Returns true when no handler is registered; with several handlers all run and the last
		/// one invoked decides, as with any multicast delegate that returns a value.
		/// </summary>
		public bool OnCanConfigureDirection(TunDirection newDirection)
		{
			return CanConfigureDirectionEvent != null ? CanConfigureDirectionEvent(this, newDirection) : true;
		}

		/// <summary>
		/// Matches by method name only, so a handler of another class or object with the same
		/// method name counts as registered.
		/// </summary>
		public bool IsCanConfigureDirectionRegistered(CanConfigureDirectionHandler prospectiveHandler)
		{
			if (CanConfigureDirectionEvent != null)
			{
				Delegate[] registeredHandlers = CanConfigureDirectionEvent.GetInvocationList();

				for (int i = 0; i < registeredHandlers.Length; i++)
				{
					if (((CanConfigureDirectionHandler)registeredHandlers[i]).Method.Name ==
						prospectiveHandler.Method.Name)
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region Data

		private static LogicalFactory logicalFactory = new LogicalFactory();

		[DataMember(Name = "TagExpressionLeft")]
		private ILogicalExpr tagExpressionLeft;

		[DataMember(Name = "TagExpressionRight")]
		private ILogicalExpr tagExpressionRight;

		public ILogicalExpr TagExpressionLeft
		{
			get
			{
				return tagExpressionLeft;
			}
			set
			{
				tagExpressionLeft = value;
			}
		}

		public ILogicalExpr TagExpressionRight
		{
			get
			{
				return tagExpressionRight;
			}
			set
			{
				tagExpressionRight = value;
			}
		}

		/// <summary>
		/// Backing store of the selectedColumn property; not serialized.
		/// </summary>
		private int selectedRow;
		
		private bool inReplaceAction;
		
		private bool inUndoRedo;
		
		/// <summary>
		/// Row number that GenerateExpression puts into the names of generated expressions.
		/// </summary>
		private int itemRow;

		/// <summary>
		/// Stored under the contract name HasError; the HasError property reads and writes it
		/// without any change notification.
		/// </summary>
		[DataMember(Name = "HasError")]
		private bool originalHasError;

		public bool InReplaceAction
		{
			get
			{
				return inReplaceAction;
			}
			set
			{
				inReplaceAction = value;
			}
		}

		public bool InUndoRedo
		{
			get
			{
				return inUndoRedo;
			}
			set
			{
				inUndoRedo = value;
			}
		}

		public bool HasError
		{
			get
			{
				return this.originalHasError;
			}
			set
			{
				this.originalHasError = value;
			}
		}

		private bool canValidate;

		public bool CanValidate
		{
			get
			{
				return this.canValidate;
			}

			set
			{
				if (this.canValidate == value)
				{
					return;
				}

				this.canValidate = value;
				OnPropertyChanged("CanValidate");
			}
		}

		[DataMember(Name = "TagLeft")]
		private string originalTagLeft;


		public string TagLeft
		{
			get
			{
				return this.originalTagLeft;
			}

			// Trims first, so " A " assigned over "A" counts as unchanged and raises nothing; null
			// stays null and differs from "".
			set
			{
				if (value != null)
				{
					value = value.Trim();
				}

				if (value != this.originalTagLeft)
				{
					// During undo/redo only PropertyChanged is raised, not PropertyChanging;
					// during a replace action neither is raised.
					if (!InReplaceAction && InUndoRedo == false)
                    {
						OnPropertyChanging("TagLeft");
					}

					// The current expression was built from the old text, so it is disposed before
					// the text changes.
					if (tagExpressionLeft != null)
					{
						tagExpressionLeft.Dispose();
					}

					this.originalTagLeft = value;

					if (!InReplaceAction)
					{
						OnPropertyChanged("TagLeft");
					}

					// Any real change re-enables validation; CanValidate raises its own
					// PropertyChanged only if it was false.
					this.CanValidate = true;
				}
			}
		}

		[DataMember(Name = "TagRight")]
		private string originalTagRight;

		public string TagRight
		{
			get
			{
				return this.originalTagRight;
			}

			// Same steps as the TagLeft setter, on the right tag and its expression.
			set
			{
				if (value != null)
				{
					value = value.Trim();
				}

				if (value != originalTagRight)
				{
					if (!InReplaceAction && InUndoRedo == false)
					{
						OnPropertyChanging("TagRight");
					}

					if (tagExpressionRight != null)
					{
						tagExpressionRight.Dispose();
					}

					this.originalTagRight = value;

					if (!InReplaceAction)
					{
						OnPropertyChanged("TagRight");
					}

					this.CanValidate = true;
				}
			}
		}


		public int selectedColumn
		{
			get
			{
				return this.selectedRow;
			}
			set
			{
				selectedRow = value;
			}
		}

		public int ItemRow
		{
			get
			{
				return this.itemRow;
			}
			set
			{
				itemRow = value;
			}
		}

		/// <summary>
		/// Runs TagListExternSintax over the text and, for each match holding an '@', keeps the
		/// part between the first and second '@': "x@T1@y" yields "T1", "a@b" yields "b", and a
		/// match without '@' is skipped.
		/// </summary>
		private List<string> extractTagsWithSintax(string tagString)
		{
			List<string> tagList = new List<string>();

			foreach (Match match in TagListExternSintax.Matches(tagString))
			{
				if (match.Value.Split('@').Length > 1)
				{
					tagList.Add(match.Value.Split('@')[1]);
				}
			}

			return tagList;
		}

		/// <summary>
		/// Recomputed from TagLeft on every read, so each read returns a new list and editing it
		/// changes nothing in the item.
		/// </summary>
		public List<string> ParseLeftTagList
		{
			get
			{
				return extractTagsWithSintax(TagLeft);
			}
		}

		public List<string> ParseRightTagList
		{
			get
			{
				return extractTagsWithSintax(TagRight);
			}
		}

		[DataMember(Name = "Direction")]
		private TunDirection originalDirection;

		public TunDirection Direction
		{
			get
			{
				return this.originalDirection;
			}

			set
			{
				TunDirection oldDirection;

				// Reassigning the current direction raises no events; it only asks the handlers
				// again and clears a pending warning once they accept.
				if (value == originalDirection)
				{
					if (string.IsNullOrEmpty(this.Warning) == false && OnCanConfigureDirection(value))
					{
						Warning = "";
					}

					return;
				}

				if (InUndoRedo == false)
				{
					OnPropertyChanging("Direction");
				}

				// The candidate is stored and announced before the handlers are asked, so a
				// handler reading this item already sees the new direction.
				oldDirection = this.originalDirection;
				this.originalDirection = value;
				OnPropertyChanged("Direction");

				// A vetoed direction is rolled back to the one held before: Warning names this item
				// with the refused direction, as ToString renders it, and the restored one is
				// announced.
				if (OnCanConfigureDirection(value) == false)
                {
					this.originalDirection = value;
					Warning = string.Format(StringTable.TunView_ItemAlreadyConfigured, this.ToString());
                    originalDirection = oldDirection;
					OnPropertyChanged("Direction");
					return;
				}

				else
				{
					// An accepted change is stored again and PropertyChanged is raised a second
					// time, so listeners get two notifications for it.
					this.originalDirection = value;
					OnPropertyChanged("Direction");

					return;
				}
			}
		}

		/// <summary>
		/// True only when both tag texts are null or empty.
		/// </summary>
		public bool IsBlankItem
		{
			get
			{
				if (!string.IsNullOrEmpty(this.TagLeft))
				{
					return false;
				}

				return string.IsNullOrEmpty(this.TagRight);
			}
		}

		/// <summary>
		/// Looks up the trimmed name in TagManager and returns that tag's text form, or an empty
		/// string when the name is null, empty or not found.
		/// </summary>
		public string tagIsAString(string tag)
		{
			if (string.IsNullOrEmpty(tag))
			{
				return string.Empty;
			}

			if (TagManager.GetITag(tag.Trim()) == null)
			{
				return string.Empty;
			}

			return TagManager.GetITag(tag.Trim()).ToString();
		}

		public void ValidateTunnellingItem()
		{
		}

		[DataMember(Name = "IsWarning")]
		private bool originalIsWarning;

		public bool IsWarning
		{
			get
			{
				return this.originalIsWarning;
			}
			set
			{
				if (value == originalIsWarning)
				{
					return;
				}

				originalIsWarning = value;
				OnPropertyChanged("IsWarning");
			}
		}

		[DataMember(Name = "Warning")]
		private string originalWarningMessage;

		public string Warning
		{
			get
			{
				return this.originalWarningMessage;
			}
			set
			{
				if (value == originalWarningMessage)
				{
					return;
				}

				originalWarningMessage = value;
				OnPropertyChanged("Warning");
			}
		}

		private object warningVisibility;

		/// <summary>
		/// Whether the editor's grid shows the item's warning mark: a System.Windows.Visibility,
		/// typed object so that the item loads where WPF is missing.
		/// </summary>
		public object WarningVisibility
		{
			get { return warningVisibility; }
			// Unlike the other setters here, this raises PropertyChanged even when the value is
			// unchanged.
			set
			{
				warningVisibility = value;
				OnPropertyChanged("WarningVisibility");
			}
		}

		[DataMember(Name = "ErrorLeft")]
		private string originalErrorMessageLeft;

		public string ErrorLeft
		{
			get
			{
				return this.originalErrorMessageLeft;
			}
			// Raises PropertyChanged only on an actual change; Deserialized turns a missing stored
			// value into an empty string.
			set
			{
				if (value == originalErrorMessageLeft)
				{
					return;
				}

				originalErrorMessageLeft = value;
				OnPropertyChanged("ErrorLeft");
			}
		}

		[DataMember(Name = "ErrorRight")]
		private string originalErrorMessageRight;

		public string ErrorRight
		{
			get
			{
				return this.originalErrorMessageRight;
			}
			set
			{
				if (value == originalErrorMessageRight)
				{
					return;
				}

				originalErrorMessageRight = value;
				OnPropertyChanged("ErrorRight");
			}
		}

		/// <summary>
		/// Not serialized; Deserialized sets it when the stored data carries no warning message.
		/// </summary>
		private bool forceValidation;

		public bool ForceValidation
		{
			get
			{
				return this.forceValidation;
			}
			set
			{
				if (forceValidation == value)
				{
					return;
				}

				forceValidation = value;
				OnPropertyChanged("ForceValidation");
			}
		}
		#endregion

		#region Operations

		/// <summary>
		/// Equal when both tag texts match exactly, case included, and the directions match;
		/// warnings, errors and row are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			TunItem item = obj as TunItem;

			if (item == null)
			{
				return false;
			}

			if (TagLeft != item.TagLeft)
			{
				return false;
			}

			if (TagRight != item.TagRight)
			{
				return false;
			}

			return originalDirection == item.Direction;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public EditorReference GetEditorReference()
		{
			return new TunnelingEditorReference();
		}

		public EditorReference GetEditorReference(string info, int length, int line)
		{
			return new TunnelingEditorReference(info, 0, length, line, true);
		}

		/// <summary>
		/// Missing tags render as "Empty": TagLeft "A", Direction Both and TagRight "" give "A
		/// &lt;-&gt; Empty". A direction outside the three arrows renders as nothing, leaving two
		/// spaces between the tags.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} {1} {2}", string.IsNullOrEmpty(this.originalTagLeft) ? "Empty" : this.originalTagLeft, CopyDirectionValue(this.originalDirection), string.IsNullOrEmpty(originalTagRight) ? "Empty" : originalTagRight);
		}

		#endregion

		#region PropertyChanges

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// While LogicalCompiler.ValidatingApplication is set, the handler is not attached.
		/// Otherwise handlers with the same method are removed first, so registering again replaces
		/// rather than adds.
		/// </summary>
		public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (LogicalCompiler.ValidatingApplication)
			{
				return;
			}

			if (PropertyChanged != null)
			{
				UnregisterOnPropertyChanged(handler);
			}

			this.PropertyChanged += handler;
		}

		/// <summary>
		/// Removes each registered delegate whose method equals the handler's, whatever object it
		/// was bound to.
		/// </summary>
		public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
		{
			if (PropertyChanged != null)
			{
				Delegate[] list = PropertyChanged.GetInvocationList();

				for (int i = 0; i < list.Length; i++)
				{
					if (((PropertyChangedEventHandler)list[i]).Method == handler.Method)
					{
						this.PropertyChanged -= (PropertyChangedEventHandler)list[i];
					}
				}
			}
		}

		private void OnPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		/// <summary>
		/// Compares method names only, as IsCanConfigureDirectionRegistered does.
		/// </summary>
		public bool IsPropertyChangedRegistered(PropertyChangedEventHandler prospectiveHandler)
		{
			Delegate[] registeredHandlers;
			if (PropertyChanged != null)
			{
				registeredHandlers = PropertyChanged.GetInvocationList();

				foreach (PropertyChangedEventHandler registeredHandler in registeredHandlers)
				{
					if (registeredHandler.Method.Name == prospectiveHandler.Method.Name)
					{
						return true;
					}
				}
			}
			return false;
		}

		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Same rules as RegisterOnPropertyChanged, applied to PropertyChanging.
		/// </summary>
		public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (LogicalCompiler.ValidatingApplication)
			{
				return;
			}

			if (PropertyChanging != null)
			{
				UnregisterOnPropertyChanging(handler);
			}

			this.PropertyChanging += handler;
		}

		public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
		{
			if (PropertyChanging != null)
			{
				Delegate[] list = PropertyChanging.GetInvocationList();

				for (int i = 0; i < list.Length; i++)
				{
					if (((PropertyChangingEventHandler)list[i]).Method == handler.Method)
					{
						this.PropertyChanging -= (PropertyChangingEventHandler)list[i];
					}
				}
			}
		}

		private void OnPropertyChanging(string info)
		{
			if (PropertyChanging != null)
			{
				PropertyChanging(this, new PropertyChangingEventArgs(info));
			}
		}

		public bool IsPropertyChangingRegistered(PropertyChangingEventHandler prospectiveHandler)
		{
			if (PropertyChanging != null)
			{
				Delegate[] registeredHandlers = PropertyChanging.GetInvocationList();

				for (int i = 0; i < registeredHandlers.Length; i++)
				{
					if (((PropertyChangingEventHandler)registeredHandlers[i]).Method.Name ==
						prospectiveHandler.Method.Name)
					{
						return true;
					}
				}
			}

			return false;
		}

		#endregion

		#region ICloneable

		/// <summary>
		/// Builds the copy through the property setters of a fresh item that has no handlers, so
		/// the direction cannot be vetoed and no notification reaches a listener. Errors, HasError,
		/// ItemRow, expressions and handlers are not copied, so the clone keeps row -1.
		/// </summary>
		public object Clone()
		{
			return new TunItem
			{
				Direction = this.Direction,
				TagLeft = this.TagLeft,
				TagRight = this.TagRight,
				selectedColumn = this.selectedColumn,
				IsWarning = this.IsWarning,
				Warning = this.Warning
			};
		}

		#endregion

		#region PublicMethods

		/// <summary>
		/// Maps a direction to its arrow text; PasteDirectionValue reverses it, so each of the
		/// three arrows round-trips, while any other direction becomes "" and pastes back as None.
		/// </summary>
		public static string CopyDirectionValue(TunDirection direction)
		{
			string directionCopy;

			switch (direction)
			{
				case TunDirection.FromTo:
					directionCopy = "->";
					break;

				case TunDirection.Both:
					directionCopy = "<->";
					break;

				case TunDirection.ToFrom:
					directionCopy = "<-";
					break;
				default:
					directionCopy = "";
					break;
			}
			return directionCopy;
		}

		/// <summary>
		/// Matching is exact: " -&gt; " with spaces, or any other text, gives None.
		/// </summary>
		public static TunDirection PasteDirectionValue(string direction)
		{
			TunDirection directionToPaste;

			switch (direction)
			{
				case "->":
					directionToPaste = TunDirection.FromTo;
					break;

				case "<->":
					directionToPaste = TunDirection.Both;
					break;

				case "<-":
					directionToPaste = TunDirection.ToFrom;
					break;
				default:
					directionToPaste = TunDirection.None;
					break;
			}
			return directionToPaste;
		}

		/// <summary>
		/// DataContractSerializer does not run the constructor, so fields absent from the data and
		/// all non-member fields start at their defaults (itemRow 0, canValidate false, no
		/// handlers). Missing error texts become empty strings. A missing warning stays null and
		/// requests forced validation; otherwise CanValidate is set to false, which equals its
		/// default and raises nothing.
		/// </summary>
		[OnDeserialized]
		protected void Deserialized(StreamingContext context)
		{
			if (originalErrorMessageRight == null)
			{
				originalErrorMessageRight = "";
			}

			if (originalErrorMessageLeft == null)
			{
				originalErrorMessageLeft = "";
			}

			if (originalWarningMessage == null)
			{
				this.ForceValidation = true;
			}
			else
			{
				this.CanValidate = false;
			}
		}

		/// <summary>
		/// Works as an equality test, not an ordering: returns 0 only when left tag, direction and
		/// right tag all match, with two null tags counting as equal, and returns 1 in every other
		/// case, including a null argument.
		/// </summary>
		public int CompareTo(object obj)
		{
			TunItem toCompare = obj as TunItem;

			if (obj == null)
			{
				return 1;
			}

			if (TagLeft == null)
			{
				if (toCompare.TagLeft == null)
				{
					TunDirection direction1 = Direction;

					if (!direction1.Equals(toCompare.Direction))
					{
						return 1;
					}

					if (TagRight != null)
					{
						if (!TagRight.Equals(toCompare.TagRight))
						{
							return 1;
						}

						return 0;
					}

					if (toCompare.TagRight == null)
					{
						return 0;
					}
					return 1;
				}
				return 1;
			}

			if (toCompare.TagLeft == null)
			{
				return 1;
			}

			if (!TagLeft.Equals(toCompare.TagLeft))
			{
				return 1;
			}

			TunDirection direction2 = Direction;

			if (!direction2.Equals(toCompare.Direction))
			{
				return 1;
			}

			if (TagRight != null)
			{
				if (!TagRight.Equals(toCompare.TagRight))
				{
					return 1;
				}

				return 0;
			}

			if (toCompare.TagRight == null)
			{
				return 0;
			}
			return 1;
		}

		#endregion

		#region IDisposable

		private bool disposed;

		/// <summary>
		/// A second call does nothing because of the disposed flag.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			// Clears the tag, warning and error texts, so ToString afterwards renders both tags as
			// "Empty".
			if (disposing)
			{
				originalErrorMessageLeft = null;
				originalErrorMessageRight = null;
				originalTagLeft = null;
				originalTagRight = null;
				originalWarningMessage = null;
			}

			disposed = true;
		}
		#endregion
		#region Expression

		/// <summary>
		/// Creates each side's expression only when it is missing or has empty source, naming it
		/// from docName, side and ItemRow: "Doc1" with row 3 gives "Doc1_ItemLeft3", and an unset
		/// row gives "Doc1_ItemLeft-1". A new expression takes the current tag text as its source;
		/// one that already has source is kept.
		/// </summary>
		public void GenerateExpression(LogicalFactory oFactory, string docName)
		{
			// Assigning the direction to itself takes the setter's unchanged-value path, which
			// asks the handlers again and clears a warning they no longer uphold.
			this.Direction = this.Direction;

			if (tagExpressionLeft == null || string.IsNullOrEmpty(tagExpressionLeft.SourceCode))
			{
				tagExpressionLeft = oFactory.CreateExpr($"{docName}_ItemLeft" + ItemRow, false);
				tagExpressionLeft.SourceCode = TagLeft;
			}
			
			if (tagExpressionRight == null || string.IsNullOrEmpty(tagExpressionRight.SourceCode))
			{
				tagExpressionRight = oFactory.CreateExpr($"{docName}_ItemRight" + ItemRow, false);
				tagExpressionRight.SourceCode = TagRight;
			}
		}
		#endregion
		#region Ctor

		/// <summary>
		/// A new item is blank, points both ways, has empty warning and error texts and row -1, and
		/// is ready for validation.
		/// </summary>
		public TunItem()
			: base()
		{
			originalTagLeft = "";
			originalTagRight = "";
			originalDirection = TunDirection.Both;
			originalWarningMessage = "";
			originalErrorMessageLeft = "";
			originalErrorMessageRight = "";
			itemRow = -1;
			canValidate = true;
		}
		#endregion
	}
}
