/*
 * Tracks edits to the document's actions and saves the document. When actions enter or leave the
 * collection, their property events and connector collections are subscribed or unsubscribed, and
 * the document is marked changed. Property changes flow into SetChanging and SetChanged, except
 * RuleStatus, which only sets a flag that Save reads. Save branches on BuildStatus. FACT saves
 * directly, NA first writes an assertions file if none exists, and the rest build the DLL and
 * raise the status event before saving. Renamed facts can be read back as a map of old name to new
 * name.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using Kernel.Tag;
using RuleBasedSystemEditor.Helper;
using RuleBasedSystemEditor.Properties;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using Editors;
using Action = RuleBasedSystemEditor.Properties.Action;

namespace RuleBasedSystemEditor;

public partial class RBSDocument : AbstractDocument, IReferencedObject
{
    private void Actions_CollectionChanged(object source, NotifyCollectionChangedEventArgs e)
    {
        // Only Add and Remove change subscriptions; Replace, Move and Reset still reach SetChanged
        // below.
        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            foreach (var newItem in e.NewItems)
            {
                // Items that are not Action are skipped.
                var action = newItem as Action;
                if (action != null)
                {
                    action.RegisterOnPropertyChanged(ActionsProperty_Changed);
                    action.RegisterOnPropertyChanging(ActionsProperty_Changing);
                    action.ConnectorsTo.RegisterOnPropertyChanging(Connector_PropertyChanging);
                    action.ConnectorsTo.RegisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                }
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Remove)
        {
            // Detaches the same four handlers attached on Add, so a removed action no longer marks
            // this document.
            foreach (var oldItem in e.OldItems)
            {
                var action = oldItem as Action;
                if (action != null)
                {
                    action.UnregisterOnPropertyChanged(ActionsProperty_Changed);
                    action.UnregisterOnPropertyChanging(ActionsProperty_Changing);
                    action.ConnectorsTo.UnregisterOnPropertyChanging(Connector_PropertyChanging);
                    action.ConnectorsTo.UnregisterOnCollectionChanged(HandleOnCollectionChangedConnectors);
                }
            }
        }

        SetChanged("Actions");
    }

    private void ActionsCollection_Changing(object source, PropertyChangingEventArgs e)
    {
        // Remove and RemoveAt report Actions_Remove; every other name, Add included, reports
        // Actions_Add.
        if (e.PropertyName == "Remove" || e.PropertyName == "RemoveAt")
        {
            SetChanging("Actions_Remove");
            return;
        }

        SetChanging("Actions_Add");
    }

    private void ActionsProperty_Changing(object sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        SetChanging(e.PropertyName);
    }

    private void ActionsProperty_Changed(object? sender, PropertyChangedEventArgs e)
    {
        // A RuleStatus change does not mark the document changed; it only sets the flag that Save
        // consumes.
        if (e.PropertyName == "RuleStatus")
        {
            _ruleStatusChanged = true;
        }
        else if (e.PropertyName != "ModeView")
        {
            // ModeView is ignored from any sender, but Size is ignored only when an Action sends
            // it.
            if (sender is Action && e.PropertyName == "Size")
                return;
            SetChanged(e.PropertyName);
        }
    }

    public override void Save()
    {
        // BuildStatus is read once, so every branch works from the same value.
        var status = BuildStatus;
        if (status == DocumentStatus.FACT)
        {
            base.Save();
            return;
        }

        if (status == DocumentStatus.NA)
        {
            TryResetAssertions();
            base.Save();
            return;
        }

        BuildDll(false);
        if (_ruleStatusChanged)
        {
            // Copying the delegate to a local keeps it from going null between the check and the
            // call.
            var statusHandler = RbsUpdateStatusEvent;
            if (statusHandler != null)
                statusHandler(Path, RulesConfig.RuleStatus);
            // The flag is cleared only on this path, so FACT and NA saves leave it set for a later
            // save.
            _ruleStatusChanged = false;
        }

        base.Save();
    }

    /// <summary>
    /// If the Assertions file doesn't exist, then create a new file with all asserted facts.
    /// </summary>    
    public void TryResetAssertions()
    {
        bool newConfig;
        string assertionsFile;
        assertionsFile = System.IO.Path.Combine(Folder, "Assertions.ast");
        // An existing file is never overwritten here; only a missing one is created.
        if (File.Exists(assertionsFile))
            newConfig = false;
        else
            newConfig = true;

        if (newConfig)
            ResetAssertions(assertionsFile);
    }

    /// <summary>
    /// Write the statement of every assertion to the provided assertions file.
    /// </summary>
    /// <param name="path">Path of the assertions file.</param>
    public void ResetAssertions(string path)
    {
        if (string.IsNullOrEmpty(path))
            return;
        try
        {
            // The StreamWriter replaces any existing content; with no AssertionsConfig the file is
            // left empty.
            using (var output = new StreamWriter(path))
            {
                if (AssertionsConfig != null)
                {
                    foreach (var assertion in AssertionsConfig.Assertions)
                    {
                        output.WriteLine(assertion.Statement);
                    }
                }
            }
        }
        catch (Exception e)
        {
            var error = string.Format(StringTable.Rbs_ResetAssertions_Error, e.Message);
            // Errors are logged as warnings and not rethrown; at runtime the log entry carries the
            // document's full name.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                RuntimeHelper.Log(FullNameDocument, false, LogLevel.MessageSeverity.Warning, error);
            else
                Logger.Log(LogLevel.MessageSeverity.Warning, error);
        }
    }

    public Dictionary<string, string> GetChangedFacts()
    {
        var hashChangedFacts = new Dictionary<string, string>();
        if (_factsConfig != null)
            foreach (var fact in _factsConfig.Facts)
                if (!string.IsNullOrEmpty(fact.OriginalName) && fact.Name != fact.OriginalName)
                    hashChangedFacts.Add(fact.OriginalName, fact.Name);
        return hashChangedFacts;
    }

    public void ResetFactsName()
    {
        if (_factsConfig == null)
            return;
        foreach (var fact in _factsConfig.Facts)
            fact.ResetOriginalName();
    }
}
