/*
 * Builds a short display title for a document and reports a "Title" change whenever the document
 * reports a change that could alter it. The constructor keeps the document and subscribes to its
 * PropertyChanged event. Title shortens long paths and marks unsaved documents with a trailing
 * asterisk. Once disposed, the document reference is cleared and Title returns an empty string.
 */
using System;
using System.ComponentModel;

namespace Editors;

public class DocumentTitle : INotifyPropertyChanged, IDisposable
{
    private IDocument _doc;

    public DocumentTitle(IDocument doc)
    {
        _doc = doc;
        doc.PropertyChanged += DocPropertyChanged;
    }

    private void DocPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A null or empty property name means that every property may have changed, so it also
        // refreshes Title. Any other name is ignored.
        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "IsDirty" || e.PropertyName == "Path")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Title"));
        }
    }

    public string Title
    {
        get
        {
            if(_doc == null)
            {
                return "";
            }
            var displayPath = _doc.FullName;
            // A path longer than 30 characters is cut to the part after its last "/", or, failing
            // that, after its last "\". A separator at index 0 is not used. For example,
            // "C:\Users\someone\Documents\reports\q1.txt" becomes "q1.txt".
            if (displayPath.Length > 30)
            {
                var lastIndex = displayPath.LastIndexOf("/");
                if (lastIndex > 0)
                {
                    displayPath = displayPath.Substring(lastIndex + 1, displayPath.Length - lastIndex - 1);
                }
                else
                {
                    lastIndex = displayPath.LastIndexOf("\\");
                    if (lastIndex > 0)
                    {
                        displayPath = displayPath.Substring(lastIndex + 1, displayPath.Length - lastIndex - 1);
                    }
                }
            }

            // If the name is still too long, it keeps 27 characters and adds "...", so the result
            // is exactly 30 characters.
            if (displayPath.Length > 30)
            {
                displayPath = displayPath.Substring(0, 27) + "...";
            }

            // Add * denote dirty
            if (_doc.IsDirty)
            {
                return displayPath + "*";
            }
            else
            {
                return displayPath;
            }
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public virtual void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }

    private bool disposed = false;

    protected virtual void Dispose(bool disposing)
    {
        // This guard makes a second Dispose call do nothing.
        if (disposed)
            return;

        if (disposing)
        {
            // Free other state (managed objects).
            _doc = null;
        }
        
        disposed = true;
    }
}
