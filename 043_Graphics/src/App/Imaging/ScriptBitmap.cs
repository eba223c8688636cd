/*
 * Wraps a GBitmap so scripts can read and change its image source and control its playback. The
 * Source getter returns the selected runtime source for dynamic images and the stored file
 * otherwise. The setter checks a new file path against the image library folder, a fixed extension
 * list, file existence and the current value. It stores a path relative to that library only when
 * every check passes, and otherwise logs an error and leaves the image unchanged. Play, Pause,
 * Restart and Reload forward to the wrapped bitmap when it is not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using System.IO;
using RotatableScripts;

namespace App.Imaging
{
    internal class ScriptBitmap : ScriptRotatableObject, IBitmap, IAbstractGObjectRotatable, IAbstractGObject
    {
        /// <summary>
        /// Kept as a GBitmap alongside the base wrapper, so the bitmap-specific members can be
        /// reached without casting.
        /// </summary>
        private Graphics.Objects.GBitmap bitmap_;

        public ScriptBitmap(Graphics.Objects.GBitmap bitmap)
            : base(bitmap)
        {
            bitmap_ = bitmap;
        }

        #region IBitmap Members

        public string Source
        {
            get
            {
                if (bitmap_.Source.IsDynamic.Value)
                    return bitmap_.Source.DynamicSource.SelectedRuntimeImageSource;
                else
                    return bitmap_.Source.SrcFile.SourceFile;
            }
            set
            {
                try
                {
                    string itemName = bitmap_.ItemName;
                    // The source of a dynamic image cannot be changed
                    if (bitmap_.Source.IsDynamic.Value)
                    {
                        string s = string.Format(StringTable.GBitmap_Error_ImageIsDynamic, itemName, "Source");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, s);
                        return;
                    }
                    string imgLibraryPath = Paths.ImagesPath;
                    string srcFilePath = value;
                    string source = string.Empty;
                    // Verifies if defined source contains absolute path
                    if (Path.IsPathRooted(srcFilePath))
                    {
                        // The check only asks whether the library path occurs somewhere in the
                        // value, not that the value starts with it.
                        if (!srcFilePath.Contains(imgLibraryPath))
                        {
                            string s = string.Format(StringTable.GBitmap_Error_ImageLibraryNotFound, srcFilePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, s);
                            return;
                        }
                        source = srcFilePath;
                        int pos = imgLibraryPath.Length;
                        // Drops the library prefix so the stored path is relative: with a library
                        // path of length 10, the value keeps everything from its eleventh
                        // character on.
                        srcFilePath = srcFilePath.Substring(pos, srcFilePath.Length - pos);
                    }
                    else
                    {
                        // A relative value is joined directly to the library path; source holds
                        // the full path used for the checks below, while srcFilePath stays
                        // relative and is what gets stored.
                        source = string.Concat(imgLibraryPath, srcFilePath);
                    }
                    // Verifies if the image is already the current source
                    string currentSource = Source;
                    // Compared in upper case, so a value differing only in letter case from the
                    // current relative source is rejected as already defined.
                    if (srcFilePath.ToUpper() == currentSource.ToUpper())
                    {
                        string s = string.Format(StringTable.GBitmap_Error_ImageAlreadyDefined, itemName, currentSource);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, s);
                        return;
                    }
                    var extensions = new List<string>() { ".BMP", ".GIF", ".ICO", ".JPG", ".JPEG", ".JPE", ".JFIF", ".PNG", ".TIF", ".TIFF" };
                    // The extension is upper-cased before lookup, so ".png" matches; a path with
                    // no extension yields an empty string and is rejected.
                    if (!extensions.Contains(Path.GetExtension(source).ToUpper()))
                    {
                        string s = string.Format(StringTable.GBitmap_Error_InvalidExtension, source);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, s);
                        return;
                    }
                    // Existence is checked on the full path, since the stored relative path alone
                    // would not locate the file.
                    if (!File.Exists(source))
                    {
                        string s = string.Format(StringTable.GBitmap_Error_ImageNotExist, source);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, s);
                        return;
                    }
                    bitmap_.Source.SrcFile.SourceFile = srcFilePath;
                }
                catch (Exception ex)
                {
                    // Any exception inside the setter is logged rather than rethrown, so scripts
                    // setting Source never receive an exception from it.
                    string s = string.Format(StringTable.GBitmap_Error_ExceptionInSetAccessor, "Source", ex);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, s);
                }
            }
        }

        public void Play()
        {
            // The constructor does not reject a null bitmap, so each control method returns
            // silently in that case.
            if (null == bitmap_)
            {
                return;
            }
            bitmap_.Play();
        }

        public void Pause()
        {
            if (null == bitmap_)
            {
                return;
            }
            bitmap_.Pause();
        }

        public void Restart()
        {
            if (null == bitmap_)
            {
                return;
            }
            bitmap_.Restart();
        }

        public void Reload()
        {
            if (null == bitmap_)
            {
                return;
            }
            bitmap_.Reload();
        }
        #endregion
    }
}
