namespace ConfigSuite.Internationalization {
    using System;
    
    
    public partial class StringTable {
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de Alarmes
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_GetAlarmHistoryTagsList {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_GetAlarmHistoryTagsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Driver Removido
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_RemoveTags {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_RemoveTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Removida a tag {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_RemoveTags1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_RemoveTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dispositivo,Nome,Data/Hora Set,Data/Hora Reset,Data/Hora Aceito,Data/Hora Laço Afirmativo,Data/Hora Afirmativo Aceito,Data/Hora Laço Negativo,Data/Hora Negativo Aceito,Data/Hora Permissivo,Data/Hora Permissivo Aceito,Data/Hora Básico,Usuário Responsável,Descrição,Texto Set,Texto Reset,Prioridade,Categoria.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_SetAlarmHistoryHeader {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_SetAlarmHistoryHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de Alarmes alterada
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Alterada a tag {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Alterada a tag {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Alterado alarme {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANAlarms_UpdateTags3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O caminho da aplicação não foi encontrado, tente reiniciar a aplicação
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_AppPath {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_AppPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Proibido salvar projeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_DisableSave1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_DisableSave1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Desconectando do Viewer.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_DisconnectViewer {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_DisconnectViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Permitido salvar projeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_EnableSave1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_EnableSave1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a pt-br.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_GetLanguage {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_GetLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tradução não encontrada para a string {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_GetTranslation {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_GetTranslation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aba Data Watcher aberta.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_OpenDataWatcher {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_OpenDataWatcher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aba de registro de licenca aberta.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_OpenRegisteLicense {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_OpenRegisteLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Saida:
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_Output {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Pausando todos os engines...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_PauseEngines {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_PauseEngines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O caminho do projeto não foi encontrado, tente reiniciar a aplicação.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_ProjectPath {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_ProjectPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a reiniciando engine OptimusRT ...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_RestartEngine {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_RestartEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro arguments (argumentos) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_Run1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_Run1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Executou programa.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_Run2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_Run2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro path (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro recordset (recordset) não é do tipo DAO.Recordset
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro windowEvents não é do tipo boleano
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Executou programa e esperou.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait4 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_RunAndWait4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O parâmetro host (host) não pode ser vazio.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyHostError {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyHostError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de destinatários está vazia.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyRecipientsWarning {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyRecipientsWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O parâmetro username (usuário) não pode ser vazio.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyUsernameError {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_EmptyUsernameError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de destinatários ({0}) contém endereço de email inválido '{1}'.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_RecipientError {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_RecipientError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Parâmetro '{0}' não é endereço de email válido.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_SenderError {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail_SenderError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro de conexão ao enviar email '{0}' - StatusCode '{1}'.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro de conexão ao enviar email '{0}' - StatusCode '{1}'.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail11 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Email enviado para: {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao enviar email: {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmail3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Iniciando envio de email para {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmailAsync1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmailAsync1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Email enviado para {0}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmailAsync2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmailAsync2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao enviar email '{0}'.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendEmailAsync3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendEmailAsync3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao enviar mensagem de whatsapp, engine desligado ou API não inicializada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SendWhatsApp {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SendWhatsApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a SetDecimalNumbers: Parâmetro número inválido.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SetDecimalNumbers {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SetDecimalNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a SetLanguage: O parâmetro language %1 é inválido.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_SetLanguage {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_SetLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Iniciar engine OptimusRT com source &apos;{0}&apos; ...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_StartEngine {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_StartEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Parando aplicação ...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_StopApp {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_StopApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Deslogando engine OptimusRT ...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_StopEngine {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_StopEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Deslogando do Viewer ...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_StopViewer {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_StopViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Retomando todos os engines...
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANApplication_UnpauseEngines {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANApplication_UnpauseEngines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Application (Aplicativo) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddAplicativo1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddAplicativo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddObjectsUserFunction {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddObjectsUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Objeto (Object) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddObjeto1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddObjeto1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Path (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddObjeto2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddObjeto2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver (Driver) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddObjetos1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddObjetos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Path (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddObjetos2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddObjetos2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro caminho do Objeto da User Function não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_AddObjetoUserFunction {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_AddObjetoUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_Export {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro nomeAplicativo não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetNomeAplicativoFromTagName {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetNomeAplicativoFromTagName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathAlgoritmos {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathAlgoritmos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathBin {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathBin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Config não é do tipo Object.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathExternal {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathExternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathExternalApp {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathExternalApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathLORVOTIX {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathLORVOTIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parametro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathInclude {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathInclude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathProjetos {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathProjetos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathRecipeAplicativo {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathRecipeAplicativo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Configurações não é do tipo objeto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_GetPathRecipeConfig {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_GetPathRecipeConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) não é do tipo String
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_Import {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a isValidName: Invalid Name.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_isValidName {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_isValidName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro RENRIVAN:BROptimus:ItemBrowser -&gt; Tag já existe.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_ItemBrowser {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_ItemBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Application (Aplicativo) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_PartirPararAplicativo {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_PartirPararAplicativo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Message não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_RENRIVANMessageBox {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_RENRIVANMessageBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Application (Aplicativo) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_RemoveAplicativo1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_RemoveAplicativo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Object (Objeto) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_RemoveObjeto1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_RemoveObjeto1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: Nomes de aplicativos não definidos.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIBROptimus_UpdateApplications {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIBROptimus_UpdateApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a AppendTagsToDatabase: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a AppendTagsToDatabase: Erro ao adicionar tags à tabela %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a AppendTagsToDatabase: Conexão não suportada %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a P1027: AppendTagsToDatabase: ConnectionName não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_AppendTagsToDatabase3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ConvertDateTimeToTicks: O parâmetro TimeStamp precisa ser data válida.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_ConvertDateTimeToTicks {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_ConvertDateTimeToTicks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ConvertTicksToDateTime2: TimeStamp inválido.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ConvertTicksToDateTime2: TimeStamp inválido.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a CreateDatabase: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_CreateDatabase {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_CreateDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a P1027: CreateDatabase: TableName não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_CreateDatabase1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_CreateDatabase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Create Table {0}{1}({2} int primary key auto increment,TimeStamp bigint,{3});.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_CreateTableQuery {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_CreateTableQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a delete: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_delete1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_delete1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a delete: Conexão não suportada %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_delete2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_delete2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro dbConnections não é do tipo object
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_GetDBConnections {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_GetDBConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a insert: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_insert1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_insert1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a insert: Conexão não suportada %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_insert2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_insert2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: Definição de item {0} não existe para conexão {1}.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_InvalidConnectionItem {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_InvalidConnectionItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a OpenDBConnections: Erro ao abrir conexão com banco de dados %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_OpenDBConnections {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_OpenDBConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a query: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_query1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_query1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao fazer query %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_QueryConnectionError {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_QueryConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RemoveTagsFromDatabase: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RemoveTagsFromDatabase: Erro ao remover tags da tabela %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RemoveTagsFromDatabase: Conexão não suportada %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a P1027: RemoveTagsFromDatabase: ConnectionName não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a select: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_select1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_select1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a select: Conexão não suportada %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_select2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_select2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a update: Conexão %1 não configurada.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_update1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_update1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a update: Conexão não suportada %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_PHIDBConnection_update2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_PHIDBConnection_update2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a AppendTags: Erro ao adicionar tag: %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDriver_AppendTags1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDriver_AppendTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDriver_RemoveTags {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDriver_RemoveTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RENRIVANDrivers:AppendTags: O driver %1 não existe.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_AppendTags {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_AppendTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a P1027: RENRIVANDrivers:AppendTags: Parâmetro TagName %1 diferente de string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_AppendTags1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_AppendTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RENRIVANDrivers:BrowseItem: Parâmetro SendTo %1 diferente de string [Cliente|Banco|ClienteBanco].
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_BrowseItem {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_BrowseItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver (Driver) está no formato incorreto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_Create {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver (Driver) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_Delete {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_GetDriverHeader {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_GetDriverHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O driver não foi definido.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_GetDriverTagsList {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_GetDriverTagsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_RemoveTags {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_RemoveTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RENRIVANDrivers:RemoveTags: Erro ao remover tag: %1.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_RemoveTags1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_RemoveTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Headers não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_SetDriverHeaders {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_SetDriverHeaders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_SetRefreshTimeOnRead {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_SetRefreshTimeOnRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_SetTagChangedOnWrite {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_SetTagChangedOnWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_SetTriggerOnRead {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_SetTriggerOnRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Driver não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANDrivers_SetTriggerOnWrite {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANDrivers_SetTriggerOnWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro evento não é do tipo objeto.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_CreateTrigger {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_CreateTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro evento não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_GetTriggerHeader {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_GetTriggerHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro evento não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_GetTriggerInfo {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_GetTriggerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro evento não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_GetTriggerStatus {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_GetTriggerStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro eventName não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_RemoveEvent {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_RemoveEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro evento não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_SaveEvent {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_SaveEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro toEmail não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_Send1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_Send1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro trigger não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_Send2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_Send2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro content não é do tipo string.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANEvents_Send3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANEvents_Send3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro SourcePath (SourcePath) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Copy1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Copy1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro TargetPath (TargetPath) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Copy2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Copy2", resourceCulture);
            }
            
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: Os parâmetros SourcePath (SourcePath) e TargetPath (TargetPath) tem formato incorreto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Copy3 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Copy3", resourceCulture);
            }
            
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: Parâmetro Caminho (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Create1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Create1", resourceCulture);
            }
            
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: Parâmetro Conteudo (Conteúdo) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Create2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Create2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_CreateDirectory1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_CreateDirectory1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Path (path) está no formato incorreto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_CreateDirectory2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_CreateDirectory2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Delete1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Delete1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) está no formato incorreto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_Delete2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_Delete2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) não é do tipo string
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_DeleteDirectory1 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_DeleteDirectory1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro: O parâmetro Caminho (caminho) está no formato incorreto
        ///.
        /// </summary>
        public static string RENRIVANFunctionLibrary_RENRIVANFile_DeleteDirectory2 {
            get {
                return ResourceManager.GetString("RENRIVANFunctionLibrary_RENRIVANFile_DeleteDirectory2", resourceCulture);
            }
        }
    }
}
