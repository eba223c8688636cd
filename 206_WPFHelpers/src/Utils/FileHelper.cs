/*
 * Creates a desktop .lnk shortcut, named after the project, that launches RunTime.exe from the
 * install folder with the project path as its argument. Its icon comes from the project's runtime
 * splash image; an image that is not an ico file is first converted to Runtime.ico in the install
 * folder. When no image is found or conversion fails, Quamelin.ico is used instead. After saving,
 * one byte of the shortcut file is overwritten. Every exception is logged rather than thrown.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using IWshRuntimeLibrary;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace WPFHelpers.Utils;

public class FileHelper {

    #region CreateShortcut

    public static void CreateShortcut(string projectPath, string projectName) {

        try {

            string shortcutPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            WshShell wshShell = (WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"))); //Windows Script Host Shell Object
            string shortcutAddress = shortcutPath + "\\" + projectName + ".lnk";

            // Any earlier shortcut of the same name is removed, so its properties are all set
            // fresh below.
            if (System.IO.File.Exists(shortcutAddress))
                System.IO.File.Delete(shortcutAddress);

            IWshShortcut shortcut = wshShell.CreateShortcut(shortcutAddress) as IWshShortcut;
            shortcut.Description = string.Format(StringTable.ShortCut_Description, projectName);
            string iconPath = null;
            // The image path is tried as given first, then appended directly to the images folder
            // path with no separator added.
            if (System.IO.File.Exists(ProjectSettingsHandler.RuntimeSplashImage)) {
                //Path to input icon
                iconPath = ProjectSettingsHandler.RuntimeSplashImage;
            } else if (System.IO.File.Exists(Kernel.Helpers.Paths.ImagesPath + ProjectSettingsHandler.RuntimeSplashImage)) {
                //Path to input icon
                iconPath = Kernel.Helpers.Paths.ImagesPath + ProjectSettingsHandler.RuntimeSplashImage;
            }

            // Neither location held the image, so the default icon is used.
            if (iconPath == null) {
                shortcut.IconLocation = Kernel.Helpers.Paths.AppendInstallPath("Quamelin.ico");
            } else if (iconPath.EndsWith("ico")) {
                //No need to create an ico file from the png
                shortcut.IconLocation = iconPath;
            } else {
                // Any failure in the conversion falls back to the default icon, without aborting
                // the shortcut.
                try {
                    //Path to the ico file we want to create
                    string icoPath = Kernel.Helpers.Paths.AppendInstallPath("Runtime.ico");
                    //Remove an existing ico file before writing the new one
                    if (System.IO.File.Exists(icoPath)) {
                        System.IO.File.Delete(icoPath);
                    }

                    //Create a stream
                    using (var stream = System.IO.File.OpenWrite(icoPath)) {
                        //Using .NET drawing and an input file (any image type), write the image to our new ico file stream
                        System.Drawing.Icon.FromHandle(((Bitmap)Image.FromFile(iconPath)).GetHicon()).Save(stream);
                    }

                    if (System.IO.File.Exists(icoPath)) {
                        try {
                            // The new file is opened as a Bitmap only to prove it is readable; if
                            // that throws, the default icon is used.
                            using (var bmp = new Bitmap(icoPath)) {
                            }
                            shortcut.IconLocation = icoPath;
                        } catch {
                            shortcut.IconLocation = Kernel.Helpers.Paths.AppendInstallPath("Quamelin.ico");
                        }
                    } else {
                        shortcut.IconLocation = Kernel.Helpers.Paths.AppendInstallPath("Quamelin.ico");
                    }
                } catch {
                    shortcut.IconLocation = Kernel.Helpers.Paths.AppendInstallPath("Quamelin.ico");
                }
            }
            shortcut.TargetPath = Kernel.Helpers.Paths.AppendInstallPath("RunTime.exe");
            // Quoting keeps a project path with spaces as one argument.
            shortcut.Arguments = "\"" + projectPath + "\"";
            shortcut.Save();

            //Mark the shortcut to run as administrator
            using (FileStream fs = new FileStream(shortcutAddress, FileMode.Open, FileAccess.ReadWrite)) {
                // The file exists only after Save, so this patch must come after it.
                fs.Seek(21, SeekOrigin.Begin);
                fs.WriteByte((byte)'"');
            }


        } catch (Exception p) {

            // Errors are swallowed after logging, so callers cannot tell whether the shortcut was
            // created.
            Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.Error, p);

        }
    }

    #endregion CreateShortcut

}
