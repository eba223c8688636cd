/*
 * Exposes file and directory operations as POST endpoints that mostly hand their work to
 * ZentaDex.Libs.SVFile. Each path taken from the request body is first passed through
 * PathHelper.InFolder with Paths.ProjectPath, and the library is called only when that yields a
 * non-null string. When it doesn't, the endpoint falls back to false, 0, an empty string or an
 * empty JSON list, or does nothing. The controller keeps no fields, so nothing is shared between
 * requests here. A separate endpoint reads a GIF's frame delays and adds them up into a play time.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using Kernel.Helpers;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
  /// <summary>
  /// The [controller] token drops the "Controller" suffix, so each action is reached at
  /// SVFile/&lt;name&gt;, for example SVFile/FileExists.
  /// </summary>
  [Route("[controller]")]
  [ApiController]
  public class SVFileController : ControllerBase
  {
    /// <summary>
    /// Returns false both when InFolder rejects the path and when the file is missing, so a caller
    /// can't tell these two cases apart.
    /// </summary>
    [HttpPost("FileExists")]
    public bool FileExists([FromBody] ReadWriteModel model) => PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path && ZentaDex.Libs.SVFile.FileExists(path);
    [HttpPost("Open")]
    public bool Open([FromBody] ReadWriteModel model) => PathHelper.InFolder(Paths.ProjectPath, model.PathName) is string path && ZentaDex.Libs.SVFile.Open(path, model.Overwrite);
    /// <summary>
    /// No path comes from the request, so the count depends only on what SVFile itself works on;
    /// the same holds for ReadBuffer, ReadLine, Write and WriteLine.
    /// </summary>
    [HttpPost("LineCount")]
    public int LineCount() => ZentaDex.Libs.SVFile.LineCount();
    /// <summary>
    /// A rejected path gives 0, which looks the same as an empty file.
    /// </summary>
    [HttpPost("LineCount2")]
    public int LineCount2([FromBody] ReadWriteModel model) => PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path ? ZentaDex.Libs.SVFile.LineCount(path) : 0;
    [HttpPost("ReadBuffer")]
    public string ReadBuffer() => ZentaDex.Libs.SVFile.ReadBuffer();
    /// <summary>
    /// A rejected path gives "", which looks the same as an empty file.
    /// </summary>
    [HttpPost("ReadBuffer2")]

    public string ReadBuffer2([FromBody] ReadWriteModel model) => PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path ? ZentaDex.Libs.SVFile.ReadBuffer(path) : "";
    [HttpPost("ReadLine")]
    public string ReadLine([FromBody] ReadWriteModel model) => ZentaDex.Libs.SVFile.ReadLine(model.Line);
    [HttpPost("ReadLine2")]
    public string ReadLine2([FromBody] ReadWriteModel model) => PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path ? ZentaDex.Libs.SVFile.ReadLine(path, model.Line) : "";
    [HttpPost("ReadAllLines")]
    public string ReadAllLines([FromBody] ReadWriteModel model)
    {
      string[] readAllLines;

      // A rejected path or a missing file leaves an empty array, so the client gets an empty JSON
      // list rather than an error.
      if (PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path && System.IO.File.Exists(path))
        readAllLines = System.IO.File.ReadAllLines(path);
      else
        readAllLines = new string[0];

      for (int iCount = 0; iCount < readAllLines.Length; iCount++)
      {
        if (readAllLines[iCount] == null)
        {
          readAllLines[iCount] = "";
        }
      }

      // The lines go back as one JSON string, not as a typed array, so the client must parse it.
      return JsonHelper.ConvertToJsonString(readAllLines);
    }
    [HttpPost("Write")]
    public void Write([FromBody] ReadWriteModel model) => ZentaDex.Libs.SVFile.Write(model.Text);
    /// <summary>
    /// The method returns void, so a rejected path is dropped with no signal to the client; the
    /// other void variants below behave the same way.
    /// </summary>
    [HttpPost("Write2")]
    public void Write2([FromBody] ReadWriteModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path) ZentaDex.Libs.SVFile.Write(path, model.Text); }

    [HttpPost("WriteLine")]
    public void WriteLine([FromBody] ReadWriteModel model) => ZentaDex.Libs.SVFile.WriteLine(model.Text);
    [HttpPost("WriteLine2")]
    public void WriteLine2([FromBody] ReadWriteModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.FilePath) is string path) ZentaDex.Libs.SVFile.WriteLine(path, model.Text); }
    [HttpPost("Create")]
    public void Create([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path) ZentaDex.Libs.SVFile.Create(path); }
    /// <summary>
    /// success starts false and only the library's ref argument can set it, so a rejected path
    /// returns false without touching the file system.
    /// </summary>
    [HttpPost("Create2")]
    public bool Create2([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
        ZentaDex.Libs.SVFile.Create(path, ref success);
      return success;
    }
    [HttpPost("DeleteFile")]
    public void DeleteFile([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path) ZentaDex.Libs.SVFile.Delete(path); }
    [HttpPost("DeleteFile2")]
    public bool DeleteFile2([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
        ZentaDex.Libs.SVFile.Delete(path, ref success);

      return success;
    }
    [HttpPost("CopyFile")]
    public void CopyFile([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string path) ZentaDex.Libs.SVFile.Copy(path, false); }
    [HttpPost("CopyFile2")]
    public void CopyFile2([FromBody] FileInfoModel model)
    {
      if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is not string source)
        return;
      // Param does double duty. If it parses as a bool after lowercasing and trimming (for example
      // " TRUE " becomes "true", so overwrite is true), it is the overwrite flag for the
      // single-source Copy. Otherwise it is taken as a destination path, which must also pass
      // InFolder, and the copy runs with overwrite false. A Param that is neither leads to no
      // copy.
      if (bool.TryParse(model.Param.ToLower().Trim(), out bool overwrite))
        ZentaDex.Libs.SVFile.Copy(source, overwrite); 
      else if (PathHelper.InFolder(Paths.ProjectPath, model.Param) is string dest)
        ZentaDex.Libs.SVFile.Copy(source, dest, false);
    }
    /// <summary>
    /// Both source and destination must pass InFolder; if either fails, nothing is copied.
    /// </summary>
    [HttpPost("CopyFile3")]
    public void CopyFile3([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest) ZentaDex.Libs.SVFile.Copy(source, dest, model.Overwrite); }
    [HttpPost("CopyFile4")]
    public bool CopyFile4([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest)
        ZentaDex.Libs.SVFile.Copy(source, dest, model.Overwrite, ref success);
      return success;
    }
    [HttpPost("Move")]
    public void Move([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string path) ZentaDex.Libs.SVFile.Move(path); }
    [HttpPost("Move2")]
    public void Move2([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest) ZentaDex.Libs.SVFile.Move(source, dest); }
    [HttpPost("Move3")]
    public bool Move3([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.SourceFileName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestFileName) is string dest)
        ZentaDex.Libs.SVFile.Move(source, dest, ref success);
      return success;
    }
    [HttpPost("CreateDirectory")]
    public void CreateDirectory([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path) ZentaDex.Libs.SVFile.CreateDirectory(path); }
    [HttpPost("CreateDirectory2")]
    public bool CreateDirectory2([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
        ZentaDex.Libs.SVFile.CreateDirectory(path, ref success);
      return success;
    }
    [HttpPost("DeleteDirectory")]
    public void DeleteDirectory([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path) ZentaDex.Libs.SVFile.DeleteDirectory(path); }
    [HttpPost("DeleteDirectory2")]
    public bool DeleteDirectory2([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
        ZentaDex.Libs.SVFile.DeleteDirectory(path, ref success);
      return success;
    }
    /// <summary>
    /// DeleteSub from the body decides whether subdirectories go too; DeleteDirectory4 does the
    /// same and also reports success.
    /// </summary>
    [HttpPost("DeleteDirectory3")]
    public void DeleteDirectory3([FromBody] FileInfoModel model) { if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path) ZentaDex.Libs.SVFile.DeleteDirectory(path, model.DeleteSub); }
    [HttpPost("DeleteDirectory4")]
    public bool DeleteDirectory4([FromBody] FileInfoModel model)
    {
      bool success = false;
      if (PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path)
        ZentaDex.Libs.SVFile.DeleteDirectory(path, model.DeleteSub, ref success);
      return success;
    }
    [HttpPost("DirectoryExists")]
    public bool DirectoryExists([FromBody] FileInfoModel model) => PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path && ZentaDex.Libs.SVFile.DirectoryExists(path);
    /// <summary>
    /// A rejected path serializes an empty array, so the client always gets a JSON list.
    /// </summary>
    [HttpPost("GetDirectories")]
    public string GetDirectories([FromBody] FileInfoModel model) => JsonHelper.ConvertToJsonString(PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path ? ZentaDex.Libs.SVFile.GetDirectories(path) : new string[0]);
    [HttpPost("GetFiles")]
    public string GetFiles([FromBody] FileInfoModel model) => JsonHelper.ConvertToJsonString(PathHelper.InFolder(Paths.ProjectPath, model.Path) is string path ? ZentaDex.Libs.SVFile.GetFiles(path) : new string[0]);
    [HttpPost("GetDirectoryRoot")]
    public string GetDirectoryRoot([FromBody] FileInfoModel model) => ZentaDex.Libs.SVFile.GetDirectoryRoot(model.Path);
    /// <summary>
    /// The &amp;&amp; chain short-circuits, so the move runs only when both paths pass, and the
    /// result is true only if the library also reports success.
    /// </summary>
    [HttpPost("MoveDirectory")]
    public bool MoveDirectory([FromBody] FileInfoModel model) => PathHelper.InFolder(Paths.ProjectPath, model.SourceDirName) is string source && PathHelper.InFolder(Paths.ProjectPath, model.DestDirName) is string dest && ZentaDex.Libs.SVFile.MoveDirectory(source, dest);
    [HttpPost("GetFileName")]
    public string GetFileName([FromBody] FileInfoModel model) => ZentaDex.Libs.SVFile.GetFileName(model.Path);
    [HttpPost("GetFileNameWithoutExtension")]
    public string GetFileNameWithoutExtension([FromBody] FileInfoModel model) => ZentaDex.Libs.SVFile.GetFileNameWithoutExtension(model.Path);
    /// <summary>
    /// Passes null as the filter, while FindFilesName2 passes model.Filter; both fall back to an
    /// empty list when the folder is rejected.
    /// </summary>
    [HttpPost("FindFilesName")]
    public string FindFilesName([FromBody] FileInfoModel model) => JsonHelper.ConvertToJsonString(PathHelper.InFolder(Paths.ProjectPath, model.FolderPath) is string path ? ZentaDex.Libs.SVFile.FindFilesName(path, null) : new List<string>());
    [HttpPost("FindFilesName2")]
    public string FindFilesName2([FromBody] FileInfoModel model) => JsonHelper.ConvertToJsonString(PathHelper.InFolder(Paths.ProjectPath, model.FolderPath) is string path ? ZentaDex.Libs.SVFile.FindFilesName(path, model.Filter) : new List<string>());
    /// <summary>
    /// Gives the GIF's total play time in milliseconds, or 0 when the name is null, doesn't end in
    /// lowercase ".gif", can't be found, or isn't an animated GIF.
    /// </summary>
    [HttpPost("GetGifPlayTime")]
    public int GetGifPlayTime([FromBody] GifPlayTimeModel model)
    {
      string file;
      TimeSpan timeSpan;
      System.Drawing.Image GifImage;

      file = model.GifFilePath;
      if (file == null)
        return 0;
      if (!file.EndsWith(".gif"))
        return 0;
      // A path that doesn't exist as given is tried again under DefaultWebFolder + "\Images\", so
      // a bare name like "a.gif" resolves inside that folder.
      if (!System.IO.File.Exists(file))
        file = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder + "\\Images\\" + file;
      if (!System.IO.File.Exists(file))
        return 0;
      timeSpan = new TimeSpan(0);

      // FromFile is called before try, so if loading throws there is no image yet for the finally
      // block to dispose.
      GifImage = System.Drawing.Image.FromFile(file);
      try
      {
        // A still GIF or an image whose RawFormat isn't GIF skips the loop, so timeSpan stays at
        // zero and 0 is returned.
        if (GifImage.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif) && System.Drawing.ImageAnimator.CanAnimate(GifImage))
        {
          Int32 frameCounts;
          Int32 delayOffset, frameDelay;
          Int32 tmpFrameDelay;

          System.Drawing.Imaging.FrameDimension frameDimension;

          // Only the first frame dimension is used, and its frame count sets how many delay values
          // are read.
          frameDimension = new System.Drawing.Imaging.FrameDimension(GifImage.FrameDimensionsList[0]);
          frameCounts = GifImage.GetFrameCount(frameDimension);
          delayOffset = 0;
          frameDelay = 0;

          tmpFrameDelay = 0;
          foreach (int active_frame in Enumerable.Range(0, frameCounts))
          {
            GifImage.SelectActiveFrame(frameDimension, active_frame);
            // Property 0x5100 is read as consecutive 32-bit integers, with delayOffset moving 4
            // bytes per frame; each value is multiplied by 10 to get milliseconds.
            tmpFrameDelay = BitConverter.ToInt32(GifImage.GetPropertyItem(0x5100).Value, delayOffset) * 10;
            // Delays under 100 ms count as 100. For example, raw values 5 and 20 become 50 and 200
            // ms, the first is raised to 100, and the total is 300 ms.
            frameDelay += tmpFrameDelay < 100 ? 100 : tmpFrameDelay;
            delayOffset += 4;
          }
          timeSpan = TimeSpan.FromMilliseconds(frameDelay);
        }
      }   
      finally
      {
        // Disposing in finally releases the image even when reading a property throws partway
        // through the frames.
        if (GifImage is not null)
        {
          GifImage.Dispose();
        }
      }

      // TotalMilliseconds is a double, and the cast truncates it to a whole int.
      return (int)timeSpan.TotalMilliseconds;
    }
  }
}
