/*
 * Holds one log entry's text fields plus a MessageSeverity value in LogDataSet, and declares a
 * LogWindow partial that adds no members here. LogDataSet's properties read and write their
 * backing fields directly, with no validation and no change notification.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;


namespace OutputTabs
{
	/// <summary>
	/// Interaction logic for OutputLogView.xaml Class Log
	/// </summary>
	public partial class LogWindow : INotifyPropertyChanged
	{
	    #region Private Members



	    #endregion

	    #region External Interface


	    #endregion

	}

	public class LogDataSet : IDisposable
	{
	    #region Private Members

	    private string description;
	    private string source;
	    private string severity;
	    /// <summary>
	    /// Kept alongside the string severity field; setting one never updates the other, so
	    /// callers must set both to keep them consistent.
	    /// </summary>
	    private MessageSeverity eSeverity;
	    private string icon;
	    private string timeStamp;

	    #endregion

	    #region External Interface

	    public string Severity
	    {
	        get => severity;
	        set => severity = value;
	    }

	    public MessageSeverity ESeverity
	    {
	        get => eSeverity;
	        set => eSeverity = value;
	    }

	    public string Icon
	    {
	        get => icon;
	        set => icon = value;
	    }

	    public string Source
	    {
	        get => source;
	        set => source = value;
	    }

	    public string Description
	    {
	        get => description;
	        set => description = value;
	    }

	    public string TimeStamp
	    {
	        get => timeStamp;
	        set => timeStamp = value;
	    }
	    /// <summary>
	    /// Nulls only the string fields, so their properties return null afterwards; eSeverity is
	    /// not reset.
	    /// </summary>
	    public void Dispose()
	    {
	        description = null;
	        icon        = null;
	        severity    = null;
	        source = null;
	        timeStamp = null;
	    }
	    #endregion
	}
}
