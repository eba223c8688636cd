using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Memento;
using Editors;
using ConfigSuite;
using WPFHelpers;
using OPCHDAClientEditor.Mementos;
using OPCHDAClientEditor.Controls;
using Kernel.Helpers;
using ActionState;
using BoolControlMementos;
using ComboBoxTextMementos;
using RemotePCState;
using TagPickerMementos;

namespace OPCHDAClientEditor
{
	/// <summary>
	/// Interaction logic for OPCHDAView.xaml
	/// </summary>
	public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
	{
		#region Event Handlers

		void OnPropertyChanging(object a, PropertyChangingEventArgs e)
		{
			// Handled before the change, so each memento captures the value the control held
			// before the edit.
			if (e.PropertyName == "Enable")
				PushOPCHDAEnableMemento();
            else if (e.PropertyName == "Server")
                PushOPCHDAServerMemento();
            else if (e.PropertyName == "RemotePC")
                PushOPCHDARemotePCMemento();
            else if (e.PropertyName == "Trigger")
                PushOPCHDATriggerMemento();
			else if (e.PropertyName == "Action")
				PushOPCHDAActionMemento();
		}

		void OnPropertyChanged(object a, PropertyChangedEventArgs e)
		{
			// After the remote computer changes, the list of servers it offers is refreshed.
			if (e.PropertyName == "RemotePC")
				SetChanged("Servers");
		}

        public string EnableControlName
        {
            get
            {
                var name = Paths.ReturnCompiledGroupName(m_OPCHDADocument.FullName, m_OPCHDADocument.Editor.DocDirectory);
                if (!String.IsNullOrEmpty(name))
                    if (char.IsDigit(name[0]))
                        name = "_" + name;

                return name + "_Enable";
            }
        }

		#endregion

		#region Document

		/// <summary>
		/// Gets the document settings.
		/// </summary>
		public OPCHDADocument Settings
		{
			get { return m_OPCHDADocument; }
		}

		#endregion

		#region Undo/Redo

		/// <summary>
		/// Undos one operation.
		/// </summary>
		public void Undo()
		{
			if (UndoHistory.CanUndo)
			{
				UndoHistory.Undo();
				m_OPCHDADocument.IsDirty = true;
				// Undo marks the document dirty, then lets the history clear that flag again when
				// this undo brings the document back to its state at the last save.
				UndoHistory.ClearIsDirty(m_OPCHDADocument);
			}
		}

		/// <summary>
		/// Redos one operation.
		/// </summary>
		public void Redo()
		{
			if (UndoHistory.CanRedo)
			{
				UndoHistory.Redo();
				// Redo never clears the dirty flag, so a redone document always counts as changed.
				m_OPCHDADocument.IsDirty = true;
			}
		}

		/// <summary>
		/// Number of undo operations in undo stack.
		/// </summary>
		public int UndoCount
		{
			get { return UndoHistory.UndoCount; }
		}

		/// <summary>
		/// Number of redo operations in redo stack.
		/// </summary>
		public int RedoCount
		{
			get { return UndoHistory.RedoCount; }
		}

		#endregion

		#region See Through

		public int STIndex
		{
			get { return retryCount; }
			set { retryCount = value; }
		}

		public int ETIndex
		{
			get { return etIndex; }
			set { etIndex = value; }
		}

		#endregion

		#region Mementos

		/// <summary>
		/// Pushes memento to memento history.
		/// </summary>
		/// <param name="memento">Memento to be pushed.</param>
		public void PushOPCHDAMemento(OPCHDAMemento memento)
		{
			// Restoring a value during undo or redo raises the same change events, so recording is
			// skipped then; otherwise each undo would push a new memento and wipe the redo stack.
			if (!UndoHistory.InUndoRedo)
				UndoHistory.Do(memento);
		}

		/// <summary>
		/// Pushes Memento on Change of Server.
		/// </summary>
		public void PushOPCHDAServerMemento()
		{
			// A memento holds the control's position in TrackedControls rather than the control
			// itself, so the list order must stay the same while history entries exist.
			PushOPCHDAMemento(new ComboBoxTextMemento(
				TrackedControls.IndexOf(m_oComboBoxServer),
				((OPCHDAWrapper)base.FindResource("opcHDAWrapper")).Server));
		}

		/// <summary>
		/// Pushes Memento on Change of RemotePC.
		/// </summary>
		public void PushOPCHDARemotePCMemento()
		{
			PushOPCHDAMemento(new TextBoxValueMemento(
				TrackedControls.IndexOf(m_oTextBoxRemotePC),
				((OPCHDAWrapper)base.FindResource("opcHDAWrapper")).RemotePC));
		}

		/// <summary>
		/// Pushes Memento on Change of Trigger.
		/// </summary>
		public void PushOPCHDATriggerMemento()
		{
			PushOPCHDAMemento(new TagPickerMemento(
				TrackedControls.IndexOf(m_oTagPickerTrigger),
				((OPCHDAWrapper)base.FindResource("opcHDAWrapper")).Trigger));
		}

		/// <summary>
		/// Pushes Memento on Change of Action.
		/// </summary>
		public void PushOPCHDAActionMemento()
		{
			PushOPCHDAMemento(new ComboBoxEditMemento(
				TrackedControls.IndexOf(m_oComboBoxAction),
				((OPCHDAWrapper)base.FindResource("opcHDAWrapper")).Action.ToString()));
		}

		/// <summary>
		/// Pushes Memento on Change of Enable.
		/// </summary>
		public void PushOPCHDAEnableMemento()
		{
			PushOPCHDAMemento(new BoolControlMemento(
				TrackedControls.IndexOf(BControl),
				((OPCHDAWrapper)base.FindResource("opcHDAWrapper")).Enable));
		}

		#endregion
	}
}
