using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace ZentaDex.Libs
{
#nullable enable
    [PhiSystemLibrary]
    public abstract class SVFile
    {
        /// <summary>
        /// The handle-free methods share this state; Open sets it and every handle-free overload
        /// reads it, so the class tracks one open file at a time for the whole process.
        /// </summary>
        private static StreamWriter? _fileWriteStream;
        private static StreamReader? _fileReadStream;
        /// <summary>
        /// An empty or null path is the "nothing opened" state that every handle-free method checks
        /// before touching the disk.
        /// </summary>
        private static string? _filePath = "";

        /// <summary>
        /// Function to open a data file for reading and/or writing.
        /// </summary>
        /// <param name="filePath">The path of the file in the file system.</param>
        /// <param name="overwrite">Should the file overwritten or appended?</param>
        /// <returns>Success or failure.</returns>
        public static bool Open(string filePath, bool overwrite)
        {
            string errMsg;
            bool ret = false;

            // Path.Combine returns the second argument unchanged when it is rooted, so an absolute
            // path bypasses the project folder.
            filePath = Path.Combine(Paths.ProjectPath, filePath);
            // The path is stored before the try block, so it stays set even when creating or
            // truncating the file throws and Open returns false.
            _filePath = filePath;

            try
            {
                if (!File.Exists(_filePath))
                {
                    // Opening a StreamWriter on a missing file creates it empty, so later
                    // WriteLine, Write and the reads find an existing file.
                    _fileWriteStream = new StreamWriter(_filePath);
                    _fileWriteStream.Close();
                    _fileWriteStream.Dispose();
                    _fileWriteStream = null;
                }
                else
                {
                    // With overwrite set, an existing file is truncated to zero length here.
                    // Without it, the file is left untouched and later writes append.
                    if (overwrite)
                    {
                        _fileWriteStream = new StreamWriter(_filePath);
                        _fileWriteStream.Close();
                        _fileWriteStream.Dispose();
                        _fileWriteStream = null;
                    }
                }
                ret = true;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Open",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }

            return ret;
        }

        /// <summary>
        /// Double signature to avoid breaking function calls.
        /// Function to write a line of text to a previously created data file.
        /// </summary>
        /// <param name="text">The text to write.</param>
        public static void WriteLine(string text)
        {
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }
                else if (File.Exists(_filePath) == false)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }

                // The second argument is "append". Open already truncated the file when overwrite
                // was set, so every call appends. For example, WriteLine("a") then WriteLine("b")
                // leaves "a" and "b" on separate lines.
                _fileWriteStream = new StreamWriter(_filePath, true);
                _fileWriteStream.WriteLine(text);
                _fileWriteStream.Close();
                _fileWriteStream.Dispose();
                _fileWriteStream = null;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.WriteLine",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
        }


        /// <summary>
        /// Function to write a line of text to a file.
        /// </summary>
        /// <param name="filePath">The name of the file to write.</param>
        /// <param name="text">The text to write.</param>
        [PhiFunctionComments("void WriteLine(string filePath, string text)",
            "PHIFunctionLibrary_PHIFile_writeLine1")]
        public static void WriteLine(string filePath, string text)
        {
            string errMsg;

            try
            {
                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // The whole file is read and rewritten on each call, so the cost grows with file
                // size. A missing file throws and is only logged, so this overload never creates
                // the file. Each line ends in CR LF whatever the platform.
                string final = File.ReadAllText(filePath) + text + "\r\n";
                File.WriteAllText(filePath, final);
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.WriteLine",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
        }

        /// <summary>
        /// Double signature to avoid breaking function calls.
        /// Writes a text string to a previously opened data file.
        /// </summary>
        /// <param name="text">The text to write</param>
        public static void Write(string text)
        {
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }

                if (File.Exists(_filePath) == false)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }

                // Write still ends the text with CR LF, so it behaves like a line write. This
                // differs from the path overload, which adds nothing.
                text += "\r\n";

                // The same append rule applies as in WriteLine: each call appends to the file
                // content, which Open already truncated when overwrite was set.
                _fileWriteStream = new StreamWriter(_filePath, true);
                _fileWriteStream.Write(text);
                _fileWriteStream.Close();
                _fileWriteStream.Dispose();
                _fileWriteStream = null;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Write",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
        }

        /// <summary>
        /// Function to write a text string to a previously created data file.
        /// </summary>
        /// <param name="filePath">The name of the file to write.</param>
        /// <param name="text">The text to write</param>
        [PhiFunctionComments("void Write(string filePath, string text)",
            "PHIFunctionLibrary_PHIFile_write1")]
        public static void Write(string filePath, string text)
        {
            string errMsg, final;

            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // Nothing is appended, so consecutive calls join their text on the same line.
                final = File.ReadAllText(filePath) + text;
                File.WriteAllText(filePath, final);
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Write",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
        }

        /// <summary>
        /// Returns the length of a data file in lines.
        /// </summary>
        /// <returns>Number of lines</returns>
        public static int LineCount()
        {
            int count = 0;
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return 0;
                }

                if (File.Exists(_filePath))
                {
                    // The reader is closed only on the success path. If reading throws, the handle
                    // stays open until it is collected.
                    _fileReadStream = new StreamReader(_filePath);
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return 0;
                }
                // The count includes a final line without a newline, but a trailing newline does
                // not add an empty line. For example, "a\nb\n" gives 2, and an empty file gives 0.
                while (!_fileReadStream.EndOfStream)
                {
                    _fileReadStream.ReadLine();
                    count++;
                }
                _fileReadStream.Close();
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.LineCount",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return 0;
            }
            return count;
        }

        /// <summary>
        /// Returns the length of a data file in lines.
        /// </summary>
        /// <param name="filePath">The name of the file to read.</param>
        /// <returns>Number of lines</returns>
        [PhiFunctionComments("int LineCount(string filePath)",
            "PHIFunctionLibrary_PHIFile_linecount1")]
        public static int LineCount(string filePath)
        {
            int count = 0;
            string errMsg;

            try
            {
                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // ReadAllLines splits the same way as the stream loop, so both LineCount overloads
                // agree on the count.
                count = File.ReadAllLines(filePath).Length;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.LineCount",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                count = 0;
            }
            return count;
        }

        /// <summary>
        /// Double signature to avoid breaking functions calls.
        /// Reads a line from a previously opened data file.
        /// </summary>
        /// <param name="line">The number of the line to read.</param>
        /// <returns>The line that has been read.</returns>
        public static string ReadLine(int line)
        {
            string line_buffer = "";
            int cline = 0;
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return "";
                }

                if (File.Exists(_filePath))
                {
                    _fileReadStream = new StreamReader(_filePath);
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return "";
                }


                // Lines are zero-based. A negative index or one past the end reads the whole file
                // and returns "", the same as an empty line, so callers cannot tell the two apart.
                while (!_fileReadStream.EndOfStream)
                {
                    string? current = _fileReadStream.ReadLine();

                    // The line is compared after it is read, so the loop stops with the reader
                    // positioned just past the wanted line.
                    if (cline == line)
                    {
                        line_buffer = current ?? "";
                        break;
                    }

                    cline++;
                }

                _fileReadStream.Close();
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.ReadLine",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg); return "";
            }

            return line_buffer;
        }

        /// <summary>
        /// Reads a line from a previously created data file.
        /// </summary>
        /// <param name="filePath">The name of the file to read.</param>
        /// <param name="line">The number of the line to read.</param>
        /// <returns>The line that has been read.</returns>
        [PhiFunctionComments("string ReadLine(string filePath, int line)",
            "PHIFunctionLibrary_PHIFile_readline1")]
        public static string ReadLine(string filePath, int line)
        {
            string line_buffer = "", errMsg;

            try
            {
                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // The index is zero-based. An index out of range throws, and the catch turns that
                // into "" with an error log, unlike the stream overload, which returns ""
                // silently.
                line_buffer = File.ReadAllLines(filePath)[line];
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.ReadLine",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                line_buffer = "";
            }

            return line_buffer;
        }

        /// <summary>
        /// Double signature to avoid breaking function calls.
        /// Reads the complete contents of a previously opened data file.
        /// </summary>
        /// <returns>The contents of the file.</returns>
        public static string ReadBuffer()
        {
            string buffer = "";
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return "";
                }

                if (File.Exists(_filePath))
                {
                    _fileReadStream = new StreamReader(_filePath);
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return "";
                }

                string line_buffer = "";
                // Every line, including the last, gets a trailing "\n", and CR LF is normalized to
                // LF. So "a\r\nb" reads back as "a\nb\n", which is not byte-equal to the file. The
                // path overload returns the text unchanged.
                while (!_fileReadStream.EndOfStream)
                {
                    // String concatenation inside the loop copies the buffer on each line, so the
                    // time grows quadratically with the number of lines.
                    line_buffer = line_buffer + _fileReadStream.ReadLine() + "\n";
                }

                _fileReadStream.Close();
                buffer = line_buffer;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.ReadBuffer",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                buffer = "";
            }

            return buffer;
        }

        /// <summary>
        /// Reads the complete contents of a previously created data file.
        /// </summary>
        /// <param name="filePath">The name of the file to read.</param>
        /// <returns>The contents of the file.</returns>
        [PhiFunctionComments("string ReadBuffer(string filePath)",
            "PHIFunctionLibrary_PHIFile_readbuffer1")]
        public static string ReadBuffer(string filePath)
        {
            string buffer, errMsg;

            try
            {
                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                buffer = File.ReadAllText(filePath);
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.ReadBuffer",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                buffer = "";
            }
            return buffer;
        }

        /// <summary>
        /// Determines whether the file specified exists.
        /// </summary>
        /// <param name="filePath">the file to check</param>
        /// <returns>true if the file exists; otherwise, false.</returns>
        [PhiFunctionComments("bool FileExists(string filePath)",
            "PHIFunctionLibrary_PHIFile_fileExists1")]
        public static bool FileExists(string filePath)
        {
            string errMsg;
            bool ret = false;

            try
            {
                // Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // Check if the file exists at the specified path.
                if (File.Exists(filePath))
                {
                    ret = true;
                }
                // Check if the file exists at the default web folder path.
                else if (filePath.StartsWith("./"))
                {
                    if (File.Exists(filePath.Replace("./", ProjectSettingsHandler.DefaultWebFolder.Replace(@"\", "/") + "/")))
                    {
                        ret = true;
                    }
                }
                else
                {
                    // If the file doesn't exist, set ret to false.
                    ret = false;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.FileExists",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Finds the names of the files in the specified folder.
        /// </summary>
        /// <param name="folderPath">The path of the folder to search.</param>
        /// <param name="filter">The filter for the file names, example: *.*</param>
        /// <returns>A list with the names of the files found.</returns>
        [PhiFunctionComments("List<string> FindFilesName(string folderPath, string filter)",
            "PHIFunctionLibrary_PHIFindFile")]
        public static List<string> FindFilesName(string folderPath, string? filter = null)
        {
            List<string> files = new List<string>();

            try
            {
                //Concat the project path.
                folderPath = Path.Combine(Paths.ProjectPath, folderPath);

                var directory = new DirectoryInfo(folderPath);

                // A null or empty filter means all files. The pattern matches names only and the
                // search does not recurse into subfolders.
                string search = string.IsNullOrEmpty(filter) ? "*" : filter;

                foreach (var fileInfo in directory.GetFiles(search))
                {
                    // Only the bare name is added, unlike EnumerateFiles and GetFiles, which
                    // return full paths.
                    files.Add(fileInfo.Name);
                }

                // On failure the list may already hold some names, so a partial list can come back
                // from the catch.
                return files;
            }
            catch (Exception e)
            {
                string errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.FindFilesName",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return files;
            }
        }


        /// <summary>
        /// Create a new file.
        /// </summary>
        /// <param name="filePath">The file to create.</param>
        [PhiFunctionComments("void Create(string filePath)",
            "PHIFunctionLibrary_PHIFile_Create1")]
        public static void Create(string filePath)
        {
            CreateFile(filePath);
        }

        /// <summary>
        /// Create a new file.
        /// </summary>
        /// <param name="filePath">The file to create.</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void Create(string filePath, out bool ret)",
            "PHIFunctionLibrary_PHIFile_Create2")]
        public static void Create(string filePath, out bool ret)
        {
            ret = CreateFile(filePath);
        }

        /// <summary>
        /// Create a new file.
        /// </summary>
        /// <param name="filePath">The file to create.</param>
        /// <returns>Success or failure.</returns>
        private static bool CreateFile(string filePath)
        {
            string errMsg;
            bool ret = false;

            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // An existing file also counts as success and is not truncated, so Create can be
                // called again safely.
                if (!File.Exists(filePath))
                {
                    // The stream from File.Create holds the file open, so it is closed at once to
                    // let the later reads and writes open it.
                    var file = File.Create(filePath);
                    file.Close();
                    file.Dispose();
                    ret = true;
                }
                else
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Create",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="filePath">The name of the file to be deleted. Wildcard characters are not supported.</param>
        [PhiFunctionComments("void Delete(string filePath)",
            "PHIFunctionLibrary_PHIFile_Delete1")]
        public static void Delete(string filePath)
        {
            DeleteFile(filePath);
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="filePath">The name of the file to be deleted. Wildcard characters are not supported.</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void Delete(string filePath, out bool ret)",
            "PHIFunctionLibrary_PHIFile_Delete2")]
        public static void Delete(string filePath, out bool ret)
        {
            ret = DeleteFile(filePath);
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="filePath">The name of the file to be deleted. Wildcard characters are not supported.</param>
        /// <returns>Success or failure.</returns>
        private static bool DeleteFile(string filePath)
        {
            string method = "";
            string errMsg;
            bool ret = false;

            try
            {

                // This check must run before File.Exists and Path.Combine so that an empty path
                // logs a warning instead of ending up as the project folder path.
                if (string.IsNullOrEmpty(filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return ret;
                }

                // The caller's original text is kept for the not-found message, because filePath
                // may be rewritten below.
                method = filePath;

                //Concat the project path when the path given is not found.
                if (!File.Exists(filePath))
                {
                    filePath = Path.Combine(Paths.ProjectPath, filePath);
                }

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                    ret = true;
                    return ret;
                }
                else
                {
                    errMsg = string.Format(StringTable.SVFile_Delete_NotFound, method);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                    return ret;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Delete",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Function to copy a file.
        /// Double signature to avoid breaking PHI functions.
        /// </summary>
        /// <param name="destFileName">The destination path of the copied file.</param>
        /// <param name="overwrite">Overwrite the target file (bool).</param>
        public static void Copy(string destFileName, bool overwrite = false)
        {
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }

                if (File.Exists(_filePath) == false)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }

                // The source is the stored path from Open, which was already combined with the
                // project path. Only the destination is combined here.
                string dest = destFileName;

                //Concat the project path.
                destFileName = Path.Combine(Paths.ProjectPath, dest);

                // If the destination exists and overwrite is false, this throws and the error is
                // logged.
                File.Copy(_filePath, destFileName, overwrite);
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Copy",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
        }

        /// <summary>
        /// Function to copy a file.
        /// </summary>
        /// <param name="sourceFileName">The name of the file to be copied.</param>
        /// <param name="destFileName">The destination path of the copied file.</param>
        /// <param name="overwrite">Overwrite the target file (bool).</param>
        [PhiFunctionComments("void Copy(string sourceFileName, string destFileName, bool overwrite)",
            "PHIFunctionLibrary_PHIFile_Copy2")]
        public static void Copy(string sourceFileName, string destFileName, bool overwrite = false)
        {
            CopyFile(sourceFileName, destFileName, overwrite);
        }

        /// <summary>
        /// Function to copy a file.
        /// </summary>
        /// <param name="sourceFileName">The name of the file to be copied.</param>
        /// <param name="destFileName">The destination path of the copied file.</param>
        /// <param name="overwrite">Overwrite the target file (bool).</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void Copy(string sourceFileName, string destFileName, bool overwrite, out bool ret)",
            "PHIFunctionLibrary_PHIFile_Copy3")]
        public static void Copy(string sourceFileName, string destFileName, bool overwrite, out bool ret)
        {
            ret = CopyFile(sourceFileName, destFileName, overwrite);
        }

        /// <summary>
        /// Function to copy a file.
        /// </summary>
        /// <param name="sourceFileName">The name of the file to be copied.</param>
        /// <param name="destFileName">The destination path of the copied file.</param>
        /// <param name="overwrite">Overwrite the target file (bool).</param>
        /// <returns>Success or failure.</returns>
        private static bool CopyFile(string sourceFileName, string destFileName, bool overwrite)
        {
            string errMsg;
            bool ret = false;

            try
            {

                //Concat the project path.
                sourceFileName = Path.Combine(Paths.ProjectPath, sourceFileName);

                //Concat the project path.
                destFileName = Path.Combine(Paths.ProjectPath, destFileName);

                //Check if target file exists.
                if (File.Exists(destFileName))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }

                //Target file exists and overwrite is not set.
                if (!(overwrite) && (ret == true))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, "The copy operation failed because the target file already exists and the 'overwrite' parameter is set to false.");
                    ret = false;
                    return ret;
                }

                //Copy file.
                File.Copy(sourceFileName, destFileName, overwrite);
                ret = true;

            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Copy",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Moves the previously opened file to a new location.
        /// Double signature to avoid breaking PHI functions.
        /// </summary>
        /// <param name="destFileName">The destination path of the file.</param>
        public static void Move(string destFileName)
        {
            string errMsg;

            try
            {
                if (string.IsNullOrEmpty(_filePath))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }

                if (File.Exists(_filePath))
                {

                    //Concat the project path.
                    destFileName = Path.Combine(Paths.ProjectPath, destFileName);

                    // File.Move without the overwrite flag throws if the destination exists, and
                    // then _filePath keeps the old location.
                    File.Move(_filePath, destFileName); //throws an i/o exception file not exist.
                    // The stored path follows the file, so later handle-free calls act on the
                    // moved file.
                    _filePath = destFileName;

                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVFile_NoFileLoaded_Msg);
                    return;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Move",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
        }

        /// <summary>
        /// Moves a file to a new location.
        /// </summary>
        /// <param name="sourceFileName">The path of the file to move.</param>
        /// <param name="destFileName">The destination path of the file.</param>
        [PhiFunctionComments("void Move(string sourceFileName, string destFileName)",
            "PHIFunctionLibrary_PHIFile_Move2")]
        public static void Move(string sourceFileName, string destFileName)
        {
            MoveFile(sourceFileName, destFileName);
        }

        /// <summary>
        /// Moves a file to a new location.
        /// </summary>
        /// <param name="sourceFileName">The path of the file to move.</param>
        /// <param name="destFileName">The destination path of the file.</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void Move(string sourceFileName, string destFileName, out bool ret)",
            "PHIFunctionLibrary_PHIFile_Move3")]
        public static void Move(string sourceFileName, string destFileName, out bool ret)
        {
            ret = MoveFile(sourceFileName, destFileName);
        }

        /// <summary>
        /// Moves a file to a new location.
        /// </summary>
        /// <param name="sourceFileName">The path of the file to move.</param>
        /// <param name="destFileName">The destination path of the file.</param>
        /// <returns>Success or failure.</returns>
        private static bool MoveFile(string sourceFileName, string destFileName)
        {
            string errMsg;
            bool ret = false;

            try
            {

                //Concat the project path.
                sourceFileName = Path.Combine(Paths.ProjectPath, sourceFileName);

                //Concat the project path.
                destFileName = Path.Combine(Paths.ProjectPath, destFileName);

                File.Move(sourceFileName, destFileName); //throws an i/o exception file not exist.

                // After a successful move the check is expected to be true. A false result only
                // comes from the file changing between the two calls.
                if (File.Exists(destFileName))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.Move",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Creates all directories and subdirectories in the specified path unless they already exist.
        /// </summary>
        /// <param name="filePath">The directory to create.</param>
        [PhiFunctionComments("void CreateDirectory(string filePath)",
            "PHIFunctionLibrary_PHIFile_CreateDirectory1")]
        public static void CreateDirectory(string filePath)
        {
            CreateFolder(filePath);
        }

        /// <summary>
        /// Creates all directories and subdirectories in the specified path unless they already exist.
        /// </summary>
        /// <param name="filePath">The directory to create.</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void CreateDirectory(string filePath, out bool ret)",
            "PHIFunctionLibrary_PHIFile_CreateDirectory2")]
        public static void CreateDirectory(string filePath, out bool ret)
        {
            ret = CreateFolder(filePath);
        }

        /// <summary>
        /// Creates all directories and subdirectories in the specified path unless they already exist.
        /// </summary>
        /// <param name="folderPath">The directory to create.</param>
        /// <returns>Success or failure.</returns>
        private static bool CreateFolder(string folderPath)
        {
            string errMsg;
            bool ret = false;

            try
            {

                //Concat the project path.
                folderPath = Path.Combine(Paths.ProjectPath, folderPath);

                // An already existing folder returns false even though nothing failed. This is the
                // reverse of CreateFile, which returns true for an existing file.
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                    ret = true;
                }
                else
                {
                    ret = false;
                }

            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.CreateDirectory",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Deletes an empty directory and, if indicated, any subdirectories and files in the directory.
        /// </summary>
        /// <param name="filePath">The name of the directory to remove.</param>
        [PhiFunctionComments("void DeleteDirectory(string filePath)",
            "PHIFunctionLibrary_PHIFile_DeleteDirectory1")]
        public static void DeleteDirectory(string filePath)
        {
            DeleteFolder(filePath);
        }

        /// <summary>
        /// Deletes an empty directory and, if indicated, any subdirectories and files in the directory.
        /// </summary>
        /// <param name="filePath">The name of the directory to remove.</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void DeleteDirectory(string filePath, out bool ret)",
            "PHIFunctionLibrary_PHIFile_DeleteDirectory2")]
        public static void DeleteDirectory(string filePath, out bool ret)
        {
            ret = DeleteFolder(filePath);
        }

        /// <summary>
        /// Deletes an empty directory and, if indicated, any subdirectories and files in the directory.
        /// </summary>
        /// <param name="filePath">The name of the directory to remove.</param>
        /// <param name="deleteSub">Indicates whether all subdirectories should be deleted.</param>
        [PhiFunctionComments("void DeleteDirectory(string filePath, bool deleteSub)",
            "PHIFunctionLibrary_PHIFile_DeleteDirectory3")]
        public static void DeleteDirectory(string filePath, bool deleteSub)
        {
            DeleteFolder(filePath, deleteSub);
        }

        /// <summary>
        /// Deletes an empty directory and, if indicated, any subdirectories and files in the directory.
        /// </summary>
        /// <param name="filePath">The name of the directory to remove.</param>
        /// <param name="deleteSub">Indicates whether all subdirectories should be deleted.</param>
        /// <param name="ret">Success or failure.</param>
        [PhiFunctionComments("void DeleteDirectory(string filePath, bool deleteSub, out bool ret)",
            "PHIFunctionLibrary_PHIFile_DeleteDirectory4")]
        public static void DeleteDirectory(string filePath, bool deleteSub, out bool ret)
        {
            ret = DeleteFolder(filePath, deleteSub);
        }

        /// <summary>
        /// Deletes a directory and, if indicated, any subdirectories and files in it.
        /// </summary>
        /// <param name="folderPath">The directory to delete.</param>
        /// <param name="deleteSub">Indicates whether all subdirectories should be deleted.</param>
        /// <returns>Success or failure.</returns>
        private static bool DeleteFolder(string folderPath, bool deleteSub = false)
        {
            string method = "";
            string errMsg;
            bool ret = false;

            try
            {

                method = folderPath;

                //Concat the project path when the path given is not found.
                if (!Directory.Exists(folderPath))
                {
                    folderPath = Path.Combine(Paths.ProjectPath, folderPath);
                }

                if (Directory.Exists(folderPath))
                {
                    // Without deleteSub, a non-empty folder throws IOException, which is caught
                    // and reported as false.
                    Directory.Delete(folderPath, deleteSub);
                    ret = true;
                    return ret;
                }
                else
                {
                    errMsg = string.Format(StringTable.SVFile_DeleteDirectory_NotFound, method);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                    ret = false;
                    return ret;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.DeleteDirectory",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns an enumerable collection of full directory names that match a search pattern in a specified path.
        /// </summary>
        /// <param name="filePath">The path to search.</param>
        /// <returns>An enumerable collection of the full names (including paths) for the directories in path that match the specified search pattern.</returns>
        [PhiFunctionComments("List<string> EnumerateDirectories(string filePath)",
            "PHIFunctionLibrary_PHIFile_EnumerateDirectories")]
        public static List<string> EnumerateDirectories(string filePath)
        {
            try
            {
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                var ret = Directory.EnumerateDirectories(filePath);
                // Directory.EnumerateDirectories never returns null, so the fallback does not run.
                // ToList forces the lazy enumeration inside the try block, so I/O errors are
                // caught here instead of surfacing to the caller.
                return ret?.ToList() ?? new List<string>();
            }
            catch (Exception e)
            {
                string errMsg = string.Format(StringTable.SVFunction_Exception
                    , "SVFile.EnumerateDirectories"
                    , e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
            return new List<string>();
        }

        /// <summary>
        /// Returns an enumerable collection of full file names in a specified path.
        /// </summary>
        /// <param name="filePath">The path to search.</param>
        /// <returns>An enumerable collection of the full names (including paths) for the files in path.</returns>
        [PhiFunctionComments("List<string> EnumerateFiles(string filePath)",
            "PHIFunctionLibrary_PHIFile_EnumerateFiles")]
        public static List<string> EnumerateFiles(string filePath)
        {
            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                var ret = Directory.EnumerateFiles(filePath);
                // The same applies as in EnumerateDirectories: ToList runs the enumeration while
                // the catch block is still active.
                return ret?.ToList() ?? new List<string>();
            }
            catch (Exception e)
            {
                string errMsg = string.Format(StringTable.SVFunction_Exception
                    , "SVFile.EnumerateFiles"
                    , e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
            }
            return new List<string>();
        }

        /// <summary>
        /// Determines whether the given path refers to an existing directory on disk.
        /// </summary>
        /// <param name="filePath">The path to test. It can be relative or absolute.</param>
        [PhiFunctionComments("bool DirectoryExists(string filePath)",
            "PHIFunctionLibrary_PHIFile_DirectoryExists")]
        public static bool DirectoryExists(string filePath)
        {
            string errMsg;
            bool ret = false;

            try
            {
                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                if (Directory.Exists(filePath))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.DirectoryExists",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns the names of subdirectories (including their paths) in the specified directory.
        /// </summary>
        /// <param name="filePath">The relative or absolute path for which to return the names of subdirectories.</param>
        /// <returns>An array of full paths of the subdirectories in a specified path.</returns>
        [PhiFunctionComments("string[] GetDirectories(string filePath)",
            "PHIFunctionLibrary_PHIFile_GetDirectories")]
        public static string[] GetDirectories(string filePath)
        {
            string errMsg;
            string[] ret;

            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                ret = Directory.GetDirectories(filePath) ?? new List<string>().ToArray();

                return ret;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.GetDirectories",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return new List<string>().ToArray();
            }
        }

        /// <summary>
        /// Returns the names of files (including their paths) in the specified directory.
        /// </summary>
        /// <param name="filePath">The relative or absolute path for which to return the names of files.</param>
        /// <returns>An array of full paths of the files in a specified path.</returns>
        [PhiFunctionComments("string[] GetFiles(string filePath)",
            "PHIFunctionLibrary_PHIFile_GetFiles")]
        public static string[] GetFiles(string filePath)
        {
            string errMsg;
            String[] ret;

            try
            {
                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);
                ret = Directory.GetFiles(filePath) ?? new List<string>().ToArray();
                return ret;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.GetFiles",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return new List<string>().ToArray();
            }
        }

        /// <summary>
        /// Gets the volume information, root information, or both for the specified path.
        /// </summary>
        /// <param name="filePath">A path from which to obtain root information. Both absolute and relative paths are supported.</param>
        /// <returns>The root and file name.</returns>
        [PhiFunctionComments("string GetDirectoryRoot(string filePath)",
            "PHIFunctionLibrary_PHIFile_GetDirectoryRoot")]
        public static string GetDirectoryRoot(string filePath)
        {
            string errMsg, ret;

            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // The root is taken from the combined path, so for a relative input it is the root
                // of the project folder.
                ret = Directory.GetDirectoryRoot(filePath) ?? "";
                return ret;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.GetDirectoryRoot",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return "";
            }
        }

        /// <summary>
        /// Moves a file or a directory and its contents to a new location.
        /// </summary>
        /// <param name="sourceDirName">The path of the file or directory to move.</param>
        /// <param name="destDirName">The path to the new location for sourceDirName.</param>
        [PhiFunctionComments("bool MoveDirectory(string sourceDirName, string destDirName)",
            "PHIFunctionLibrary_PHIFile_MoveDirectory")]
        public static bool MoveDirectory(string sourceDirName, string destDirName)
        {
            string errMsg;
            bool ret = false;

            try
            {

                //Concat the project path.
                sourceDirName = Path.Combine(Paths.ProjectPath, sourceDirName);

                //Concat the project path.
                destDirName = Path.Combine(Paths.ProjectPath, destDirName);

                // Directory.Move throws if the destination already exists, and it also throws
                // across volumes.
                Directory.Move(sourceDirName, destDirName); //throws an i/o exception file not exist.

                if (Directory.Exists(destDirName))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.MoveDirectory",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Gets the file name and extension for the specified path string.
        /// </summary>
        /// <param name="filePath">The path string from which to obtain the file name and extension.</param>
        /// <returns>The characters after the last directory character in path. If the last character of path is a directory or volume separator character, this method returns Empty.</returns>
        [PhiFunctionComments("string GetFileName(string filePath)",
            "PHIFunctionLibrary_PHIFile_GetFileName")]
        public static string GetFileName(string filePath)
        {
            string errMsg, ret;

            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                // Combining with the project path does not change the file-name part. An input
                // ending in a separator gives "".
                ret = Path.GetFileName(filePath) ?? "";
                return ret;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.GetFileName",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return "";
            }
        }


        /// <summary>
        /// Returns the file name of the specified path string without the extension.
        /// </summary>
        /// <param name="filePath">The path string from which to obtain the file name and extension.</param>
        /// <returns>The string returned by GetFileName, minus the last period (.) and all characters following it.</returns>
        [PhiFunctionComments("string GetFileNameWithoutExtension(string filePath)",
            "PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension")]
        public static string GetFileNameWithoutExtension(string filePath)
        {
            string errMsg, ret;

            try
            {

                //Concat the project path.
                filePath = Path.Combine(Paths.ProjectPath, filePath);

                ret = Path.GetFileNameWithoutExtension(filePath) ?? "";
                return ret;
            }
            catch (Exception e)
            {
                errMsg = string.Format(
                    StringTable.SVFunction_Exception,
                    "SVFile.GetFileNameWithoutExtension",
                    e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, errMsg);
                return "";
            }
        }
    }
}
#nullable restore
