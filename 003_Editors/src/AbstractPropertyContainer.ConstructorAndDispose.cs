using System;
using System.ComponentModel;
using System.Windows.Threading;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;

namespace Editors;

public partial class AbstractPropertyContainer : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, WPFHelpers.Guide.IGuide
{
	// The names the other parts of this class use for the fields declared in AbstractPropertyContainer.cs.
	private ref PropertyChangedEventHandler ba => ref propertyChanged;
	private ref PropertyChangingEventHandler XpePxkGx9xk => ref propertyChanging;
	private ref System.Collections.Generic.List<object> sT2PxDIfoMJ => ref items;
	private ref System.Collections.Generic.IList<Kernel.Logic.ILogicalUnit> getPx6sfQCn => ref logicalUnits;
	private ref System.Collections.Generic.IList<Kernel.Logic.ILogicalExpr> YktPxwow69C => ref logicalExprs;
	private ref bool t2YPxB0a9hU => ref executeExprOnSubscribe;

	[BrowsableAttribute(false)]
	public virtual object DispatcherObject => null;

	public static void GenerateLogMessageOnSaveHTML(Exception e, IDocument document)
	{
		// Document may be null; the source then becomes an empty string and the path null, so
		// logging still happens for unsaved or detached documents.
		MessageData item = new MessageData(string.Format(StringTable.ErrorHTMLProcess, e.Message), (document == null) ? "" : document.Name, null, document?.Path);
		item.m_sExceptionMessage = e.Message;
		item.m_sExceptionStackTrace = e.StackTrace;
		Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, item);
	}

	protected virtual void Dispose(bool disposing)
	{
		// Repeated calls return here, so owned objects are never disposed twice.
		if (_disposed)
		{
			return;
		}
		// Owned objects are released only on an explicit dispose, not from a finalizer path.
		if (disposing)
		{
			ba = null;
			XpePxkGx9xk = null;
			if (sT2PxDIfoMJ != null)
			{
				foreach (object item in sT2PxDIfoMJ)
				{
					// This list may hold non-disposable entries; only those implementing
					// IDisposable are disposed.
					if (item is IDisposable)
					{
						((IDisposable)item).Dispose();
					}
				}
				sT2PxDIfoMJ.Clear();
				sT2PxDIfoMJ = null;
			}
			if (getPx6sfQCn != null)
			{
				// Every entry here is cast to IDisposable; a null or non-disposable entry throws
				// and stops the rest of the cleanup.
				for (int i = 0; i < getPx6sfQCn.Count; i++)
				{
					((IDisposable)getPx6sfQCn[i]).Dispose();
					getPx6sfQCn[i] = null;
				}
				getPx6sfQCn.Clear();
				getPx6sfQCn = null;
			}
			if (YktPxwow69C != null)
			{
				for (int j = 0; j < YktPxwow69C.Count; j++)
				{
					((IDisposable)YktPxwow69C[j]).Dispose();
					YktPxwow69C[j] = null;
				}
				YktPxwow69C.Clear();
				YktPxwow69C = null;
			}
		}
		// Set even when disposing is false, so a later explicit call does nothing.
		_disposed = true;
	}

	public AbstractPropertyContainer()
	{
		t2YPxB0a9hU = true;
	}
}
