/*
 * Exposes SVFile's file and directory operations as POST endpoints under the controller route,
 * mostly passing request model fields through and returning SVFile's result. Most request paths
 * first go through PathHelper.InFolder against Paths.ProjectPath; when that yields no string, the
 * SVFile call is skipped and the endpoint returns a default such as false, 0, an empty string or
 * an empty JSON array. Many actions come in numbered variants that add a request path, an
 * overwrite or recursion flag, or an out success result. Array and list results are serialized by
 * JsonHelper into a string, and GetGifPlayTime separately totals a GIF's per-frame values through
 * System.Drawing.
 */
using ZentaDex.Libs;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using WebAppServerApi.Helpers;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using WebAppServerApi.Models;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class SVFileController : ControllerBase
    {
        [HttpPost("FileExists")]
        public bool FileExists([FromBody] ReadWriteModel model)
        {
            // The && short-circuits, so SVFile.FileExists runs only when InFolder returned a
            // string; otherwise the answer is false.
            return PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path && SVFile.FileExists(path);
        }
        [HttpPost("Open")]
        public bool Open([FromBody] ReadWriteModel model)
        {
            // Open reads model.PathName, not FilePath as its siblings do, so clients must fill
            // that field; Overwrite is forwarded unchanged.
            return PathHelper.InFolder(Paths.ProjectPath, model.PathName) is string path && SVFile.Open(path, model.Overwrite);
        }
        [HttpPost("LineCount")]
        public int LineCount()
        {
            // No path is passed here, so the file counted is whatever SVFile holds between calls
            // rather than one named by this request; LineCount2 is the per-request form.
            return SVFile.LineCount();
        }
        [HttpPost("LineCount2")]
        public int LineCount2([FromBody] ReadWriteModel model)
        {
            // A rejected path yields 0, which a caller cannot tell apart from an empty file.
            return PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path ? SVFile.LineCount(path) : 0;
        }
        [HttpPost("ReadBuffer")]
        public string ReadBuffer()
        {
            // Like LineCount, this reads from SVFile's own current file, not from a path in the
            // request.
            return SVFile.ReadBuffer();
        }
        [HttpPost("ReadBuffer2")]
        public string ReadBuffer2([FromBody] ReadWriteModel model)
        {
            // A rejected path returns "", the same answer an empty file would give.
            return PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path ? SVFile.ReadBuffer(path) : "";
        }        
        [HttpPost("ReadLine")]
        public string ReadLine([FromBody] ReadWriteModel model)
        {
            // model.Line is forwarded unchecked, so any range handling is left to SVFile.ReadLine.
            return SVFile.ReadLine(model.Line);
        }
        [HttpPost("ReadLine2")]
        public string ReadLine2([FromBody] ReadWriteModel model)
        {
            return PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path ? SVFile.ReadLine(path, model.Line) : "";
        }
        [HttpPost("ReadAllLines")]
        public string ReadAllLines([FromBody] ReadWriteModel model)
        {
            string[] dataValuesString = new string[] { };

            // Both conditions must hold; a rejected path or a missing file falls through to the
            // empty-array result below.
            if (PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path && System.IO.File.Exists(path))
            {
                dataValuesString = System.IO.File.ReadAllLines(path);

                for (int i = 0; i < dataValuesString.Length; i++)
                {
                    if (dataValuesString[i] != null)
                        continue;

                    dataValuesString[i] = "";
                }

                // The result is a JSON string array with one element per line of the file.
                return (JsonHelper.ConvertToJsonString(dataValuesString));
            }

            // Reached when the path was rejected or the file does not exist, and serializes the
            // empty array set above.
            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("Write")]
        public void Write([FromBody] ReadWriteModel model)
        {
            // Writes model.Text through SVFile's current file, since no path is given; Write2 is
            // the per-request form.
            SVFile.Write(model.Text);
        }
        [HttpPost("Write2")]
        public void Write2([FromBody] ReadWriteModel model)
        {
            // The action returns nothing, so a rejected path is silently ignored and the caller
            // cannot tell it from success.
            if (PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path)
                SVFile.Write(path, model.Text);
        }
        [HttpPost("WriteLine")]
        public void WriteLine([FromBody] ReadWriteModel model)
        {
            // Same pathless pattern as Write, forwarding only model.Text.
            SVFile.WriteLine(model.Text);
        }
        [HttpPost("WriteLine2")]
        public void WriteLine2([FromBody] ReadWriteModel model)
        {
            if (PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path)
                SVFile.WriteLine(path, model.Text);
        }
        [HttpPost("Create")]
        public void Create([FromBody] FileInfoModel model)
        {
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.Create(path);
        }
        [HttpPost("Create2")]
        public bool Create2([FromBody] FileInfoModel model)
        {
            // ret starts false, so a rejected path returns false without SVFile.Create being
            // called; otherwise SVFile sets it through the out parameter.
            bool ret = false;

            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.Create(path, out ret);

            return (ret);
        }
        [HttpPost("DeleteFile")]
        public void DeleteFile([FromBody] FileInfoModel model)
        {
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.Delete(path);
        }
        [HttpPost("DeleteFile2")]
        public bool DeleteFile2([FromBody] FileInfoModel model)
        {
            // As in Create2, false is returned both for a rejected path and for a failed delete.
            bool ret = false;

            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.Delete(path, out ret);

            return (ret);
        }
        [HttpPost("CopyFile")]
        public void CopyFile([FromBody] FileInfoModel model)
        {
            // The one-argument copy is told not to overwrite; CopyFile2 lets the caller choose.
            if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string path)
                SVFile.Copy(path, false);
        }
        [HttpPost("CopyFile2")]
        public void CopyFile2([FromBody] FileInfoModel model)
        {
            bool b;

            // Param has two meanings. If it parses as a bool after lower-casing and trimming, for
            // example " True " becomes true, it is the overwrite flag for the one-argument copy.
            // Otherwise it is taken as a destination path. Param must not be null, since ToLower
            // runs before any check.
            if (bool.TryParse(model.Param.ToLower().Trim(), out b))
            {
                if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string path)
                    SVFile.Copy(path, b);
                // Returning here keeps a boolean Param from also being tried as a destination path
                // below.
                return;
            }

            // Here Param, for example "backup/a.txt", is the destination; both paths must pass
            // InFolder, and the copy never overwrites.
            if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.Param) is string dest)
                SVFile.Copy(source, dest, false);
        }
        [HttpPost("CopyFile3")]
        public void CopyFile3([FromBody] FileInfoModel model)
        {
            // Both source and destination must pass InFolder before anything is copied; Overwrite
            // comes from the model.
            if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest)
                SVFile.Copy(source, dest, model.Overwrite);
        }
        [HttpPost("CopyFile4")]
        public bool CopyFile4([FromBody] FileInfoModel model)
        {
            bool ret = false;

            // ret stays false when either path is rejected, so the result covers both rejection
            // and a failed copy.
            if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest)
                SVFile.Copy(source, dest, model.Overwrite, out ret);

            return (ret);
        }
        [HttpPost("Move")]
        public void Move([FromBody] FileInfoModel model)
        {
            // Only DestFileName is read and handed to the one-argument SVFile.Move.
            if (PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string path)
                SVFile.Move(path);
        }
        [HttpPost("Move2")]
        public void Move2([FromBody] FileInfoModel model)
        {
            if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest)
                SVFile.Move(source, dest);
        }
        [HttpPost("Move3")]
        public bool Move3([FromBody] FileInfoModel model)
        {
            bool ret = false;

            // Both paths must be accepted; ret reports SVFile's outcome and otherwise stays false.
            if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest)
                SVFile.Move(source, dest, out ret);

            return (ret); 
        }
        [HttpPost("CreateDirectory")]
        public void CreateDirectory([FromBody] FileInfoModel model)
        {
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.CreateDirectory(path);
        }
        [HttpPost("CreateDirectory2")]
        public bool CreateDirectory2([FromBody] FileInfoModel model)
        {
            bool ret = false;

            // A rejected path leaves ret false, matching a failed creation.
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.CreateDirectory(path, out ret);

            return (ret);
        }
        [HttpPost("DeleteDirectory")]
        public void DeleteDirectory([FromBody] FileInfoModel model)
        {
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.DeleteDirectory(path);
        }
        [HttpPost("DeleteDirectory2")]
        public bool DeleteDirectory2([FromBody] FileInfoModel model)
        {
            bool ret = false;

            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.DeleteDirectory(path, out ret);

            return (ret);
        }
        [HttpPost("DeleteDirectory3")]
        public void DeleteDirectory3([FromBody] FileInfoModel model)
        {
            // DeleteSub is forwarded as the recursion flag; DeleteDirectory and DeleteDirectory2
            // pass no such flag.
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.DeleteDirectory(path, model.DeleteSub);
        }
        [HttpPost("DeleteDirectory4")]
        public bool DeleteDirectory4([FromBody] FileInfoModel model)
        {
            bool ret = false;

            // Combines the DeleteSub flag with an out result; ret stays false when the path is
            // rejected.
            if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
                SVFile.DeleteDirectory(path, model.DeleteSub, out ret);

            return (ret);
        }
        [HttpPost("DirectoryExists")]
        public bool DirectoryExists([FromBody] FileInfoModel model)
        {
            return PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path && SVFile.DirectoryExists(path);
        }
        [HttpPost("GetDirectories")]
        public string GetDirectories([FromBody] FileInfoModel model)
        {
            string[] dataValuesString;

            // A rejected path serializes an empty array instead of calling SVFile.
            dataValuesString = PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path ? SVFile.GetDirectories(path) : new string[] { };

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("GetFiles")]
        public string GetFiles([FromBody] FileInfoModel model)
        {
            string[] dataValuesString;

            dataValuesString = PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path ? SVFile.GetFiles(path) : new string[] { };

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("GetDirectoryRoot")]
        public string GetDirectoryRoot([FromBody] FileInfoModel model)
        {
            // model.Path is handed to SVFile directly here, with no InFolder step.
            return SVFile.GetDirectoryRoot(model.Path);
        }
        [HttpPost("MoveDirectory")]
        public bool MoveDirectory([FromBody] FileInfoModel model)
        {
            // All three conditions short-circuit in order, so SVFile.MoveDirectory runs only when
            // both source and destination were accepted.
            return PathHelper.InFolder(Paths.ProjectPath, model.SourceDirName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestDirName) is string dest && SVFile.MoveDirectory(source, dest);
        }
        [HttpPost("GetFileName")]
        public string GetFileName([FromBody] FileInfoModel model)
        {
            // As with GetDirectoryRoot, the path goes straight to SVFile without InFolder.
            return SVFile.GetFileName(model.Path);
        }
        [HttpPost("GetFileNameWithoutExtension")]
        public string GetFileNameWithoutExtension([FromBody] FileInfoModel model)
        {
            return SVFile.GetFileNameWithoutExtension(model.Path);
        }
        [HttpPost("FindFilesName")]
        public string FindFilesName([FromBody] FileInfoModel model)
        {
            List<string> dataValuesString;

            // The folder path comes from FolderPath, not Path, and a rejection gives an empty
            // list.
            dataValuesString = PathHelper.InFolder(Paths.ProjectPath, model.FolderPath) is string path ? SVFile.FindFilesName(path) : new List<string>();

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("FindFilesName2")]
        public string FindFilesName2([FromBody] FileInfoModel model)
        {
            List<string> dataValuesString;

            // model.Filter is forwarded unchanged to the two-argument FindFilesName.
            dataValuesString = PathHelper.InFolder(Paths.ProjectPath, model.FolderPath) is string path ? SVFile.FindFilesName(path, model.Filter) : new List<string>();

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        /// <summary>
        /// Returns a GIF's total play time as an int, or 0 when the path is null, does not end in
        /// ".gif", cannot be found, or the image is not an animated GIF carrying property 20736.
        /// </summary>
        [HttpPost("GetGifPlayTime")]
        public int GetGifPlayTime([FromBody] GifPlayTimeModel model)
        {
            Image gifImage = null;
            string imagePath = model.GifFilePath;
            int result = 0;

            if (imagePath == null)
                return 0;

            // EndsWith is case-sensitive here, so "clip.GIF" returns 0.
            if (!imagePath.EndsWith(".gif"))
            {
                return 0;
            }
            else if (System.IO.File.Exists(imagePath))
            {                
                result = 0;
            }
            else
            {
                if(!System.IO.File.Exists(imagePath))
                {
                    // A path that does not exist as given is retried under
                    // DefaultWebFolder/Images; if imagePath is rooted, Path.Combine returns it
                    // unchanged.
                    imagePath = System.IO.Path.Combine(ProjectSettingsHandler.DefaultWebFolder, "Images", imagePath);
                    if (!System.IO.File.Exists(imagePath))
                        return 0;
                }

                result = 0;
            }


            try
            {
                gifImage = Image.FromFile(imagePath);

                // The extension alone is not trusted; the decoded format must also be GIF.
                if (!gifImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    return 0;                

                // Single-frame GIFs fail CanAnimate and return 0.
                if (!System.Drawing.ImageAnimator.CanAnimate(gifImage))
                {
                    return 0;
                }

                if (!gifImage.PropertyIdList.Contains(20736))
                    return 0;

                System.Drawing.Imaging.PropertyItem item = gifImage.GetPropertyItem(20736);
                byte[] times = item.Value;

                // Each frame takes four bytes, and any leftover bytes beyond a multiple of four
                // are ignored.
                int frameCount = times.Length / 4;

                int total = 0;
                for (int i = 0; i < frameCount; i++)
                {
                    // BitConverter reads each four-byte value in the machine's byte order.
                    int duration = BitConverter.ToInt32(times, i * 4);
                    total += duration;
                }

                // Frame values of 10, 10 and 30 sum to 50, giving a result of 500.
                result = total * 10;

                return (result);

            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so the loaded
                // image is always released.
                if (gifImage != null)
                {
                    gifImage.Dispose();
                }
            }
        }

    }
}
