using ConfigSuite.Internationalization;
using Kernel.Helpers;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace RemoteToolsService.Helpers
{
    /// <summary>
    /// Gestiona los métodos relativos a la redundancia para la remota embebida
    /// </summary>
    public class RedundancyHelper
    {
        #region Getters & Setters

        /// <summary>
        /// Devuelve el puerto de la redundancia
        /// </summary>
        /// <returns>puerto de la redundancia</returns>
        public static string GetRedundancyPort()
        {
            return Kernel.Helpers.RedundancyHelper.RedundancyPort;
        }

        /// <summary>
        /// Establece un nuevo valor para el puerto de la redundancia
        /// </summary>
        /// <param name="newValue">Nuevo valor para establecer</param>
        public static void SetRedundancyPort(string newValue)
        {
            Kernel.Helpers.RedundancyHelper.RedundancyPort = newValue;
        }

        /// <summary>
        /// Devuelve el path de logs para la redundancia
        /// </summary>
        /// <returns>Path de los logs de la redundancia</returns>
        public static string GetRedundancyLoggerPath()
        {
            return Kernel.Helpers.RedundancyHelper.RedundancyLoggerPath;
        }

        /// <summary>
        /// Establece un nuevo valor para el path de los logs de la redundancia
        /// </summary>
        /// <param name="newValue">Nuevo valor para establecer</param>
        public static void SetRedundancyLoggerPath(string newValue)
        {
            Kernel.Helpers.RedundancyHelper.RedundancyLoggerPath = newValue;
        }

        /// <summary>
        /// Devuelve el path de proyectos propios de la redundancia
        /// </summary>
        /// <returns>Path propio de la redundancia</returns>
        public static string GetRedundancyProjectPath()
        {
            return Kernel.Helpers.RedundancyHelper.RedundancyProjectsPath;
        }

        /// <summary>
        /// Establece un nuevo valor para el path de los proyectos propios de la redundancia
        /// </summary>
        /// <param name="newValue">Nuevo valor para establecer</param>
        public static void SetRedundancyProjectPath(string newValue)
        {
            Kernel.Helpers.RedundancyHelper.RedundancyProjectsPath = newValue;
        }

        #endregion Getters & Setters

        /// <summary>
        /// Ejecuta el servicio de la redundancia remota, independiente para Linux y Windows
        /// </summary>
        /// <returns>0 en caso de correcto, 3 si el path del RunTime no es válido, -1 en caso de excepción</returns>
        public static int RunRedundancyRemote()
        {
            string path;
            ProcessStartInfo cmdStartInfo;
            string SystemDrive, pathInstallWindows;

            try
            {
                // Returns 0 once a process is started, 3 only on Windows when no executable exists
                // at any candidate path, and -1 when anything throws; the Windows branch returns
                // from inside the try, so its exceptions also give -1.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    path = Kernel.Helpers.Paths.AppendInstallPath("RunTimeLnx");

                    // The executable bit is set before every launch, so a copy without it can
                    // still be started.
                    LinuxHelper.SetFileExecutablePermission(path);

                    // The path is wrapped in single quotes so spaces survive bash; a single quote
                    // inside the install path would break the command string.
                    path = $@"'{path}' IsRedundancyServer=true";

                    //Parámetros para la ejecución
                    if (Debug.IsDebugContext)
                    {
                        // Debug mode is passed to the child only when it is on; otherwise the flag
                        // is omitted rather than sent as false.
                        path += String.Format(" IsDebugContext={0}", Debug.IsDebugContext);
                    }

                    //Se ejecuta desde un terminal
                    cmdStartInfo = new ProcessStartInfo("bash", $"-c \"{path}\"");
                }
                else
                {
                    // The 32-bit program folder is tried first, then the native one, then the
                    // install path; the first existing executable is launched and the rest are
                    // skipped.
                    SystemDrive = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                    path = $@"QUAMELIN{Path.DirectorySeparatorChar}Quamelin ValroVo{Path.DirectorySeparatorChar}Bin{Path.DirectorySeparatorChar}RunTime.exe";
                    pathInstallWindows = Path.Combine(SystemDrive, path);

                    if (PingRedundancyPort(pathInstallWindows))
                    {
                        return 0;
                    }

                    SystemDrive = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    pathInstallWindows = Path.Combine(SystemDrive, path);

                    if (PingRedundancyPort(pathInstallWindows))
                    {
                        return 0;
                    }

                    path = Kernel.Helpers.Paths.AppendInstallPath("RunTime.exe");

                    // Only the last candidate decides the 3 result; any earlier hit has already
                    // returned 0.
                    if (!PingRedundancyPort(path))
                    {
                        return 3;
                    }

                    return 0;
                }

                // Disposing the Process only releases the handle; the started shell keeps running
                // after this block.
                using (Process cmdProcess = new Process())
                {
                    cmdProcess.StartInfo = cmdStartInfo;
                    cmdProcess.Start();

                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine($"\n{StringTable.RMT_Started_Successfully}\n");
                    Console.ResetColor();
                }

                return 0;
            }
            catch (Exception e)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                // The message is formatted with the exception text in case the localized string
                // has a placeholder for it.
                Console.WriteLine(string.Format($"\n{StringTable.RMT_Started_Failed}\n", e.Message));
                Console.ResetColor();

                return -1;
            }
        }

        /// <summary>
        /// Lanza el RunTime con el puerto de la redundancia si existe en el path indicado
        /// </summary>
        /// <param name="runTimePath">Path de instalación de la aplicación</param>
        /// <returns>Indica si la instalación es correcta dado un path</returns>
        private static bool PingRedundancyPort(object runTimePath)
        {
            // The argument must be a string; any other type throws an invalid cast, which the
            // caller turns into -1.
            if (File.Exists((string)runTimePath))
            {
                // The process is started and not awaited, so true only means the file existed, not
                // that the runtime came up on the port.
                Process.Start((string)runTimePath, $" \"\" false {Kernel.Helpers.RedundancyHelper.RedundancyPort}");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Guarda un mensaje en el log de la redundancia
        /// </summary>
        /// <param name="message">Mensaje a guardar</param>
        public static void SaveRedundancyLog(string message)
        {
            Kernel.Helpers.RedundancyHelper.WriteToRedundancyLogFile(message);
        }
    }
}
