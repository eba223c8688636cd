/*
 * Exposes POST endpoints for file work on paths resolved under the project folder. One create
 * stream and one append writer live in static fields, shared by every request and guarded by one
 * lock. To write, call fileAppendText, then writeLine, then closeStreamWrite.
 */
using Microsoft.AspNetCore.Mvc;
using Kernel.Helpers;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class FileController : ControllerBase
    {
        [HttpPost("fileExists")]
        public bool FileExists([FromBody] FileModel model)
        {
            return System.IO.File.Exists(PathHelper.InFolder(Paths.ProjectPath, model.path));
        }

        /// <summary>
        /// These are static because each request gets a new controller instance, so the handles
        /// must outlive it.
        /// </summary>
        static System.IO.FileStream? fileStream;
        static System.IO.StreamWriter? streamWriter;
        static readonly object streamLock = new object();
        /// <summary>
        /// Any earlier stream is released first. File.Create then empties an existing file or makes
        /// a new one. If the path resolves to null, no stream is left open.
        /// </summary>
        [HttpPost("fileStreamCreate")]
        public void FileStreamCreate([FromBody] FileModel model)
        {
            lock (streamLock)
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                    fileStream.Close();
                    fileStream = null;
                }
                if (PathHelper.InFolder(Paths.ProjectPath, model.path) is string path)
                    fileStream = System.IO.File.Create(path);
            }
        }

        [HttpPost("closeFileStream")]
        public void CloseFileStream()
        {
            lock (streamLock)
            {
                if (fileStream == null)
                    return;
                fileStream.Close();
            }
        }

        /// <summary>
        /// Any earlier writer is replaced. File.AppendText keeps existing content and writes after
        /// it.
        /// </summary>
        [HttpPost("fileAppendText")]
        public void FileAppendText([FromBody] FileModel model)
        {
            lock (streamLock)
            {
                if (streamWriter != null)
                {
                    streamWriter.Dispose();
                    streamWriter.Close();
                    streamWriter = null;
                }
                if (PathHelper.InFolder(Paths.ProjectPath, model.path) is string path)
                    streamWriter = System.IO.File.AppendText(path);
            }
        }

        [HttpPost("writeLine")]
        public void WriteLine([FromBody] FileModel model)
        {
            lock (streamLock)
            {
                // Without an earlier fileAppendText call, the line is dropped without an error.
                if (streamWriter == null)
                    return;
                streamWriter.WriteLine(model.text);
            }
        }

        [HttpPost("closeStreamWrite")]
        public void CloseStreamWrite()
        {
            lock (streamLock)
            {
                if (streamWriter == null)
                    return;
                streamWriter.Close();
            }
        }
    }
}
