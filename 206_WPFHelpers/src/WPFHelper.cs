/*
 * Gathers static WPF utilities: XAML round-tripping of objects to bytes, recursive visual-tree
 * searches that the DataGrid cell lookup builds on, reflection probes into the main window's
 * active view and into data contexts, Win32 keyboard translation and GDI-backed control
 * screenshots. Two static events, one to focus a tag picker and one to open a view by path,
 * separate the code that raises a request from the code that handles it, and each is raised only
 * when a handler is attached. DoEvents pumps the current dispatcher until pending work at Input
 * priority or higher has run. The exception dump appends timestamped entries to a per-day file
 * under Kernel.Helpers.Paths.DumpFilesPath.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Point = System.Windows.Point;
using Application = System.Windows.Application;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Text;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using FontFamily = System.Windows.Media.FontFamily;
using MessageBox = System.Windows.MessageBox;
using System.Drawing;
using Color = System.Windows.Media.Color;
using FontWeight = System.Windows.FontWeight;
using FormsApplication = System.Windows.Forms.Application;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using ConfigSuite.Security;

namespace WPFHelpers
{
    [Serializable()]
    public partial class WPFHelper
    {

    #region Encoding Methods
        
        /// <summary>
        /// Writes the characters produced by a virtual key, its scan code and a 256-byte key state
        /// into pwszBuff; GetCharFromKey treats a return value of 1 as exactly one character
        /// produced.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ToUnicode(
            uint wVirtKey,
            uint wScanCode,
            byte[] lpKeyState,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pwszBuff,
            int cchBuff,
            uint wFlags);

        /// <summary>
        /// Fills the 256-byte array with the calling thread's key states, so ToUnicode can take
        /// Shift, Caps Lock and similar modifiers into account.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(
            byte[] lpKeyState);

        /// <summary>
        /// GetCharFromKey calls this with MAPVK_VK_TO_VSC to obtain the scan code that ToUnicode
        /// needs.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// Releases the GDI bitmap handle created in GetScreen; each call to GetHbitmap allocates a
        /// GDI object that has to be freed this way.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }

        /// <summary>
        /// Serializes obj to XAML through a temporary file and returns that file's bytes, so the
        /// result is XAML text that ConvertByteArrayToObject can parse back; null input returns
        /// null rather than an empty array.
        /// </summary>
        public static byte[] ConvertObjectToByteArray(object obj)
        {
            if (obj == null)
                return null;

            var path = Path.GetTempFileName();
            // FileMode.Create truncates the zero-length file that GetTempFileName has just
            // created.
            FileStream stream = new FileStream(path, FileMode.Create);

            XamlWriter.Save(obj, stream);
            // The stream is closed before ReadAllBytes opens the same path, so all written XAML is
            // flushed to disk first.
            stream.Close();
            stream.Dispose();
            stream = null;

            byte[] bin_arr = File.ReadAllBytes(path);
            File.Delete(path);

            return bin_arr;
        }

        /// <summary>
        /// Parses XAML bytes back into an object graph; null or empty input returns null.
        /// </summary>
        public static object ConvertByteArrayToObject(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;

            MemoryStream stream = new MemoryStream(bytes);
            stream.Seek(0, SeekOrigin.Begin);

            // XamlReader.Load builds new instances from the markup, so the result is a new object
            // rather than the one that was originally saved.
            var result = XamlReader.Load(stream);
            stream.Close();
            stream.Dispose();

            return result;
        }

        #endregion

    #region Visual Tree Find Class

        /// <summary>
        /// Walks upward with VisualTreeHelper.GetParent starting at the child itself, so a
        /// childObject that is already a T is returned; reaching the root without a match returns
        /// null.
        /// </summary>
        public static T GetVisualParent<T>(Visual childObject) where T : Visual
        {
            DependencyObject child = childObject;
            while ((child != null) && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }
            return child as T;
        }

        /// <summary>
        /// Depth-first pre-order search in which each child is tested before its own descendants
        /// and its whole subtree is searched before the next sibling, so the first T in that order
        /// wins; the visual itself is never tested, and a null visual returns null.
        /// </summary>
        public static T FindVisualChild<T>(Visual visual) where T : Visual
        {
            if (visual != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
                {
                    Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                    if (child != null)
                    {
                        T correctlyTyped = child as T;
                        if (correctlyTyped != null)
                        {
                            return correctlyTyped;
                        }

                        T descendent = FindVisualChild<T>(child);
                        if (descendent != null)
                        {
                            return descendent;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every descendant of type T in depth-first pre-order, including a T nested
        /// inside another T; obj itself is excluded, and a leaf yields an empty list.
        /// </summary>
        public static List<T> FindAllVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            var als = new List<T>();

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null)
                {
                    if (child is T)
                        als.Add(child as T);

                    var retVal = FindAllVisualChild<T>(child);
                    if (retVal.Count > 0)
                        als.AddRange(retVal);
                }
            }
            return als;
        }

        /// <summary>
        /// Unlike FindAllVisualChild, a match requires the exact runtime type, so a subclass of a
        /// listed type is included only when it is listed itself; every listed type must be
        /// assignable to T, because each match is cast directly.
        /// </summary>
        public static List<T> FindAllVisualChildFromTypes<T>(DependencyObject obj, List<Type> lstType)
            where T : DependencyObject
        {
            var items = new List<T>();

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null)
                {
                    if (lstType.Contains(child.GetType()))
                        items.Add((T)child);

                    var retVal = FindAllVisualChildFromTypes<T>(child, lstType);
                    if (retVal.Count > 0)
                        items.AddRange(retVal);
                }
            }
            return items;
        }

        #endregion

    #region DataGrid Cell

        /// <summary>
        /// Finds the row's DataGridCellsPresenter and asks its generator for the cell container at
        /// columnIndex. With virtualization, a column that is out of view may have no container, so
        /// the grid scrolls it into view and the lookup is retried once; for example, index 12 on a
        /// grid showing columns 0 to 5 misses first and is looked up again after scrolling. The
        /// retry can still return null.
        /// </summary>
        public static DataGridCell GetCell(DataGrid grid, DataGridRow row, int columnIndex = 0)
        {
            if (row == null)
                return null;

            var presenter = FindVisualChild<DataGridCellsPresenter>(row);
            if (presenter == null)
                return null;

            var cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);

            if (cell == null)
            {
                grid.ScrollIntoView(row, grid.Columns[columnIndex]);
                cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
            }

            return cell;
        }
        #endregion

    #region Uppcase First Character

    /// <summary>
    /// Lower-cases the whole string and then upper-cases only its first character, both under the
    /// current culture, so "hELLO wORLD" becomes "Hello world"; null or empty input gives an empty
    /// string.
    /// </summary>
    public static string ToUpperFirst(string source)
    {
        if (string.IsNullOrEmpty(source))
            return string.Empty;

        var letters = source.ToLower().ToCharArray();

        letters[0] = char.ToUpper(letters[0]);

        return new string(letters);
    }
       
    #endregion

    #region

    /// <summary>
    /// Reads MainWindow.ActiveView.Document.Name by reflection at run time, so it works with any
    /// main window type that exposes this chain. Any exception along the chain ends in an empty
    /// string, while a null ActiveView or a Name that is not a string makes the as-cast return
    /// null.
    /// </summary>
    public static string GetActiveView()
    {
        var helloStr = "";

        try
        {
                var parentForm = Application.Current.MainWindow;
                var type = parentForm.GetType();
                var prop = type.GetProperty("ActiveView");
                dynamic test = prop.GetValue(parentForm, null);

                if (test != null)
                {
                    var prop2 = test.GetType().GetProperty("Document");
                    test = prop2.GetValue(test, null);
                    var prop3 = test.GetType().GetProperty("Name");
                    test = prop3.GetValue(test, null);
                }

                helloStr = test as string;
        }
        catch (Exception)
        {
            helloStr = "";
        }

        return helloStr;
    }
    /// <summary>
    /// Follows the same chain as GetActiveView but ends at the document's Path property, with the
    /// same empty-string and null outcomes.
    /// </summary>
    public static string GetActiveViewPath()
    {
        var helloStr = "";

        try
        {
            var parentForm = Application.Current.MainWindow;
            var type = parentForm.GetType();
            var prop = type.GetProperty("ActiveView");
            dynamic test = prop.GetValue(parentForm, null);

            if (test != null)
            {
                var prop2 = test.GetType().GetProperty("Document");
                test = prop2.GetValue(test, null);
                var prop3 = test.GetType().GetProperty("Path");
                test = prop3.GetValue(test, null);
            }

            helloStr = test as string;
        }
        catch (Exception)
        {
            helloStr = "";
        }

        return helloStr;
    }
    #endregion

    #region

    /// <summary>
    /// Returns the Id property's value boxed as object; dataContext must be non-null and must
    /// expose Id, since neither is checked here.
    /// </summary>
    public static object GetDataContextAlarmId(object dataContext)
    {
        var type = dataContext.GetType();
        var prop = type.GetProperty("Id");
        dynamic dynMemberVal = prop.GetValue(dataContext, null);

        return dynMemberVal;
    }

    /// <summary>
    /// Returns dataContext.Event.Id when Event is set, and otherwise returns the null Event value
    /// itself; dataContext must expose an Event property.
    /// </summary>
    public static object GetDataContextEventId(object dataContext)
    {        
        var type = dataContext.GetType();
        var prop = type.GetProperty("Event");
        dynamic dynMemberVal = prop.GetValue(dataContext, null);

        if (dynMemberVal != null)
        {
            var type2 = dynMemberVal.GetType();
            var prop2 = type2.GetProperty("Id");
            dynamic dynMemberVal2 = prop2.GetValue(dynMemberVal, null);

            return dynMemberVal2;
        }

        return dynMemberVal;
    }

    /// <summary>
    /// Unlike the Id getters, a missing HistoryID property is tolerated and yields null;
    /// GetProperty matches names case-sensitively, so a property named "HistoryId" would not be
    /// found.
    /// </summary>
    public static object GetDataContextHistoryId(object dataContext)
    {

        var type = dataContext.GetType();
        var prop = type.GetProperty("HistoryID");

        if (prop != null)
        {
            dynamic dynMemberVal = prop.GetValue(dataContext, null);

            return dynMemberVal;
        }

        return null;
    }

    /// <summary>
    /// Follows MainWindow.DataContext.ActiveView.Content.IsLoading and returns the value's
    /// ToString, which is "True" or "False" if it is a bool. A null at any step, or a missing
    /// IsLoading property, gives an empty string. Only IsLoading is checked for existence, so the
    /// ActiveView and Content properties must exist.
    /// </summary>
    public static string GetActiveViewerIsLoading()
    {
        var parentForm = Application.Current.MainWindow;
        var type = parentForm.GetType();
        var prop = type.GetProperty("DataContext");
        dynamic test = prop.GetValue(parentForm, null);

        if (test != null)
        {
            var prop2 = test.GetType().GetProperty("ActiveView");
            dynamic test2 = prop2.GetValue(test, null);

            if (test2 != null)
            {
                var prop3 = test2.GetType().GetProperty("Content");
                dynamic test3 = prop3.GetValue(test2, null);

                if (test3 != null)
                {
                    var prop4 = test3.GetType().GetProperty("IsLoading");

                    if (prop4 != null)
                    {
                        dynamic test4 = prop4.GetValue(test3, null);

                        return test4.ToString();
                    }
                }
            }
        }

        return "";
    }
    #endregion

    #region BitmapSource
    /// <summary>
    /// Takes screenshot from a control
    /// </summary>
    /// <param name="wb">This will be the Control Object</param>
    /// <returns></returns>
    public static System.Windows.Media.Imaging.BitmapSource GetScreen(System.Windows.Forms.Control wb)
    {
        // The bitmap takes the control's full size, border and caption included, and the
        // control is drawn at the bitmap's origin.
        var bitmap = new Bitmap(wb.Width, wb.Height);

        wb.DrawToBitmap(bitmap, new Rectangle(0, 0, wb.Width, wb.Height));

        // GetHbitmap creates a GDI bitmap handle, which is deleted once the image is created.
        var hBitmap = bitmap.GetHbitmap();
        System.Windows.Media.Imaging.BitmapSource ss;
        try
        {
            ss = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
        finally
        {
            DeleteObject(hBitmap);
        }

        // Freezing makes the BitmapSource immutable, so it can be used from threads other than the
        // one that created it.
        ss.Freeze();
        // The GDI+ bitmap was needed only to produce the handle, and the BitmapSource is still
        // used after the handle is deleted, so the bitmap can be released here.
        bitmap.Dispose();
        bitmap = null;

        return ss;
    }

    #endregion

    #region registrykey
    /// <summary>
    /// Determines whether the specified program is installed on the local machine.
    /// </summary>
    /// <param name="displayName">The program's display name in the Uninstall registry key.</param>
    /// <param name="x86Platform">True if the program is an x86 (32-bit) application, otherwise false for x64 (64-bit).</param>
    /// <remarks>Set the x86Platform flag to true for x86 applications installed on an x64 platform.</remarks>
    /// <returns>True if the program is found, otherwise false.</returns>
    public static bool IsProgramInstalled(string displayName, bool x86Platform)
    {
        try
        {
            string uninstallRoot;

            if (x86Platform) 
                uninstallRoot = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            else
                uninstallRoot = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

            // OpenSubKey returns null when the key is absent; GetSubKeyNames then throws, and the
            // catch turns that, like any other registry error, into false.
            using (var uninstallRootKey = Registry.LocalMachine.OpenSubKey(uninstallRoot))
            {
                var subKeys = uninstallRootKey.GetSubKeyNames();
                for (int i = 0; i < subKeys.Length; i++)
                {
                    // The subkey name and its DisplayName value are compared, case-insensitively
                    // under the current culture.
                    if (subKeys[i].Equals(displayName, StringComparison.CurrentCultureIgnoreCase)) 
                        return true;                    
                    // A subkey that cannot be opened gives a null subKey and is skipped by the
                    // null check, so the scan continues with the next subkey.
                    using (var subKey = uninstallRootKey.OpenSubKey(subKeys[i]))
                    {
                        var name = subKey == null ? null : subKey.GetValue("DisplayName") as string;
                        if (name != null && name.Equals(displayName, StringComparison.CurrentCultureIgnoreCase))
                            return true;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        return false;
    }
    #endregion

    #region Focus Tag Picker

    public delegate void FocusTagPicker();

        /// <summary>
        /// Because the event is static, it keeps its subscribers referenced for as long as the
        /// process runs unless they are unregistered.
        /// </summary>
        public static event FocusTagPicker FocusTagPickerEvent;

    /// <summary>
    /// Calls UnregisterOnFocusTagPicker before adding, so registering the same delegate twice
    /// leaves it subscribed only once.
    /// </summary>
    public static void RegisterOnFocusTagPicker(FocusTagPicker handler)
    {
        if (FocusTagPickerEvent == null)
            FocusTagPickerEvent += handler;
        else
        {
            UnregisterOnFocusTagPicker(handler);
            FocusTagPickerEvent += handler;
        }
    }

    /// <summary>
    /// Looks for invocation-list entries whose method matches and calls the removal once for each
    /// match. The removal itself uses delegate equality, so it removes an entry only when both
    /// target and method match.
    /// </summary>
    public static void UnregisterOnFocusTagPicker(FocusTagPicker handler)
    {
        if (FocusTagPickerEvent != null)
        {
            var invs = FocusTagPickerEvent.GetInvocationList();

            for (int i = 0; i < invs.Length; i++)
            {
                if (invs[i].Method == handler.Method)
                {
                    FocusTagPickerEvent -= handler;
                }
            }
        }
    }

    /// <summary>
    /// Compares method names only, so a handler from a different instance or type that has the same
    /// method name counts as registered.
    /// </summary>
    public static bool IsFocusTagPickerEventRegistered(FocusTagPicker prospectiveHandler)
    {
        if (FocusTagPickerEvent != null)
        {
            Delegate[] invs = FocusTagPickerEvent.GetInvocationList();

            for (int i = 0; i < invs.Length; i++)
            {
                if (((FocusTagPicker)invs[i]).Method.Name == prospectiveHandler.Method.Name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Invokes every subscriber synchronously on the caller's thread and does nothing when no
    /// handler is attached.
    /// </summary>
    public static void OnFocusTagPicker()
    {
        if (FocusTagPickerEvent != null)
        {
            FocusTagPickerEvent();
        }
    }


    #endregion

    #region GetTypeFromTagType

    /// <summary>
    /// Maps a tag type name, compared case-insensitively, to a Kernel.Tag type in the assembly that
    /// holds Kernel.Helpers.Paths; for example, "float" gives Kernel.Tag.TagFloat, while a null or
    /// unknown name gives null.
    /// </summary>
    public static Type GetTypeFromTagType(string className)
    {
        Type t = typeof(Kernel.Helpers.Paths);
        if (t != null && className != null)
        {
            var callAss = t.Assembly;

            switch (className.ToUpper())
            {
                case "INTEGER":
                    // Appending the assembly's full name forms an assembly-qualified name, so
                    // Type.GetType searches that exact assembly and returns null if the type is
                    // not found there.
                    return Type.GetType("Kernel.Tag.TagInteger," + callAss.ToString());

                case "FLOAT":
                    return Type.GetType("Kernel.Tag.TagFloat," + callAss.ToString());

                case "BOOLEAN":
                    return Type.GetType("Kernel.Tag.TagBool," + callAss.ToString());

                case "STRING":
                    return Type.GetType("Kernel.Tag.TagString," + callAss.ToString());

                case "DATETIME":
                    return Type.GetType("Kernel.Tag.TagDateTime," + callAss.ToString());
            }
        }
        return null;
    }
    #endregion

    #region WPF Basic Helpers

    /// <summary>
    /// Converts a WPF Key to the character it would type under the current keyboard state and
    /// layout, so Shift with D1 on a US layout gives '!'. Keys that produce no character, dead keys
    /// (result -1) and multi-character results all fall back to a space.
    /// </summary>
    public static char GetCharFromKey(Key key)
    {
        var ch = ' ';

        int virtualKey = KeyInterop.VirtualKeyFromKey(key);
        byte[] keyboardState = new byte[256];
        GetKeyboardState(keyboardState);

        uint scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);
        // A capacity of 2 allows ToUnicode to write up to two UTF-16 units, although only a
        // single-unit result is used.
        StringBuilder stringBuilder = new StringBuilder(2);

        int result = ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
        switch (result)
        {
            case -1:
            case 0:
            default:
                break;
            case 1:
                {
                    ch = stringBuilder[0];
                    break;
                }
        }

        return ch;
    }

    #endregion

    #region Security

    /// <summary>
    /// Permission lists keyed by string and held in static properties, so one copy is shared by the
    /// whole process; they start out null until a caller assigns them.
    /// </summary>
    public static Dictionary<string, List<PermissionConfig>> GraphicsObjectsCDA { get; set; }
    public static Dictionary<string, List<PermissionConfig>> GraphicsObjectsCES { get; set; }

    #endregion

    #region OpenView

    public delegate void OpenNewViewHandler(string path);

    public static event OpenNewViewHandler OpenNewView;

    /// <summary>
    /// Raises OpenNewView with the path for whichever subscriber opens views; when there are no
    /// subscribers, the call does nothing.
    /// </summary>
    public static void OpenView(string path)
    {
        if (OpenNewView != null)
            OpenNewView(path);
    }

    #endregion

    #region

    /// <summary>
    /// Pushes a nested dispatcher frame and queues ExitFrame at Input priority. Queued work at
    /// higher priority, such as Render and Loaded, runs first, then ExitFrame ends the frame and
    /// the call returns. Items at lower priority, such as Background, are left queued.
    /// </summary>
    public static void DoEvents()
    {
        DispatcherFrame f = new DispatcherFrame();
        DispatcherOperation op = System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, exitFrameOperation, f);

        try
        {
            System.Windows.Threading.Dispatcher.PushFrame(f);
        }
        catch
        {
        }

        // If PushFrame threw before ExitFrame ran, the operation is still pending; aborting it
        // stops it from ending an unrelated frame later.
        if ((op.Status == DispatcherOperationStatus.Completed))
            return;
        else
        {
            op.Abort();
            return;
        }
    }

    /// <summary>
    /// A single cached delegate that every DoEvents call reuses.
    /// </summary>
    static readonly DispatcherOperationCallback exitFrameOperation = new DispatcherOperationCallback(ExitFrame);

    /// <summary>
    /// Setting Continue to false makes PushFrame return once the current operation finishes.
    /// </summary>
    private static Object ExitFrame(object arg)
    {
        (arg as DispatcherFrame).Continue = false;

        return null;
    }

    #endregion

    #region ExceptionDump

    /// <summary>
    /// Appends one block to the current day's dump file: a dashed header with the timestamp, an
    /// optional Source line, the message, optional additional info and a closing rule. Any error
    /// inside the try is swallowed, so a logging failure does not reach the caller.
    /// </summary>
    public static void AddExceptionToWebDumpFile(string message, string source = null, string additionalInfo = null)
    {
        StreamWriter writer = null;

        try
        {
            var timeStamp = DateTime.Now;
            // With append set to true, the block is added to an existing file for the same day,
            // and the file is created if it does not exist.
            writer = new StreamWriter(ExceptionDumpFileName(timeStamp), append: true);

            var content = new StringBuilder();

            content.AppendLine(string.Format("-------------------------------\t{0:yyyy/MM/dd - HH:mm:ss}\t-------------------------------", timeStamp));

            if (!string.IsNullOrEmpty(source))
                content.AppendLine("\tSource: " + source);

            content.AppendLine(message);

            if (!string.IsNullOrEmpty(additionalInfo))
                content.AppendLine("\n\tAdditional Info: " + additionalInfo);

            content.AppendLine(string.Format("-------------------------------------------------------------------------------------"));
            content.AppendLine("");

            writer.WriteLine(content.ToString());
            writer.Close();
            writer.Dispose();
            writer = null;
        }
        catch
        {
        }
        finally
        {
            // The writer is still non-null here only when writing failed, because the success path
            // has already set it to null.
            if (writer != null)
            {
                writer.Close();
                writer.Dispose();
                writer = null;
            }
        }
    }

    private static string ExceptionDumpFileName(DateTime timeStamp)
    {
        // Uses the local date from the timestamp, so each calendar day gets its own file: WebDump_
        // followed by an eight-digit year, month and day.
        return Path.Combine(Kernel.Helpers.Paths.DumpFilesPath, $"WebDump_{timeStamp:yyyyMMdd}.dump");
    }

    #endregion
}
}
