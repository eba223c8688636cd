using Kernel.Helpers;
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Security;
using System.Globalization;
using System.Drawing;

namespace WPFHelpers.Guide;
/// <summary>
/// Classe que abre o guia de contexto
/// </summary>
public class GuideHelper
{
    /// <summary>
    /// Abre o guia de contexto, caso exista
    /// </summary>
    /// <param name="selected">Tela sendo atualizada no momento</param>
    public static void OpenGuide(object selected)
    {
        //Local onde o arquivo hh.exe está instalado 
        string j = GetWindowsFolder();
        // A null windir ends here, so the guide quietly does not open.
        if (string.IsNullOrEmpty(j))
            return;
        string hhCompletePath = Path.Combine(j, "hh.exe");
        if (!File.Exists(hhCompletePath))
            return;

        //Caminho onde o guia está instalado
        string pathHelp = Paths.HelperPath;
        if (!File.Exists(pathHelp))
            return;

        IGuide iGuide = selected as IGuide;
        string idxGuide;
        // A DummyObject selection falls back to the default page.
        if (iGuide is not null && iGuide.ToString() != "Editors.DummyObject")
        {
            string index = iGuide.getIndex();
            // Adds ".htm" only when the index has no dot, then strips hyphens, so "tela-1" becomes
            // "tela1.htm".
            idxGuide = string.Concat(index, index.Contains(".") ? "" : ".htm");
            idxGuide = idxGuide.Replace("-", "");
        }
        else
        {
            //Nome da página do .chm
            idxGuide = "HelpValroVo1.htm";

        }

        Window window = Application.Current.MainWindow;
        // Window at (100,100) sized 800x600 gives (120,150,780,550).
        Rectangle r = new((int)window.Left + 20, (int)window.Top + 50, (int)window.ActualWidth - 20, (int)window.ActualHeight - 50);

        //Configura chamada do guia 
        ProcessStartInfo startInfo = new ProcessStartInfo(hhCompletePath);
        startInfo.WindowStyle = ProcessWindowStyle.Minimized;
        if (!string.IsNullOrWhiteSpace(idxGuide))
        {
            // hh.exe opens a page inside a .chm using "file::/page".
            startInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "{0}::/{1}", pathHelp, idxGuide);
        }

        //Executa guia e espera que a janela do guia seja aberta, para depois posicioná-la
        var processGuide = Process.Start(startInfo);
        // Waits so the help window exists before it is moved.
        processGuide.WaitForInputIdle();
        Utils.HelpWindowUtils.MoveWindowEx(r, processGuide.MainWindowHandle);

    }
    /// <summary>
    /// Carrega a pasta do OS do Windows
    /// </summary>
    /// <returns>Caminho para a pasta do windows</returns>
	public static string GetWindowsFolder()
    {
        // If reading windir is denied, uses the parent of the system folder: "C:\Windows\System32"
        // becomes "C:\Windows".
        string text = "";
        try
        {
            text = Environment.GetEnvironmentVariable("windir");
        }
        catch (SecurityException)
        {
            text = Environment.GetFolderPath(Environment.SpecialFolder.System);
            int num = text.LastIndexOf('\\');
            if (num > -1)
            {
                text = text.Substring(0, num);
            }
        }

        return text;
    }
}
