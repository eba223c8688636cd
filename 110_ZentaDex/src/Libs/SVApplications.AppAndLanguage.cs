using System;
using System.Diagnostics;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.AppClient;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;
using Kernel.Tag;
using ConfigSuite.Internationalization;

namespace ZentaDex.Libs
{
	public abstract partial class SVApplications
	{
		[PhiFunctionComments("bool StopApp()", "ZentaDex_RENRIVANApplication_StopApp")]
		public static bool StopApp()
		{
			// A read-only session, or a user without shutdown permission, gets false and nothing
			// is stopped.
			if (PermissionHandler.IsReadOnly() || !PermissionHandler.CanShutdownApp())
			{
				return false;
			}
			// While the viewer is running, the stop request is sent through the engine client and
			// its result is returned. Otherwise the local engine is told to stop, and the call
			// always reports true.
			if (ViewerTagManager.IsRunning)
			{
				return EngineClientHelper.StopApp();
			}
			AbstractEngine.OnStopApp(StringTable.SVApplication_StopApp_Message);
			return true;
		}

		[PhiFunctionComments("bool StopViewer()", "ZentaDex_RENRIVANApplication_StopViewer")]
		public static bool StopViewer()
		{
			// Read-only sessions cannot stop the viewer. Without a registered callback there is
			// nothing to call, so the result is also false.
			if (!PermissionHandler.IsReadOnly())
			{
				if (StopViewerCallback != null)
				{
					return StopViewerCallback();
				}
				return false;
			}
			return false;
		}

		[PhiFunctionComments("bool DisconnectViewer()", "ZentaDex_RENRIVANApplication_DisconnectViewer")]
		public static bool DisconnectViewer()
		{
			// Read-only sessions cannot disconnect. With no registered callback the result is
			// false.
			if (PermissionHandler.IsReadOnly())
			{
				return false;
			}
			if (DisconnectViewerCallback != null)
			{
				return DisconnectViewerCallback();
			}
			return false;
		}

		[PhiFunctionComments("bool PauseEngines()", "ZentaDex_RENRIVANApplication_PauseEngines")]
		public static bool PauseEngines()
		{
			if (PermissionHandler.IsReadOnly())
			{
				return false;
			}
			// With the viewer running, the pause request goes through the engine client. Otherwise
			// the local engines are paused here.
			if (ViewerTagManager.IsRunning)
			{
				return EngineClientHelper.PauseEngines();
			}
			try
			{
				AbstractEngine.Pause();
				return true;
			}
			catch (Exception exception)
			{
				// A failure to pause is logged and turned into false, so scripts never see the
				// exception.
				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, exception);
				return false;
			}
		}

