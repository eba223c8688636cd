using System;
using System.Collections.Generic;
using System.IO;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Clients;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace ZentaDex.Libs
{
    /// <summary>
    /// System Functions
    /// </summary>
    public abstract partial class SVApplications
    {
        /// <summary>
        /// Creates a new email account.
        /// </summary>
        /// <returns>the validation result for the email creation</returns>
        [PhiFunctionComments("int CreateEmail(string alias, Dictionary<string, string> properties)", "SVFunctionLibrary_SVApplications_CreateEmail")]
        public static int CreateEmail(string alias, Dictionary<string, string> properties)
        {
            // When the viewer is running, the request goes through the service client; otherwise
            // the local helper handles it. Both paths take the same arguments and return their int
            // result unchanged.
            return ViewerTagManager.IsRunning ? HelpersServiceClients.CreateEmail(alias, properties) : LocalHelper.CreateEmail(alias, properties);
        }


        /// <summary>
        /// Deletes an existing Email Account.
        /// </summary>
        /// <returns>the email deletion result</returns>
        [PhiFunctionComments("int DeleteEmail(string alias)", "SVFunctionLibrary_SVApplications_DeleteEmail")]
        public static int DeleteEmail(string alias)
        {
            return ViewerTagManager.IsRunning ? HelpersServiceClients.DeleteEmail(alias) : LocalHelper.DeleteEmail(alias);
        }


        /// <summary>
        /// Gets the list of WhatsApp profile list.
        /// </summary>
        /// <returns>the WhatsApp list</returns>
        [PhiFunctionComments("List<string> GetWhatsAppList()", "SVFunctionLibrary_SVApplications_GetWhatsAppList")]
        public static List<string> GetWhatsAppList()
        {
            return ViewerTagManager.IsRunning ? HelpersServiceClients.GetWhatsAppList() : LocalHelper.GetWhatsAppList();
        }


        /// <summary>
        /// Gets the WhatsApp profile by alias.
        /// </summary>
        /// <param name="alias">The WhatsApp alias</param>
        /// <returns>the WhatsApp found</returns>
        [PhiFunctionComments("List<string> GetWhatsAppSettings(string alias)", "SVFunctionLibrary_SVApplications_GetWhatsAppSettings")]
        public static Dictionary<string, string> GetWhatsAppSettings(string alias)
        {
            // Both branches must return a dictionary, so the local path uses the helper's
            // dictionary form of the settings.
            return ViewerTagManager.IsRunning ? HelpersServiceClients.GetWhatsAppSettings(alias) : LocalHelper.GetWhatsAppSettingsAsDictionary(alias);
        }


        /// <summary>
        /// Creates a new WhatsApp profile from string values.
        /// </summary>
        /// <param name="alias">The WhatsApp alias</param>
        /// <param name="properties">
        /// The WhatsApp Settings in key / value format.
        /// </param>
        /// <returns>the WhatsApp creation validation result</returns>
        [PhiFunctionComments("int CreateWhatsApp(string alias, Dictionary<string, string> properties)", "SVFunctionLibrary_SVApplications_CreateWhatsApp")]
        public static int CreateWhatsApp(string alias, Dictionary<string, string> properties)
        {
            return ViewerTagManager.IsRunning ? HelpersServiceClients.CreateWhatsApp(alias, properties) : LocalHelper.CreateWhatsApp(alias, properties);
        }


        /// <summary>
        /// Deletes an existing WhatsApp profile.
        /// </summary>
        /// <returns>the WhatsApp deletion result</returns>
        [PhiFunctionComments("int DeleteWhatsApp(string alias)", "SVFunctionLibrary_SVApplications_DeleteWhatsApp")]
        public static int DeleteWhatsApp(string alias)
        {
            return ViewerTagManager.IsRunning ? HelpersServiceClients.DeleteWhatsApp(alias) : LocalHelper.DeleteWhatsApp(alias);
        }


        /// <summary>
        /// Print the screen content to a file.
        /// </summary>
        ///  <param name="path">path of the image file</param>
        ///  <param name="left">left of the print area</param>
        ///  <param name="top">top of the print area</param>
        ///  <param name="width">width of the print area. Default is -1 that indicates the entire screen</param>
        ///  <param name="height">height of the print area. Default is -1 that indicates the entire screen</param>
        ///  <returns>0= Success.  1= Empty/Null Path.  2= Invalid Path. 3= Left is lower than zero or > Screen width. 4= Top is lower than zero or > Screen height. 5= Width is lower than -1, 0 or too large. 6= Height is lower than -1, 0 or too large. 7= Left + Width > Screen width. 8= Top + Height > Screen height. 9= Image Format not supported. 10= Path points to a folder. 11= File already exists and can't be deleted. -1= Unexpected error</returns>
        [PhiFunctionComments("int PrintScreen(string path, int left = 0, int top = 0, int width = -1, int height = -1)", "SVFunctionLibrary_SVApplications_PrintScreen")]
        public static int PrintScreen(string path, int left = 0, int top = 0, int width = -1, int height = -1)
        {
            // Keys have no leading dot because the lookup strips it from the extension. The
            // comparer is case-insensitive, so "Shot.PNG" and "shot.png" both resolve to Png.
            Dictionary<string, System.Drawing.Imaging.ImageFormat> imageFormats = new(StringComparer.InvariantCultureIgnoreCase)
            {
                { "jpg", System.Drawing.Imaging.ImageFormat.Jpeg },
                { "jpeg", System.Drawing.Imaging.ImageFormat.Jpeg },
                { "png", System.Drawing.Imaging.ImageFormat.Png },
                { "bmp", System.Drawing.Imaging.ImageFormat.Bmp },
                { "gif", System.Drawing.Imaging.ImageFormat.Gif },
                { "tiff", System.Drawing.Imaging.ImageFormat.Tiff },
                { "wmf", System.Drawing.Imaging.ImageFormat.Wmf },
                { "exif", System.Drawing.Imaging.ImageFormat.Exif },
                { "emf", System.Drawing.Imaging.ImageFormat.Emf },
                { "icon", System.Drawing.Imaging.ImageFormat.Icon }
            };

            if (string.IsNullOrEmpty(path))
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The path cannot be empty");
                return 1;
            }

            // Relative paths are accepted as well as absolute ones. This only rejects strings that
            // cannot form any URI.
            if (!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out _))
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The path is invalid");
                return 2;
            }

            int screenWidth = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
            int screenHeight = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height;

            if (left < 0)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The left position is outside the screen bounds");
                return 3;
            }

            if (left > screenWidth)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The left position is outside the screen bounds");
                return 3;
            }

            if (top < 0)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The top position is outside the screen bounds");
                return 4;
            }

            if (top > screenHeight)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The top position is outside the screen bounds");
                return 4;
            }

            // -1 is the sentinel for "to the right edge" and is replaced below. Zero and values
            // below -1 return 5.
            if (width < -1 || width == 0)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The width cannot be negative or exceed the screen size");
                return 5;
            }

            // The cap is checked before the sentinel is expanded, so only caller-supplied widths
            // are limited here.
            if (width > 16384)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The width cannot be negative or exceed the screen size");
                return 5;
            }

            // The region then runs from left to the right edge. Width becomes screenWidth - left,
            // so left + width equals screenWidth and passes the check below.
            if (width == -1)
                width = screenWidth - left;

            // Left is already non-negative and width is at most 16384 or derived from the screen
            // width, so this sum cannot overflow.
            if (left + width > screenWidth)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The right position is outside the screen bounds");
                return 7;
            }

            // Same rules as width: -1 means "to the bottom edge", while zero and values below -1
            // return 6.
            if (height < -1 || height == 0)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The height cannot be negative or exceed the screen size");
                return 6;
            }

            if (height > 16384)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The height cannot be negative or exceed the screen size");
                return 6;
            }

            // Height becomes screenHeight - top, so top + height equals screenHeight.
            if (height == -1)
                height = screenHeight - top;

            if (top + height > screenHeight)
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The bottom position is outside the screen bounds");
                return 8;
            }

            string extension = Path.GetExtension(path);

            // With no extension the image is written in PNG format, but the file is saved at the
            // path as given, without a ".png" suffix.
            if (string.IsNullOrEmpty(extension))
                extension = ".png";

            // GetExtension includes the leading dot. Substring(1) drops it before the lookup, so
            // ".jpeg" is looked up as "jpeg".
            if (!imageFormats.TryGetValue(extension.Substring(1), out System.Drawing.Imaging.ImageFormat format))
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The image format is invalid");
                return 9;
            }

            // This runs after the format check, so a folder named "x.png" gets here and returns 10
            // rather than 9.
            if (Directory.Exists(path))
            {
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "The given path points to a folder");
                return 10;
            }

            // Any existing file is removed before the capture. If the capture or save then fails,
            // the old file is not restored.
            if (File.Exists(path))
            {
                try
                {
                    // Any exception from the delete, such as a locked file or denied access, is
                    // turned into result 11.
                    File.Delete(path);
                }
                catch
                {
                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, "File already exists and can't be deleted");
                    return 11;
                }
            }

            // Both the bitmap and the graphics are disposed when the block exits, even when Save
            // throws.
            try
            {
                using System.Drawing.Bitmap bmpScreenshot = new(width, height);
                using System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmpScreenshot);
                // Copies the screen area starting at (left, top) into the bitmap's origin. The
                // area is the bitmap's full size, width by height.
                g.CopyFromScreen(left, top, 0, 0, bmpScreenshot.Size, System.Drawing.CopyPixelOperation.SourceCopy);
                bmpScreenshot.Save(path, format);
            }
            catch (Exception ex)
            {
                // Every failure during capture or save, including errors from the bitmap
                // constructor, is reported as -1. Only the exception message is kept, in the debug
                // log.
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, $"Unexpected error occured when trying to saving screen capture: {ex.Message}");
                return -1;
            }

            // 0 is returned only after the file has been written.
            return 0;
        }

        
        /// <summary>System Functions
        ///Play the default sound
        /// </summary>
        [PhiFunctionComments("void Beep()", "SVFunctionLibrary_SVApplications_Beep1")]
        public static void Beep()
        {
            // No sound is played; the call only writes a debug entry saying the platform does not
            // support it.
            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, StringTable.SVApplications_Beep_InvalidPlatform);
        }

        /// <summary>System Functions
        ///Play a sound using a frequency (hertz) and a duration (miliseconds)
        /// </summary>
        /// <param name="frequency">Frequency in Hertz of the sound</param>
        /// <param name="duration">duration of the sound in miliseconds</param>
        [PhiFunctionComments("void Beep(int frequency, int duration)", "SVFunctionLibrary_SVApplications_Beep2")]
        public static void Beep(int frequency, int duration)
        {
            // Frequency and duration are ignored. This overload behaves exactly like the
            // parameterless Beep.
            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.System, StringTable.SVApplications_Beep_InvalidPlatform);
        }


        /// <summary>
        /// Gets the list of the connected viewers.
        /// </summary>
        /// <returns>the connected viewers</returns>
        [PhiFunctionComments("List<string> GetConnectedViewers()", "SVFunctionLibrary_SVApplications_GetConnectedViewers")]
        public static List<string> GetConnectedViewers()
        {
            // Both sources receive true, so the running and local paths return the same kind of
            // list.
            return ViewerTagManager.IsRunning ? ClientsServiceClient.GetConnectedViewers(true) : Kernel.ProjectInfo.LicenseInfo.GetConnectedViewers(true);
        }


        /// <summary>
        /// Disconnects the viewer connected from the given ip.
        /// </summary>
        /// <param name="ip">The ip of the viewer</param>
        [PhiFunctionComments("void DisconnectViewer(string ip)", "SVFunctionLibrary_SVApplications_DisconnectViewerByIp")]
        public static void DisconnectViewerByIp(string ip)
        {
            // Nothing is returned, so callers cannot tell whether any viewer matched the ip.
            if (ViewerTagManager.IsRunning)
                ClientsServiceClient.DisconnectViewerByIp(ip);
            else
                ClientsHelper.DisconnectViewerByIp(ip);
        }


        /// <summary>
        /// Disconnects the viewer with the given id.
        /// </summary>
        /// <param name="id">The id of the viewer</param>
        [PhiFunctionComments("void DisconnectViewer(string id)", "SVFunctionLibrary_SVApplications_DisconnectViewerById")]
        public static void DisconnectViewerById(string id)
        {
            // Like the ip overload, this gives no result and chooses the service client or the
            // local helper the same way.
            if (ViewerTagManager.IsRunning)
                ClientsServiceClient.DisconnectViewerById(id);
            else
                ClientsHelper.DisconnectViewerById(id);
        }

    }
}
