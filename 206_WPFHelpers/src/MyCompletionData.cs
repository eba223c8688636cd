/*
 * Represents one entry in an AvalonEdit completion list. Static properties are shared by every
 * item, so callers set CurrentString to what the user has already typed before a completion runs.
 * Complete then inserts only the rest of the item text at the segment offset. After inserting, it
 * passes the whole document text to the handlers added through the static register methods.
 */
using System;
using System.Linq;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System.Windows.Media;
namespace WPFHelpers
{
    public partial class MyCompletionData : ICompletionData, IComparable
    {
        private string text;
        public string Text
        {
            get
            {
                return text;
            }
            private set
            {
                text = value;
            }
        }

        private static ITextEditor objectInstance;
        public static ITextEditor ObjectInstance
        {
            get
            {
                return objectInstance;
            }
            set
            {
                objectInstance = value;
            }
        }

        /// <summary>
        /// Shared by all items; Complete reads it as the prefix the user has typed.
        /// </summary>
        private static string currentString;
        public static string CurrentString
        {
            get
            {
                return currentString;
            }
            set
            {
                currentString = value;
            }
        }

        private static int currentStringOffset;
        public static int CurrentStringOffset
        {
            get
            {
                return currentStringOffset;
            }
            set
            {
                currentStringOffset = value;
            }
        }

        public MyCompletionData(string text)
        {
            Text = text;
        }

        public System.Windows.Media.ImageSource Image
        {
            get
            {
                return null;
            }
        }

        public object Content
        {
            get
            {
                return Text;
            }
        }

        /// <summary>
        /// Also the item text, so the description shows the same string as the list entry.
        /// </summary>
        public object Description
        {
            get
            {
                return Text;
            }
        }

        /// <summary>
        /// Every item has the same priority, so none is ranked above the others.
        /// </summary>
        public double Priority
        {
            get
            {
                return 0d;
            }
        }


        public delegate void CompleteMyCompletionDataHandler(string text);
        /// <summary>
        /// Holds the handlers that Complete calls after it inserts text.
        /// </summary>
        public static CompleteMyCompletionDataHandler onCompleteMyCompletionDataEvent;
        public static void RegisterOnCompleteMyCompletionDataEvent(CompleteMyCompletionDataHandler handler)
        {
            // Removes the same handler (method and instance) first, so registering twice never
            // invokes it twice.
            if (onCompleteMyCompletionDataEvent != null)
            {
                UnregisterOnCompleteMyCompletionDataEvent(handler);
            }
            onCompleteMyCompletionDataEvent += handler;
        }

        public static void UnregisterOnCompleteMyCompletionDataEvent(CompleteMyCompletionDataHandler handler)
        {
            if (onCompleteMyCompletionDataEvent == null)
            {
                return;
            }
            // Walks the invocation list to find the handler's own entry.
            Delegate[] invocationList = onCompleteMyCompletionDataEvent.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];
                // Matches on both the target method and the instance, so only this handler is removed.
                if (@delegate.Method == handler.Method && Equals(@delegate.Target, handler.Target))
                {
                    // Removes the entry found in the list, and the break stops after the first
                    // match.
                    onCompleteMyCompletionDataEvent -= (CompleteMyCompletionDataHandler)@delegate;
                    break;
                }
            }
        }

        public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            // With nothing typed there is no prefix to skip, so the whole item text is inserted.
            if (string.IsNullOrEmpty(CurrentString))
            {
                CurrentString = string.Empty;
            }
            try
            {
                // Skips as many item characters as there are non-whitespace typed characters: for
                // Text "Console" and CurrentString "Con" it inserts "sole". If the typed count is
                // larger than Text, Substring throws, and the empty catch leaves the document and
                // handlers untouched.
                string value = Text.Substring(CurrentString.Count(ch => !char.IsWhiteSpace(ch)));
                textArea.Document.Insert(completionSegment.Offset, value);
                // Copying to a local makes the null check and the call use the same invocation
                // list.
                CompleteMyCompletionDataHandler completeMyCompletionDataHandler = onCompleteMyCompletionDataEvent;
                if (completeMyCompletionDataHandler != null)
                {
                    // Handlers receive the full document text after the insert, not just the
                    // inserted part.
                    completeMyCompletionDataHandler.Invoke(textArea.Document.Text);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns 1 when the other object is not an item or either content is null. Otherwise the
        /// comparison is reversed: with this "a" and other "b", "b".CompareTo("a") gives 1, so an
        /// ascending sort lists items in descending text order.
        /// </summary>
        public int CompareTo(object obj)
        {
            MyCompletionData myCompletionData = obj as MyCompletionData;
            if (myCompletionData == null)
            {
                return 1;
            }
            if (myCompletionData.Content == null)
            {
                return 1;
            }
            if (Content == null)
            {
                return 1;
            }
            return myCompletionData.Content.ToString().CompareTo(Content.ToString());
        }
    }
}
