/*
 * Serves HTTP endpoints that check, read and write files, with each path resolved against the
 * project path by the path helper. There are two kinds of access. One-shot calls open, use and
 * release a file within one request. Stateful calls work on two streams held in static fields that
 * outlive a request. To write lines, a client calls fileAppendText, then writeLine any number of
 * times, then closeStreamWrite; fileStreamCreate and closeFileStream pair the same way for the
 * created file stream. Every use of either shared stream is done under one lock.
 */
using Microsoft.AspNetCore.Http.Headers;
using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Controllers
{

    [ApiController]
    [Route("[controller]")]
    public class FileController : ControllerBase
    {
        /// <summary>
        /// 文件是否存在
        /// </summary>
        [HttpPost("fileExists")]
        public bool FileExists([FromBody] Models.FileModel model)
        {
            return System.IO.File.Exists(Helpers.PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.path));
        }

        [HttpPost("fileStreamCreate")]
        public void FileStreamCreate([FromBody] Models.FileModel model)
        {
            // Any stream left from an earlier call is released before a new one replaces it, so
            // only one created file stream is held at a time; if the path does not resolve, the
            // field stays null.
            lock (_streamLock)
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                    fileStream.Close();
                    fileStream = null;
                }
                if (Helpers.PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.path) is string path)
                    fileStream = System.IO.File.Create(path);
            }
        }

        [HttpPost("closeFileStream")]
        public void CloseFileStream()
        {
            lock (_streamLock)
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        [HttpPost("fileAppendText")]
        public void FileAppendText([FromBody] Models.FileModel model)
        {
            // As in fileStreamCreate, the earlier writer is released first; File.AppendText opens
            // the file for appending and creates it if absent.
            lock (_streamLock)
            {
                if (_writeStream != null)
                {
                    _writeStream.Dispose();
                    _writeStream.Close();
                    _writeStream = null;
                }
                if (Helpers.PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.path) is string path)
                    _writeStream = System.IO.File.AppendText(path);
            }
        }

        [HttpPost("writeLine")]
        public void WriteLine([FromBody] Models.FileModel model)
        {
            lock (_streamLock)
            {
                // Lines sent before fileAppendText, or after its path failed to resolve, are
                // dropped and the caller gets no error.
                if (_writeStream == null)
                {
                    return;
                }
                _writeStream.WriteLine(model.text);
            }
        }

        [HttpPost("closeStreamWrite")]
        public void CloseStreamWrite()
        {
            lock (_streamLock)
            {
                if (_writeStream != null)
                {
                    _writeStream.Close();
                }
            }
        }

        /// <summary>
        /// 写文件
        /// </summary>
        [HttpPost("WriteFile")]
        public bool WriteFile([FromBody] Models.FileModel model)
        {
            bool result = false;
            // An unresolved path returns false without logging anything.
            if (Helpers.PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.path) is not string path)
                return result;
            try
            {                
                // This StreamWriter constructor overwrites any existing content of the file rather
                // than appending to it.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path))
                {
                    writer.Write(model.text);
                    result = true;
                }
            }
            catch (Exception e)
            {
                string message = string.Format(ConfigSuite.Internationalization.StringTable.Trend_SaveConfig_Exception,
                    e.Message);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                    Kernel.Messages.RuntimeSource.System, message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        [HttpPost("ReadFile")]
        public string ReadFile([FromBody] Models.FileModel model)
        {
            string message;
            string content;
            try
            {
                // A path that does not resolve and a missing file both log the no-file warning;
                // every failure returns an empty string, so the caller cannot tell an empty file
                // from an error.
                if (Helpers.PathHelper.InFolder(Kernel.Helpers.Paths.ProjectPath, model.path) is string path && System.IO.File.Exists(path))
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(path))
                    {
                        content = reader.ReadToEnd();
                    }
                    return content;
                }
                else
                {
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                        Kernel.Messages.RuntimeSource.System, ConfigSuite.Internationalization.StringTable.Trend_LoadConfig_NoFile);
                }
            }
            catch (Exception e)
            {
                message = string.Format(ConfigSuite.Internationalization.StringTable.Trend_LoadConfig_Exception,
                    e.Message);

                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                    Kernel.Messages.RuntimeSource.System, message);
            }
            return "";
        }

        /// <summary>
        /// Static so the streams persist between requests, because a controller instance lives only
        /// for one request; _streamLock guards both fields.
        /// </summary>
        static System.IO.FileStream? fileStream;
        static System.IO.StreamWriter? _writeStream;
        static readonly object _streamLock = new object();
    }
}
