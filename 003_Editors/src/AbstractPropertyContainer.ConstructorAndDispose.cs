/*
 * Logs failures from saving HTML and releases a container's event handlers, items, logical units
 * and expressions when it is disposed. Dispose(bool) runs its cleanup at most once, guarded by
 * _disposed, and the constructor sets expressions to run on subscribe.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;

namespace Editors;

public partial class AbstractPropertyContainer : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, WPFHelpers.Guide.IGuide
{
	[BrowsableAttribute(false)]
	public virtual object DispatcherObject => null;

	public static void GenerateLogMessageOnSaveHTML(Exception e, IDocument document)
	{
		// A null document gives an empty name and a null path, so the message is still built.
		MessageData item = new MessageData(string.Format(StringTable.ErrorHTMLProcess, e.Message), (document == null) ? "" : document.Name, null, document?.Path);
		item.m_sExceptionMessage = e.Message;
		item.m_sExceptionStackTrace = e.StackTrace;
		Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, item);
	}

	/// <summary>
	/// Handlers and collections are released only when disposing is true; _disposed is set either
	/// way, so a second call does nothing.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (_disposed)
		{
			return;
		}
		if (disposing)
		{
			propertyChanged = null;
			propertyChanging = null;
			if (items != null)
			{
				// Only items implementing IDisposable are disposed; the others are just cleared
				// from the list.
				foreach (object item in items)
				{
					if (item is IDisposable)
					{
						((IDisposable)item).Dispose();
					}
				}
				items.Clear();
				items = null;
			}
			if (logicalUnits != null)
			{
				// A null entry throws and stops the rest of the cleanup.
				for (int i = 0; i < logicalUnits.Count; i++)
				{
					logicalUnits[i].Dispose();
					logicalUnits[i] = null;
				}
				logicalUnits.Clear();
				logicalUnits = null;
			}
			if (logicalExprs != null)
			{
				for (int j = 0; j < logicalExprs.Count; j++)
				{
					logicalExprs[j].Dispose();
					logicalExprs[j] = null;
				}
				logicalExprs.Clear();
				logicalExprs = null;
			}
		}
		_disposed = true;
	}

	public AbstractPropertyContainer()
	{
		executeExprOnSubscribe = true;
	}
}
