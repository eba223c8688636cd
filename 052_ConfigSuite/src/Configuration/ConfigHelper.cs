/*
 * Holds shared static state and helpers for a configuration suite: fixed identifiers, mutable
 * flags and autocomplete lists that any caller may read or change, a culture-dependent separator
 * set, a regex check for user function names in editor code, and a time-format notification event.
 * HasUserFunction reads UserFunctionsNames, so that list must be filled first or the check returns
 * false. Event handlers are added and removed through lock-free compare-exchange loops and run by
 * RaiseUpdateTimeFormatEvent with no arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;

namespace ConfigSuite.Configuration
{
    /// <summary>
    /// Abstract with only static members, so it is used through the type name and is never
    /// instantiated.
    /// </summary>
    public abstract class ConfigHelper
    {
        public delegate void UpdateTimeFormatHandler();

        #region constants

        public const string ProductName = "QUAMELIN ValroVo";
        public const string ProjectExtention = "prj";
        public const string RunningMutex = "2B8997F1-23D0-4852-A968-340E2A9304DE";
        public const string SingleInstanceMutex = "FC2D50D3-44E9-4a94-B84A-C32AD9FD2154";
        public const string SuiteMutex = "A1F59993-3B36-4101-A170-7E1E930626BA";

        public const string ActualDemo = "QUAMELIN_ValroVoDemo4.1.5.0";
        #endregion

        public static bool threadState = true;
        public static bool threadStateMessage = false;
        public static bool HasPIInstalled = false;
        public static bool ChangingPropertyItemEditor = false;

        public static char[] SmartRecipeTokens = new char[] { '&', '-', '+', '_', '´', '`' };

        public static Dictionary<string, List<string>> AutoCompleteUserFunctions
            = new Dictionary<string, List<string>>();
        public static Dictionary<string, string> AutoCompleteScreenTags
           = new Dictionary<string, string>();
        public static IList<string> UserFunctionsNames
            = new List<string>();
        public static Boolean IsUserObjectDocument = false;
        public static Dictionary<string, List<string>> AutoCompleteObjectsFunctions
            = new Dictionary<string, List<string>>();
        public static List<string> AutoCompleteGraphicName
            = new List<string>();
        /// <summary>
        /// Starts with five property names; callers may add more at run time.
        /// </summary>
        public static List<string> AutoCompleteGraphicFunctions
            = new List<string>() { "Width", "Height", "Left", "Top", "Title" };

        /// <summary>
        /// The set depends on the current UI culture: with a "," decimal separator, "." is a
        /// separator and "," is not, so "1,5" stays one token; with "." it is the other way round.
        /// For any other separator the result is null, which callers must handle. Each call
        /// allocates a new array.
        /// </summary>
        public static char[] GetSmartRecipeSepTokens()
        {
            char[] result;
            if (Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator == ",")
                result = new char[] { ' ', '*', '[', ']', '{', '}', '(', ')', ';', ':', '$', '%', '#', '@', '=', '\\', '/', '^', '~', '.', '\t' };
            else
                if (Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator == ".")
                result = new char[] { ' ', '*', '[', ']', '{', '}', '(', ')', ';', ':', '$', '%', '#', '@', '=', '\\', '/', '^', '~', ',', '\t' };
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Verifies if any of the current user functions is being used.
        /// </summary>
        /// <param name="code">Snippet of code from the Editor control</param>
        public static bool HasUserFunction(string code)
        {
            // Stops at the first name that matches; an empty list returns false.
            using (IEnumerator<string> enumerator = UserFunctionsNames.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    string userFunction = enumerator.Current;
                    // The name must be followed by one character other than a double quote and
                    // then a word boundary. For example, "Foo" matches in "Foo(x)" but not in
                    // "Foo\"".
                    if (new Regex("(^|\\b)" + userFunction + "[^\"]\\b").IsMatch(code)) return true;
                }
            }
            return false;
        }

        private static UpdateTimeFormatHandler _updateTimeFormatEvent;
        public static event UpdateTimeFormatHandler UpdateTimeFormatEvent
        {
            add
            {
                // If another thread changes the field between the read and the compare-exchange,
                // the exchange fails, returns the newer value, and the loop retries with it.
                UpdateTimeFormatHandler updateTimeFormatHandler = _updateTimeFormatEvent;
                UpdateTimeFormatHandler d;
                do
                {
                    d = updateTimeFormatHandler;
                    UpdateTimeFormatHandler value2 = (UpdateTimeFormatHandler)Delegate.Combine(d, value);
                    updateTimeFormatHandler = Interlocked.CompareExchange(ref _updateTimeFormatEvent, value2, d);
                }
                while (updateTimeFormatHandler != d);
            }
            remove
            {
                UpdateTimeFormatHandler updateTimeFormatHandler = _updateTimeFormatEvent;
                UpdateTimeFormatHandler d;
                do
                {
                    d = updateTimeFormatHandler;
                    // Delegate.Remove drops the last occurrence of the handler, if any, and gives
                    // null once the list is empty.
                    UpdateTimeFormatHandler value2 = (UpdateTimeFormatHandler)Delegate.Remove(d, value);
                    updateTimeFormatHandler = Interlocked.CompareExchange(ref _updateTimeFormatEvent, value2, d);
                }
                while (updateTimeFormatHandler != d);
            }
        }
        public static void RegisterUpdateTimeFormatEvent(UpdateTimeFormatHandler handler)
        {
            UpdateTimeFormatEvent += handler;
        }
        public static void UnregisterUpdateTimeFormatEvent(UpdateTimeFormatHandler handler)
        {
            // A snapshot is read, so handlers added during the loop are not considered.
            UpdateTimeFormatHandler updateTimeFormatHandler_ = _updateTimeFormatEvent;
            if (updateTimeFormatHandler_ == null) return;

            var handlers = updateTimeFormatHandler_.GetInvocationList();

            for (int i = 0; i < handlers.Length; i++)
            {
                var item = handlers[i];

                // Handlers are matched by method and target, so only the instance passed in is
                // removed.
                if (item.Method == handler.Method && item.Target == handler.Target)
                {
                    // This runs once for each matching entry in the snapshot, so a handler
                    // subscribed several times is removed each time.
                    UpdateTimeFormatEvent -= (UpdateTimeFormatHandler)item;
                }
            }
        }
        public static void RaiseUpdateTimeFormatEvent()
        {
            // Does nothing when no handler is subscribed.
            if (_updateTimeFormatEvent != null)
                _updateTimeFormatEvent();
        }
    }
}