		[PhiFunctionComments("bool UnpauseEngines()", "ZentaDex_RENRIVANApplication_UnpauseEngines")]
		public static bool UnpauseEngines()
		{
			if (PermissionHandler.IsReadOnly())
			{
				return false;
			}
			// Same routing as PauseEngines: through the engine client while the viewer runs,
			// otherwise locally.
			if (ViewerTagManager.IsRunning)
			{
				return EngineClientHelper.UnpauseEngines();
			}
			try
			{
				AbstractEngine.Unpause();
				return true;
			}
			catch (Exception exception)
			{
				// A failure to resume is logged and turned into false.
				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, exception);
				return false;
			}
		}

		/// <summary>
		/// Retorna o caminho da Aplicacão
		/// </summary>
		[PhiFunctionComments("string ProjectPath()", "ZentaDex_RENRIVANApplication_ProjectPath")]
		public static string ProjectPath()
		{
			return Paths.ProjectPath;
		}

		/// <summary>
		/// Retorna o caminho da Aplicacão
		/// </summary>
		[PhiFunctionComments("string AppPath()", "ZentaDex_RENRIVANApplication_AppPath")]
		public static string AppPath()
		{
			// This returns Paths.Project, which is a different member from the Paths.ProjectPath
			// used by ProjectPath().
			return Paths.Project;
		}

		[PhiFunctionComments("void Output(string Msg)", "ZentaDex_RENRIVANApplication_Output")]
		public static void Output(string Msg)
		{
			// Script output is logged at DEBUG level under the System source.
			RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, Msg);
		}

		[PhiFunctionComments("void ShutdownWindows(bool shutdown, int timeToWait, bool force)", "ZentaDex_ShutdownWindows")]
		public static void ShutdownWindows(bool shutdown, int timeToWait, bool force)
		{
			// Builds the arguments for the system shutdown command. For example, shutdown=false,
			// timeToWait=30, force=true gives "/r /t 30 /f".
			string str = "";
			str = (shutdown ? "/s" : "/r");
			str = $"{str} /t {timeToWait}";
			if (force)
			{
				str += " /f";
			}
			ProcessStartInfo startInfo = new ProcessStartInfo("shutdown", str)
			{
				WindowStyle = ProcessWindowStyle.Hidden,
				CreateNoWindow = true,
				UseShellExecute = false
			};
			// The process is started and not awaited, so the method returns at once and reports
			// neither success nor failure.
			Process.Start(startInfo);
		}

		[PhiFunctionComments("void Sleep(int millisecondsTimeout)", "ZentaDex_Sleep")]
		public static void Sleep(int millisecondsTimeout)
		{
			// Above 100 ms the wait runs in 100 ms slices until the elapsed wall-clock time
			// reaches the target. The time is checked before each slice, so the call overshoots:
			// 250 ms returns after about 400 ms.
			if (millisecondsTimeout > 100)
			{
				DateTime now = DateTime.Now;
				double num = 0.0;
				while (num < millisecondsTimeout)
				{
					TimeSpan timeSpan = DateTime.Now - now;
					num = timeSpan.TotalMilliseconds;
					System.Threading.Thread.Sleep(100);
				}
			}
			else
			{
				// At 100 ms or less this is a single plain sleep. Zero only yields, -1 waits
				// forever, and any other negative value throws ArgumentOutOfRangeException.
				System.Threading.Thread.Sleep(millisecondsTimeout);
			}
		}

		/// <summary>
		/// Tradução do texto para o idioma local definido pelo usuário
		/// </summary>
		/// <param name="text">Texto a ser traduzido</param>
		/// <param name="sourceLanguage">Idioma de origem</param>
		/// <param name="targetLanguage">Idioma alvo</param>
		/// <returns>Texto traduzido</returns>
		[PhiFunctionComments("string GetTranslation(string text, string sourceLanguage, string targetLanguage)", "ZentaDex_RENRIVANApplication_GetTranslation")]
		public static string GetTranslation(string text, string sourceLanguage, string targetLanguage)
		{
			// The helper takes the target language before the source language, so the script's
			// argument order is reversed here on purpose.
			return LanguageHelper.GetLanguageTranslation(text, targetLanguage, sourceLanguage);
		}

		/// <summary>
		/// Tradução do texto para o idioma local definido pelo usuário
		/// </summary>
		/// <param name="text">Texto a ser traduzido</param>
		/// <returns>Texto traduzido</returns>
		[PhiFunctionComments("string GetTranslation(string text, string targetLanguage = null)", "ZentaDex_RENRIVANApplication_GetTranslation")]
		public static string GetTranslation(string text, string targetLanguage = null)
		{
			// A null targetLanguage is passed through as it is, so the helper decides which
			// language applies.
			return LanguageHelper.GetLanguageTranslation(text, targetLanguage);
		}

		/// <summary>
		/// Retorna o idioma selecionado
		/// </summary>
		/// <returns>Idioma selecionado</returns>
		[PhiFunctionComments("string GetLanguage()", "ZentaDex_RENRIVANApplication_GetLanguage")]
		public static string GetLanguage()
		{
			return LanguageHelper.GetSelectedLanguage();
		}

		/// <summary>
		/// Define o idioma internacional
		/// </summary>
		/// <param name="language">Idioma selecionado</param>
		/// <returns>True, caso o idioma foi selecionado</returns>
		[PhiFunctionComments("bool SetLanguage(string language)", "ZentaDex_RENRIVANApplication_SetLanguage")]
		public static bool SetLanguage(string language)
		{
			// Switching language is only possible while the viewer is running. Otherwise the call
			// is logged and returns false.
			if (ViewerTagManager.IsRunning)
			{
				if (!LanguageHelper.IsLanguageEnabled)
				{
					RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, StringTable.Language_LanguageDisabled);
					return false;
				}
				// Picking the language that is already selected returns false without logging, so
				// false does not always mean an error.
				if (LanguageHelper.GetSelectedLanguage() == language)
				{
					return false;
				}
				var lanDoc = LanguageEditor.LanguageEditor.GetLanguageDocument();
				var peers =
					lanDoc.Languages; var found = peers.Find(l => l.Name == language);
				if (found != null)
				{
					LanguageHelper.SetSelectedLanguage(found.Name);
					RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.Language_LanguageChanged, found.Name));
					return true;
				}
				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.Language_LanguageNotFound, language));
				return false;
			}
			
			RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System, StringTable.SVApplications_SetLanguage_RuntimeError);
			return false;
		}

		/// <summary>
		/// Envia um email
		/// </summary>
		/// <param name="senderEmail">Email de envio</param>
		/// <param name="senderPassword">Senha do email</param>
		/// <param name="senderName">Nome do email</param>
		/// <param name="recipientEmails">Email de destino</param>
		/// <param name="emailSubject">Assunto do email</param>
		/// <param name="emailBody">Corpo do Emai</param>
		/// <param name="smtpClientHost">Host do cliente smtp</param>
		/// <param name="smtpClientPort">Porta do client smtp</param>
		/// <param name="smtpDomain">Domínio do Esmtp</param>
		/// <param name="attachments">Anexos</param>
		/// <returns>True, caso o email seja enviado, false caso contrario</returns>
		[PhiFunctionComments("bool SendEmail(string senderEmail, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null)", "ZentaDex_RENRIVANApplication_SendEmail1")]
		public static bool SendEmail(string senderEmail, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null)
		{
			// This shorthand passes senderEmail as both of the first two arguments of the full
			// overload, so the sender address is reused in that second slot.
			return SendEmail(senderEmail, senderEmail, senderPassword, senderName, recipientEmails, emailSubject, emailBody, smtpClientHost, smtpClientPort, smtpDomain, attachments);
		}

		/// <summary>
		/// Envia um email de forma assíncrona, fornecendo status do envio
		/// </summary>
		/// <param name="senderEmail">Email de envio</param>
		/// <param name="senderPassword">Senha do email</param>
		/// <param name="senderName">Nome do email</param>
		/// <param name="recipientEmails">Email de destino</param>
		/// <param name="emailSubject">Assunto do email</param>
		/// <param name="emailBody">Corpo do Emai</param>
		/// <param name="smtpClientHost">Host do cliente smtp</param>
		/// <param name="smtpClientPort">Porta do client smtp</param>
		/// <param name="smtpDomain">Domínio do Esmtp</param>
		/// <param name="attachments">Anexos</param>
		/// <param name="statusTagName">nome da tag que sera atualizada com o status</param>
		[PhiFunctionComments("void SendEmailAsync(string senderEmail, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null, string statusTagName)", "ZentaDex_RENRIVANApplication_SendEmailAsync1")]
		public static void SendEmailAsync(string senderEmail, string senderPassword, string senderName, string recipientEmails, string emailSubject, string emailBody, string smtpClientHost, int smtpClientPort, string smtpDomain = null, string attachments = null, string statusTagName = null)
		{
			// Like SendEmail, this passes senderEmail twice to the full overload. The result is
			// reported through statusTagName, not returned.
			SendEmailAsync(senderEmail, senderEmail, senderPassword, senderName, recipientEmails, emailSubject, emailBody, smtpClientHost, smtpClientPort, smtpDomain, attachments, statusTagName);
		}
	}
}
