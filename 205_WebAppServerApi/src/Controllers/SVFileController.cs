using ZentaDex.Libs;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using WebAppServerApi.Helpers;
using ConfigSuite.ProjectSettings;
using WebAppServerApi.Models;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// Exposes SVFile operations as POST endpoints. Numbered variants call other SVFile overloads,
    /// and the bool-returning ones pass back the out flag that SVFile sets.
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class SVFileController : ControllerBase
    {
        [HttpPost("FileExists")]
        public bool FileExists([FromBody] ReadWriteModel model)
        {
            return SVFile.FileExists(model.FilePath);
        }
        [HttpPost("Open")]
        public bool Open([FromBody] ReadWriteModel model)
        {
            return SVFile.Open(model.PathName, model.Overwrite);
        }
        [HttpPost("LineCount")]
        public int LineCount()
        {
            return SVFile.LineCount();
        }
        [HttpPost("LineCount2")]
        public int LineCount2([FromBody] ReadWriteModel model)
        {
            return SVFile.LineCount(model.FilePath);
        }
        [HttpPost("ReadBuffer")]
        public string ReadBuffer()
        {
            return SVFile.ReadBuffer();
        }
        [HttpPost("ReadBuffer2")]
        public string ReadBuffer2([FromBody] ReadWriteModel model)
        {
            return SVFile.ReadBuffer(model.FilePath);
        }        
        [HttpPost("ReadLine")]
        public string ReadLine([FromBody] ReadWriteModel model)
        {
            return SVFile.ReadLine(model.Line);
        }
        [HttpPost("ReadLine2")]
        public string ReadLine2([FromBody] ReadWriteModel model)
        {
            return SVFile.ReadLine(model.FilePath, model.Line);
        }
        [HttpPost("ReadAllLines")]
        public string ReadAllLines([FromBody] ReadWriteModel model)
        {
            string[] dataValuesString = new string[] { };

            // A missing file yields an empty JSON array, not an error.
            if (System.IO.File.Exists(model.FilePath))
            {
                dataValuesString = System.IO.File.ReadAllLines(model.FilePath);

                for (int i = 0; i < dataValuesString.Length; i++)
                {
                    // Null entries become empty strings so the JSON array holds only strings.
                    if (dataValuesString[i] != null)
                        continue;

                    dataValuesString[i] = "";
                }

                return (JsonHelper.ConvertToJsonString(dataValuesString));
            }

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("Write")]
        public void Write([FromBody] ReadWriteModel model)
        {
            SVFile.Write(model.Text);
        }
        [HttpPost("Write2")]
        public void Write2([FromBody] ReadWriteModel model)
        {
            SVFile.Write(model.FilePath, model.Text);
        }
        [HttpPost("WriteLine")]
        public void WriteLine([FromBody] ReadWriteModel model)
        {
            SVFile.WriteLine(model.Text);
        }
        [HttpPost("WriteLine2")]
        public void WriteLine2([FromBody] ReadWriteModel model)
        {
            SVFile.WriteLine(model.FilePath, model.Text);
        }
        [HttpPost("Create")]
        public void Create([FromBody] FileInfoModel model)
        {
            SVFile.Create(model.Path);
        }
        [HttpPost("Create2")]
        public bool Create2([FromBody] FileInfoModel model)
        {
            // false is only the starting value. The result is whatever SVFile writes to the out
            // flag.
            bool ret = false;

            SVFile.Create(model.Path, out ret);

            return (ret);
        }
        [HttpPost("DeleteFile")]
        public void DeleteFile([FromBody] FileInfoModel model)
        {
            SVFile.Delete(model.Path);
        }
        [HttpPost("DeleteFile2")]
        public bool DeleteFile2([FromBody] FileInfoModel model)
        {
            bool ret = false;

            SVFile.Delete(model.Path, out ret);

            return (ret);
        }
        [HttpPost("CopyFile")]
        public void CopyFile([FromBody] FileInfoModel model)
        {
            // Always passes false as the second argument; CopyFile2 lets the caller choose it.
            SVFile.Copy(model.SourceFileName, false);
        }
        [HttpPost("CopyFile2")]
        public void CopyFile2([FromBody] FileInfoModel model)
        {
            bool b;

            // Param is either a boolean or a destination name. "true"/"false" selects the overload
            // that takes a flag, and any other text is copied to as a destination without
            // overwriting. A null Param throws before either call.
            if (bool.TryParse(model.Param.ToLower().Trim(), out b))
            {
                SVFile.Copy(model.SourceFileName, b);
                return;
            }

            SVFile.Copy(model.SourceFileName, model.Param, false);
        }
        [HttpPost("CopyFile3")]
        public void CopyFile3([FromBody] FileInfoModel model)
        {
            SVFile.Copy(model.SourceFileName, model.DestFileName, model.Overwrite);
        }
        [HttpPost("CopyFile4")]
        public bool CopyFile4([FromBody] FileInfoModel model)
        {
            bool ret = false;

            SVFile.Copy(model.SourceFileName, model.DestFileName, model.Overwrite, out ret);

            return (ret);
        }
        [HttpPost("Move")]
        public void Move([FromBody] FileInfoModel model)
        {
            // Only the destination is passed; the source is not taken from the request.
            SVFile.Move(model.DestFileName);
        }
        [HttpPost("Move2")]
        public void Move2([FromBody] FileInfoModel model)
        {
            SVFile.Move(model.SourceFileName, model.DestFileName);
        }
        [HttpPost("Move3")]
        public bool Move3([FromBody] FileInfoModel model)
        {
            bool ret = false;

            SVFile.Move(model.SourceFileName, model.DestFileName, out ret);

            return (ret); 
        }
        [HttpPost("CreateDirectory")]
        public void CreateDirectory([FromBody] FileInfoModel model)
        {
            SVFile.CreateDirectory(model.Path);
        }
        [HttpPost("CreateDirectory2")]
        public bool CreateDirectory2([FromBody] FileInfoModel model)
        {
            bool ret = false;

            SVFile.CreateDirectory(model.Path, out ret);

            return (ret);
        }
        [HttpPost("DeleteDirectory")]
        public void DeleteDirectory([FromBody] FileInfoModel model)
        {
            SVFile.DeleteDirectory(model.Path);
        }
        [HttpPost("DeleteDirectory2")]
        public bool DeleteDirectory2([FromBody] FileInfoModel model)
        {
            bool ret = false;

            SVFile.DeleteDirectory(model.Path, out ret);

            return (ret);
        }
        [HttpPost("DeleteDirectory3")]
        public void DeleteDirectory3([FromBody] FileInfoModel model)
        {
            SVFile.DeleteDirectory(model.Path, model.DeleteSub);
        }
        [HttpPost("DeleteDirectory4")]
        public bool DeleteDirectory4([FromBody] FileInfoModel model)
        {
            bool ret = false;

            SVFile.DeleteDirectory(model.Path, model.DeleteSub, out ret);

            return (ret);
        }
        [HttpPost("DirectoryExists")]
        public bool DirectoryExists([FromBody] FileInfoModel model)
        {
            return SVFile.DirectoryExists(model.Path);
        }
        [HttpPost("GetDirectories")]
        public string GetDirectories([FromBody] FileInfoModel model)
        {
            string[] dataValuesString;

            dataValuesString = SVFile.GetDirectories(model.Path);

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("GetFiles")]
        public string GetFiles([FromBody] FileInfoModel model)
        {
            string[] dataValuesString;

            dataValuesString = SVFile.GetFiles(model.Path);

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("GetDirectoryRoot")]
        public string GetDirectoryRoot([FromBody] FileInfoModel model)
        {
            return SVFile.GetDirectoryRoot(model.Path);
        }
        [HttpPost("MoveDirectory")]
        public bool MoveDirectory([FromBody] FileInfoModel model)
        {
            return SVFile.MoveDirectory(model.SourceDirName, model.DestDirName);
        }
        [HttpPost("GetFileName")]
        public string GetFileName([FromBody] FileInfoModel model)
        {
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

            dataValuesString = SVFile.FindFilesName(model.FolderPath);

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("FindFilesName2")]
        public string FindFilesName2([FromBody] FileInfoModel model)
        {
            List<string> dataValuesString;

            dataValuesString = SVFile.FindFilesName(model.FolderPath, model.Filter);

            return (JsonHelper.ConvertToJsonString(dataValuesString));
        }
        [HttpPost("GetGifPlayTime")]
        public int GetGifPlayTime([FromBody] GifPlayTimeModel model)
        {
            Image gifImage = null;
            string imagePath = model.GifFilePath;
            int result = 0;

            if (imagePath == null)
                return 0;

            // EndsWith here is case-sensitive, so a name ending ".GIF" returns 0.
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
                    // A path that is not found is retried under the web folder's Images directory.
                    // If imagePath is rooted, Path.Combine returns it unchanged and the retry
                    // finds nothing new.
                    imagePath = System.IO.Path.Combine(ProjectSettingsHandler.DefaultWebFolder, "Images", imagePath);
                    if (!System.IO.File.Exists(imagePath))
                        return 0;
                }

                result = 0;
            }


            // Exceptions from Image.FromFile (missing or undecodable file) are not caught here and
            // reach the caller. The finally only releases the image.
            try
            {
                gifImage = Image.FromFile(imagePath);

                // The ".gif" suffix says nothing about the content, so the decoded format is
                // checked too. Any other format returns 0.
                if (!gifImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                    return 0;                

                // A single-frame image has no play time, so it returns 0.
                if (!System.Drawing.ImageAnimator.CanAnimate(gifImage))
                {
                    return 0;
                }

                // A GIF without property 20736 returns 0 rather than throwing from
                // GetPropertyItem.
                if (!gifImage.PropertyIdList.Contains(20736))
                    return 0;

                System.Drawing.Imaging.PropertyItem item = gifImage.GetPropertyItem(20736);
                byte[] times = item.Value;

                // Each frame takes 4 bytes of the property value. Leftover bytes that don't fill a
                // whole group are ignored, so 14 bytes still give 3 frames.
                int frameCount = times.Length / 4;

                int total = 0;
                for (int i = 0; i < frameCount; i++)
                {
                    // BitConverter reads in the machine's byte order, so the values are correct
                    // only when that order matches the stored bytes.
                    int duration = BitConverter.ToInt32(times, i * 4);
                    total += duration;
                }

                // Worked example: frame values 5, 5 and 10 give a total of 20, so 200 is returned.
                // The sum is a plain int, so a very large total can wrap around.
                result = total * 10;

                return (result);

            }
            finally
            {
                // Disposing also on the early returns matters because Image.FromFile keeps the
                // file open until the image is disposed.
                if (gifImage != null)
                {
                    gifImage.Dispose();
                }
            }
        }

    }
}
