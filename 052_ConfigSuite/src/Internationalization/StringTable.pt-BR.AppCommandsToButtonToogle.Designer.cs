namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    public partial class StringTable_pt_BR {

        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Executar (F5).
        /// </summary>
        public static string AppCommands_Run_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Run_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvar.
        /// </summary>
        public static string AppCommands_Save_Title {
            get {
                return ResourceManager.GetString("AppCommands_Save_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salva o arquivo atual..
        /// </summary>
        public static string AppCommands_Save_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Save_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvar (Ctrl+S).
        /// </summary>
        public static string AppCommands_Save_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Save_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salva todos os arquivos dos editores abertos..
        /// </summary>
        public static string AppCommands_SaveAll_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SaveAll_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvar Tudo (Ctrl+Alt+S).
        /// </summary>
        public static string AppCommands_SaveAll_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SaveAll_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvar Events.
        /// </summary>
        public static string AppCommands_SaveEvents_Title {
            get {
                return ResourceManager.GetString("AppCommands_SaveEvents_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salva os eventos registrados em arquivo..
        /// </summary>
        public static string AppCommands_SaveEvents_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SaveEvents_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvar HTML com documentação.
        /// </summary>
        public static string AppCommands_SaveHTMLWithDoc_Title {
            get {
                return ResourceManager.GetString("AppCommands_SaveHTMLWithDoc_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salva a representação HTML incluindo a documentação das configurações..
        /// </summary>
        public static string AppCommands_SaveHTMLWithDoc_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SaveHTMLWithDoc_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Pesquisar Tags.
        /// </summary>
        public static string AppCommands_SearchTags_Title {
            get {
                return ResourceManager.GetString("AppCommands_SearchTags_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Pesquisa as tags da aplicação..
        /// </summary>
        public static string AppCommands_SearchTags_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SearchTags_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Pesquisar Tags (F4).
        /// </summary>
        public static string AppCommands_SearchTags_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SearchTags_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Pesquisar &apos;Janela&apos;.
        /// </summary>
        public static string AppCommands_SearchWindow_Title {
            get {
                return ResourceManager.GetString("AppCommands_SearchWindow_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Pesquisa uma janela da aplicação..
        /// </summary>
        public static string AppCommands_SearchWindow_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SearchWindow_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Pesquisar &apos;Janela&apos; (Ctrl+F4).
        /// </summary>
        public static string AppCommands_SearchWindow_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SearchWindow_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Habilita/Desabilita como definir configurações de Níveis de Segurança.
        /// </summary>
        public static string AppCommands_Security_Label {
            get {
                return ResourceManager.GetString("AppCommands_Security_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Segurança.
        /// </summary>
        public static string AppCommands_Security_Title {
            get {
                return ResourceManager.GetString("AppCommands_Security_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Habilita/desabilita os níveis de segurança..
        /// </summary>
        public static string AppCommands_Security_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Security_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Segurança.
        /// </summary>
        public static string AppCommands_SecuritySettings_Title {
            get {
                return ResourceManager.GetString("AppCommands_SecuritySettings_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Personalizar os níveis de segurança dos arquivos da atual janela..
        /// </summary>
        public static string AppCommands_SecuritySettings_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SecuritySettings_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Segurança (F12).
        /// </summary>
        public static string AppCommands_SecuritySettings_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SecuritySettings_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Estilo Negrito.
        /// </summary>
        public static string AppCommands_SetBold_Title {
            get {
                return ResourceManager.GetString("AppCommands_SetBold_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Aplica o estilo negrito no texto selecionado no editor atual..
        /// </summary>
        public static string AppCommands_SetBold_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SetBold_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Negrito (Ctrl+B).
        /// </summary>
        public static string AppCommands_SetBold_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SetBold_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Formatar Texto como Lista com Marcadores.
        /// </summary>
        public static string AppCommands_SetBullets_Title {
            get {
                return ResourceManager.GetString("AppCommands_SetBullets_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Aplica lista com marcadores no texto selecionado..
        /// </summary>
        public static string AppCommands_SetBullets_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SetBullets_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Lista cm Marcadores.
        /// </summary>
        public static string AppCommands_SetBullets_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SetBullets_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Mudar a cor do texto.
        /// </summary>
        public static string AppCommands_SetColor_Title {
            get {
                return ResourceManager.GetString("AppCommands_SetColor_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Mudar a cor do texto selecionado..
        /// </summary>
        public static string AppCommands_SetColor_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SetColor_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Cor.
        /// </summary>
        public static string AppCommands_SetColor_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SetColor_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Estilo Itálico.
        /// </summary>
        public static string AppCommands_SetItalic_Title {
            get {
                return ResourceManager.GetString("AppCommands_SetItalic_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Aplica o estilo itálico no texto selecionado no editor atual..
        /// </summary>
        public static string AppCommands_SetItalic_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SetItalic_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Itálico (Ctrl+I).
        /// </summary>
        public static string AppCommands_SetItalic_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SetItalic_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Formatar Texto como Lista Numerada.
        /// </summary>
        public static string AppCommands_SetNumbering_Title {
            get {
                return ResourceManager.GetString("AppCommands_SetNumbering_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Aplica lista com marcadores no texto selecionado..
        /// </summary>
        public static string AppCommands_SetNumbering_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SetNumbering_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Lista Numerada.
        /// </summary>
        public static string AppCommands_SetNumbering_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SetNumbering_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Formatar com Sublinhado.
        /// </summary>
        public static string AppCommands_SetUnderline_Title {
            get {
                return ResourceManager.GetString("AppCommands_SetUnderline_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Aplica Sublinhado no texto selecionado..
        /// </summary>
        public static string AppCommands_SetUnderline_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_SetUnderline_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Sublinhado (Ctrl+U).
        /// </summary>
        public static string AppCommands_SetUnderline_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_SetUnderline_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Editor de Languages.
        /// </summary>
        public static string AppCommands_ShowLanguages_Title {
            get {
                return ResourceManager.GetString("AppCommands_ShowLanguages_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Editor de dicionário multi-lingua..
        /// </summary>
        public static string AppCommands_ShowLanguages_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ShowLanguages_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Exibir &apos;Janela&apos;.
        /// </summary>
        public static string AppCommands_ShowScreen_Title {
            get {
                return ResourceManager.GetString("AppCommands_ShowScreen_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Exibir a janela selecionada..
        /// </summary>
        public static string AppCommands_ShowScreen_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_ShowScreen_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Gráfivo de Inicialização.
        /// </summary>
        public static string AppCommands_StartupGraphic_Title {
            get {
                return ResourceManager.GetString("AppCommands_StartupGraphic_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Especifica o gráfico de inicialização para uma aplicação. O gráfico especificado é exibido quando a aplicação é aberta..
        /// </summary>
        public static string AppCommands_StartupGraphic_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_StartupGraphic_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Gráfico de Inicialização.
        /// </summary>
        public static string AppCommands_StartupGraphic_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_StartupGraphic_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Parar.
        /// </summary>
        public static string AppCommands_Stop_Title {
            get {
                return ResourceManager.GetString("AppCommands_Stop_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Fecha todas as janelas da aplicação que estão em execução e para o engine atual..
        /// </summary>
        public static string AppCommands_Stop_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Stop_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Fechar (Shift+F5).
        /// </summary>
        public static string AppCommands_Stop_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Stop_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Segurança de Templates.
        /// </summary>
        public static string AppCommands_TemplateSecurity_Title {
            get {
                return ResourceManager.GetString("AppCommands_TemplateSecurity_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Habilita/desabilita a aplicação de senha para usuários e engenharista..
        /// </summary>
        public static string AppCommands_TemplateSecurity_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_TemplateSecurity_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Segurança de Templates.
        /// </summary>
        public static string AppCommands_TemplateSecurity_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_TemplateSecurity_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Desfazer.
        /// </summary>
        public static string AppCommands_Undo_Title {
            get {
                return ResourceManager.GetString("AppCommands_Undo_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Desfaz a última ação no editor de texto atual..
        /// </summary>
        public static string AppCommands_Undo_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Undo_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Desfazer (Ctrl+Z).
        /// </summary>
        public static string AppCommands_Undo_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Undo_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Usuários.
        /// </summary>
        public static string AppCommands_Users_Title {
            get {
                return ResourceManager.GetString("AppCommands_Users_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Cria e atribuia que a janelas da aplicação os usuários e grupos que terão acesso..
        /// </summary>
        public static string AppCommands_Users_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Users_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Usuários e Grupos.
        /// </summary>
        public static string AppCommands_Users_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Users_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Validar Aplicação.
        /// </summary>
        public static string AppCommands_Validate_Application {
            get {
                return ResourceManager.GetString("AppCommands_Validate_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Executa a validação da aplicação atual..
        /// </summary>
        public static string AppCommands_Validate_Application_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Validate_Application_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Validar.
        /// </summary>
        public static string AppCommands_Validate_Application_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Validate_Application_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Validar janela ativa mostrando erros..
        /// </summary>
        public static string AppCommands_Validate_Detailed_Description {
            get {
                return ResourceManager.GetString("AppCommands_Validate_Detailed_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Validar.
        /// </summary>
        public static string AppCommands_Validate_Detailed_Title {
            get {
                return ResourceManager.GetString("AppCommands_Validate_Detailed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Validar.
        /// </summary>
        public static string AppCommands_Verify_Title {
            get {
                return ResourceManager.GetString("AppCommands_Verify_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Valida a configuração dos arquivos das janelas..
        /// </summary>
        public static string AppCommands_Verify_TooltipDescription {
            get {
                return ResourceManager.GetString("AppCommands_Verify_TooltipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Valida (F7).
        /// </summary>
        public static string AppCommands_Verify_TooltipTitle {
            get {
                return ResourceManager.GetString("AppCommands_Verify_TooltipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a O anexo excedeu o tamanho máximo de 20MB..
        /// </summary>
        public static string AppCrash_AttachmentExceedLimitSize {
            get {
                return ResourceManager.GetString("AppCrash_AttachmentExceedLimitSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Erro de envio..
        /// </summary>
        public static string AppCrash_AttachmentExceedLimitSizeTitle {
            get {
                return ResourceManager.GetString("AppCrash_AttachmentExceedLimitSizeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Informe como podemos entrar em contato.
        /// </summary>
        public static string AppCrash_Contact {
            get {
                return ResourceManager.GetString("AppCrash_Contact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Email, Telefone.
        /// </summary>
        public static string AppCrash_ContactData {
            get {
                return ResourceManager.GetString("AppCrash_ContactData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Compactar.
        /// </summary>
        public static string AppCrash_CreateZipFileCommand {
            get {
                return ResourceManager.GetString("AppCrash_CreateZipFileCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Descreva o que você estava fazendo quando o problema aconteceu..
        /// </summary>
        public static string AppCrash_Describe {
            get {
                return ResourceManager.GetString("AppCrash_Describe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Descreva a situação ocorrida no momento em que o problema aconteceu ou enviou. Clique no botão Compactar para adicionar informações de sistema da aplicação ao arquivo compactado..
        /// </summary>
        public static string AppCrash_DescribeTooltip {
            get {
                return ResourceManager.GetString("AppCrash_DescribeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Ocorreu um problema inesperado.
        ///Por favor analisar e entrar em contato.
        ///Arquivo com informações anexado..
        /// </summary>
        public static string AppCrash_EMailBody {
            get {
                return ResourceManager.GetString("AppCrash_EMailBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Ocorreu um problema inesperado.
        ///Por favor analisar e entrar em contato.
        ///Arquivo com informações anexado..
        /// </summary>
        public static string AppCrash_EMailBodyWithAttachment {
            get {
                return ResourceManager.GetString("AppCrash_EMailBodyWithAttachment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Problema inesperado em aplicação.
        /// </summary>
        public static string AppCrash_EMailSubject {
            get {
                return ResourceManager.GetString("AppCrash_EMailSubject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nome do arquivo.
        /// </summary>
        public static string AppCrash_FileName {
            get {
                return ResourceManager.GetString("AppCrash_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Arquivo compactado {0} criado na pasta {1} com sucesso..
        /// </summary>
        public static string AppCrash_FileSaved {
            get {
                return ResourceManager.GetString("AppCrash_FileSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Informação.
        /// </summary>
        public static string AppCrash_FileSavedTitle {
            get {
                return ResourceManager.GetString("AppCrash_FileSavedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nome do remetente ou email do remetente esta em branco..
        /// </summary>
        public static string AppCrash_InvalidSendMailSenderMessage {
            get {
                return ResourceManager.GetString("AppCrash_InvalidSendMailSenderMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Erro de envio..
        /// </summary>
        public static string AppCrash_InvalidSendMailSenderTitle {
            get {
                return ResourceManager.GetString("AppCrash_InvalidSendMailSenderTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvar arquivo.
        /// </summary>
        public static string AppCrash_Option_SaveToFile {
            get {
                return ResourceManager.GetString("AppCrash_Option_SaveToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Enviar email.
        /// </summary>
        public static string AppCrash_Option_SendMail {
            get {
                return ResourceManager.GetString("AppCrash_Option_SendMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Selecione uma opção de ação..
        /// </summary>
        public static string AppCrash_PleaseSelectOneOption {
            get {
                return ResourceManager.GetString("AppCrash_PleaseSelectOneOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Esconde a lista o caminho da ultima pasta selecionada.
        /// </summary>
        public static string AppCrash_SelectedFolder {
            get {
                return ResourceManager.GetString("AppCrash_SelectedFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Última pasta selecionada..
        /// </summary>
        public static string AppCrash_SelectedFolderTooltip {
            get {
                return ResourceManager.GetString("AppCrash_SelectedFolderTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Erro ao enviar arquivo por e-mail: {0}.
        /// </summary>
        public static string AppCrash_SendError {
            get {
                return ResourceManager.GetString("AppCrash_SendError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nome do arquivo compactado gerado. clique no botão Compactar para criar o arquivo..
        /// </summary>
        public static string AppCrash_SendMailAttachment {
            get {
                return ResourceManager.GetString("AppCrash_SendMailAttachment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Lista o nome do arquivo compactado gerado para anexo no email.
        /// </summary>
        public static string AppCrash_SendMailAttachmentTooltip {
            get {
                return ResourceManager.GetString("AppCrash_SendMailAttachmentTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Falha ao enviar e-mail: {0}.
        /// </summary>
        public static string AppCrash_SendMailFailed {
            get {
                return ResourceManager.GetString("AppCrash_SendMailFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Erro de Envio..
        /// </summary>
        public static string AppCrash_SendMailFailedTitle {
            get {
                return ResourceManager.GetString("AppCrash_SendMailFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Email do Remetente..
        /// </summary>
        public static string AppCrash_SendMailSenderEmail {
            get {
                return ResourceManager.GetString("AppCrash_SendMailSenderEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nome do Remetente.
        /// </summary>
        public static string AppCrash_SendMailSenderName {
            get {
                return ResourceManager.GetString("AppCrash_SendMailSenderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nome do remetente do arquivo compactado..
        /// </summary>
        public static string AppCrash_SendMailSenderNameTooltip {
            get {
                return ResourceManager.GetString("AppCrash_SendMailSenderNameTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Email do Remetente do arquivo compactado..
        /// </summary>
        public static string AppCrash_SendMailSenderTooltip {
            get {
                return ResourceManager.GetString("AppCrash_SendMailSenderTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Stack trace..
        /// </summary>
        public static string AppCrash_StackTrace {
            get {
                return ResourceManager.GetString("AppCrash_StackTrace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Parou de funcionar.
        /// </summary>
        public static string AppCrash_StoppedWorking {
            get {
                return ResourceManager.GetString("AppCrash_StoppedWorking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a ADicionando tag {0} com valor {1}.
        /// </summary>
        public static string AppendTagsFromRecipe_DebugLog {
            get {
                return ResourceManager.GetString("AppendTagsFromRecipe_DebugLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Applica para todos os membros.
        /// </summary>
        public static string Apply_To_All_Members_Caption {
            get {
                return ResourceManager.GetString("Apply_To_All_Members_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Atualiza as propriedades &apos;{0}&apos; dos membros selecionados para o atual atributo?.
        /// </summary>
        public static string Apply_To_All_Members_Confirm {
            get {
                return ResourceManager.GetString("Apply_To_All_Members_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvando senha de engenharia..
        /// </summary>
        public static string ApplyingEngineeringPassword_Caption {
            get {
                return ResourceManager.GetString("ApplyingEngineeringPassword_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Salvando senha de engenharia na aplicação atual..
        /// </summary>
        public static string ApplyingEngineeringPassword_Msg {
            get {
                return ResourceManager.GetString("ApplyingEngineeringPassword_Msg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Engine.
        /// </summary>
        public static string AppServer_Engine {
            get {
                return ResourceManager.GetString("AppServer_Engine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Banco de dados.
        /// </summary>
        public static string Audit_Database {
            get {
                return ResourceManager.GetString("Audit_Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Desabilitado.
        /// </summary>
        public static string Audit_Disabled {
            get {
                return ResourceManager.GetString("Audit_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Habilitado.
        /// </summary>
        public static string Audit_Enabled {
            get {
                return ResourceManager.GetString("Audit_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Tentativas de ED excedidas.
        /// </summary>
        public static string Audit_Logout_ESignTries {
            get {
                return ResourceManager.GetString("Audit_Logout_ESignTries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Tempo inativo excedido.
        /// </summary>
        public static string Audit_Logout_InativeTime {
            get {
                return ResourceManager.GetString("Audit_Logout_InativeTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nova entrada no banco de dados do servidor para o registro {0}.
        /// </summary>
        public static string Audit_NewEntry {
            get {
                return ResourceManager.GetString("Audit_NewEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Propriedade específica do Servidor OPC de inicialização automática. Para informações adicionais consulte o Capítulo 3.2.1.2.1 do Manual de Utilização.
        /// </summary>
        public static string AutomaticOPCServerInit_Description {
            get {
                return ResourceManager.GetString("AutomaticOPCServerInit_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Selecione um Servidor OPC disponível para inicialização automática..
        /// </summary>
        public static string AutomaticOPCServerInit_Label {
            get {
                return ResourceManager.GetString("AutomaticOPCServerInit_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Servidor OPC de inicialilzação automática. Para informações adicionais consulte o Capítulo 3.2.1.2.1 do Manual de Utilização..
        /// </summary>
        public static string AutomaticOPCServerInit_Tooltip {
            get {
                return ResourceManager.GetString("AutomaticOPCServerInit_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Backup Erro.
        /// </summary>
        public static string Backup_Error {
            get {
                return ResourceManager.GetString("Backup_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a formato invalido..
        /// </summary>
        public static string BadFormat {
            get {
                return ResourceManager.GetString("BadFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Composite Do Method cannot be called when building a macro..
        /// </summary>
        public static string BeginCompoundDo_Exception {
            get {
                return ResourceManager.GetString("BeginCompoundDo_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Ajustar.
        /// </summary>
        public static string Bitmap_StretchType_Fill {
            get {
                return ResourceManager.GetString("Bitmap_StretchType_Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nenhum.
        /// </summary>
        public static string Bitmap_StretchType_None {
            get {
                return ResourceManager.GetString("Bitmap_StretchType_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Uniform.
        /// </summary>
        public static string Bitmap_StretchType_Uniform {
            get {
                return ResourceManager.GetString("Bitmap_StretchType_Uniform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a UniformToFill.
        /// </summary>
        public static string Bitmap_StretchType_UniformToFill {
            get {
                return ResourceManager.GetString("Bitmap_StretchType_UniformToFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Bitmap.
        /// </summary>
        public static string BitmapProperty_Header {
            get {
                return ResourceManager.GetString("BitmapProperty_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nenhuma.
        /// </summary>
        public static string BoolAlarm_None {
            get {
                return ResourceManager.GetString("BoolAlarm_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Falso.
        /// </summary>
        public static string BoolAlarm_Off {
            get {
                return ResourceManager.GetString("BoolAlarm_Off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Verdadeiro.
        /// </summary>
        public static string BoolAlarm_On {
            get {
                return ResourceManager.GetString("BoolAlarm_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Alarme.
        /// </summary>
        public static string BooleanAlarm_Header {
            get {
                return ResourceManager.GetString("BooleanAlarm_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string BooleanAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("BooleanAlarm_Header_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Falso.
        /// </summary>
        public static string BooleanType_False {
            get {
                return ResourceManager.GetString("BooleanType_False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Verdadeiro.
        /// </summary>
        public static string BooleanType_True {
            get {
                return ResourceManager.GetString("BooleanType_True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Mensagem para o modo desligado.
        /// </summary>
        public static string BoolParameter_OffMessage {
            get {
                return ResourceManager.GetString("BoolParameter_OffMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Mensagem para o modo ligado.
        /// </summary>
        public static string BoolParameter_OnMessage {
            get {
                return ResourceManager.GetString("BoolParameter_OnMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Ocorreu um erro inesperado ao tentar localizar por arquivos..
        /// </summary>
        public static string BrowsePath_Exception {
            get {
                return ResourceManager.GetString("BrowsePath_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Alinhamento.
        /// </summary>
        public static string BrushDialog_Alignment {
            get {
                return ResourceManager.GetString("BrushDialog_Alignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Cores Básicas.
        /// </summary>
        public static string BrushDialog_BasicColors {
            get {
                return ResourceManager.GetString("BrushDialog_BasicColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Cores Personalizados.
        /// </summary>
        public static string BrushDialog_CustomColors {
            get {
                return ResourceManager.GetString("BrushDialog_CustomColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Dinâmico.
        /// </summary>
        public static string BrushDialog_Dynamic {
            get {
                return ResourceManager.GetString("BrushDialog_Dynamic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a O preenchimento selecionado ficará vazio se uma propriedade estiver presente..
        /// </summary>
        public static string BrushDialog_DynamicError {
            get {
                return ResourceManager.GetString("BrushDialog_DynamicError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Preenchimento.
        /// </summary>
        public static string BrushDialog_Fill {
            get {
                return ResourceManager.GetString("BrushDialog_Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Refletir na Horizontal.
        /// </summary>
        public static string BrushDialog_FlipX {
            get {
                return ResourceManager.GetString("BrushDialog_FlipX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Refletir Horizontal/Ertical.
        /// </summary>
        public static string BrushDialog_FlipXY {
            get {
                return ResourceManager.GetString("BrushDialog_FlipXY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Refletir na Vertical.
        /// </summary>
        public static string BrushDialog_FlipY {
            get {
                return ResourceManager.GetString("BrushDialog_FlipY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Gradiente.
        /// </summary>
        public static string BrushDialog_Gradient {
            get {
                return ResourceManager.GetString("BrushDialog_Gradient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Erro ao tentar configurar imagens..
        /// </summary>
        public static string BrushDialog_ImageError {
            get {
                return ResourceManager.GetString("BrushDialog_ImageError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Nenhum.
        /// </summary>
        public static string BrushDialog_None {
            get {
                return ResourceManager.GetString("BrushDialog_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Imagem.
        /// </summary>
        public static string BrushDialog_Picture {
            get {
                return ResourceManager.GetString("BrushDialog_Picture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Propriedades da Imagem.
        /// </summary>
        public static string BrushDialog_PictureProperties {
            get {
                return ResourceManager.GetString("BrushDialog_PictureProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Prévia.
        /// </summary>
        public static string BrushDialog_Preview {
            get {
                return ResourceManager.GetString("BrushDialog_Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Mostrar Imagens.
        /// </summary>
        public static string BrushDialog_StretchMode {
            get {
                return ResourceManager.GetString("BrushDialog_StretchMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Apenas Ladrilho.
        /// </summary>
        public static string BrushDialog_Tile {
            get {
                return ResourceManager.GetString("BrushDialog_Tile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Modo Apenas Ladrilho.
        /// </summary>
        public static string BrushDialog_TileMode {
            get {
                return ResourceManager.GetString("BrushDialog_TileMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Ladrilhos.
        /// </summary>
        public static string BrushDialog_Tiles {
            get {
                return ResourceManager.GetString("BrushDialog_Tiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Preenchimento do Editor.
        /// </summary>
        public static string BrushDialog_Title {
            get {
                return ResourceManager.GetString("BrushDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Uniforme.
        /// </summary>
        public static string BrushDialog_Uniform {
            get {
                return ResourceManager.GetString("BrushDialog_Uniform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Uniforme Preencher.
        /// </summary>
        public static string BrushDialog_UniformToFill {
            get {
                return ResourceManager.GetString("BrushDialog_UniformToFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Horizontal.
        /// </summary>
        public static string BrushDialog_X {
            get {
                return ResourceManager.GetString("BrushDialog_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Horizontal/Vertical.
        /// </summary>
        public static string BrushDialog_XvsY {
            get {
                return ResourceManager.GetString("BrushDialog_XvsY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Vertical.
        /// </summary>
        public static string BrushDialog_Y {
            get {
                return ResourceManager.GetString("BrushDialog_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Atributos.
        /// </summary>
        public static string btn_AHeader {
            get {
                return ResourceManager.GetString("btn_AHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Adicionar.
        /// </summary>
        public static string btnAdd {
            get {
                return ResourceManager.GetString("btnAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Adicionar Novo.
        /// </summary>
        public static string btnAddNew {
            get {
                return ResourceManager.GetString("btnAddNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Avançado.
        /// </summary>
        public static string btnAdvanced {
            get {
                return ResourceManager.GetString("btnAdvanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Aplicar.
        /// </summary>
        public static string btnApplyChanges {
            get {
                return ResourceManager.GetString("btnApplyChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Preenchimento.
        /// </summary>
        public static string btnBackground {
            get {
                return ResourceManager.GetString("btnBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Fechar.
        /// </summary>
        public static string btnClose {
            get {
                return ResourceManager.GetString("btnClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Excluir.
        /// </summary>
        public static string btnDelete {
            get {
                return ResourceManager.GetString("btnDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Descartar Mudanças.
        /// </summary>
        public static string btnDiscardChanges {
            get {
                return ResourceManager.GetString("btnDiscardChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Imagem Dinâmica.
        /// </summary>
        public static string btnDynamicImage {
            get {
                return ResourceManager.GetString("btnDynamicImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Editar.
        /// </summary>
        public static string btnEdit {
            get {
                return ResourceManager.GetString("btnEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Exportar...
        /// </summary>
        public static string btnExport {
            get {
                return ResourceManager.GetString("btnExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Importar...
        /// </summary>
        public static string btnImport {
            get {
                return ResourceManager.GetString("btnImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Novo.
        /// </summary>
        public static string btnNew {
            get {
                return ResourceManager.GetString("btnNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Não.
        /// </summary>
        public static string btnNo {
            get {
                return ResourceManager.GetString("btnNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a OK.
        /// </summary>
        public static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Remover.
        /// </summary>
        public static string btnRemove {
            get {
                return ResourceManager.GetString("btnRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Remover Tudo.
        /// </summary>
        public static string btnRemoveAll {
            get {
                return ResourceManager.GetString("btnRemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Renomear.
        /// </summary>
        public static string btnRename {
            get {
                return ResourceManager.GetString("btnRename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Resetar.
        /// </summary>
        public static string btnReset {
            get {
                return ResourceManager.GetString("btnReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Procurar....
        /// </summary>
        public static string btnSearch {
            get {
                return ResourceManager.GetString("btnSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Miniatura.
        /// </summary>
        public static string btnThumbnail {
            get {
                return ResourceManager.GetString("btnThumbnail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Atualizar.
        /// </summary>
        public static string btnUpdate {
            get {
                return ResourceManager.GetString("btnUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Janelas.
        /// </summary>
        public static string btnWindows {
            get {
                return ResourceManager.GetString("btnWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Sim.
        /// </summary>
        public static string btnYes {
            get {
                return ResourceManager.GetString("btnYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Ocorreu um erro inesperado na geração de código java..
        /// </summary>
        public static string BuildCode_Exception {
            get {
                return ResourceManager.GetString("BuildCode_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Adicionar tag.
        /// </summary>
        public static string ButtonSetTags_AddTag {
            get {
                return ResourceManager.GetString("ButtonSetTags_AddTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Remover Tag.
        /// </summary>
        public static string ButtonSetTags_RemoveTag {
            get {
                return ResourceManager.GetString("ButtonSetTags_RemoveTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Tag:.
        /// </summary>
        public static string ButtonSetTags_TagTitle {
            get {
                return ResourceManager.GetString("ButtonSetTags_TagTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Atribuir Tags.
        /// </summary>
        public static string ButtonSetTags_Title {
            get {
                return ResourceManager.GetString("ButtonSetTags_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Valor:.
        /// </summary>
        public static string ButtonSetTags_ValueTitle {
            get {
                return ResourceManager.GetString("ButtonSetTags_ValueTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Localiza uma cadeia de caracteres localizada semelhante a Alternar.
        /// </summary>
        public static string ButtonToogle {
            get {
                return ResourceManager.GetString("ButtonToogle", resourceCulture);
            }
        }
    }
}
