namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de tipo de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    public partial class StringTable {

        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Editor inválido da campanha direcionada de {0}: o valor inicial deve estar entre o valor mínimo de {1} e o valor máximo de {2}..
        /// </summary>
        public static string Edit_InvalidTo_Message {
            get {
                return ResourceManager.GetString("Edit_InvalidTo_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho relativo.
        /// </summary>
        public static string Editor_RelativePath {
            get {
                return ResourceManager.GetString("Editor_RelativePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho relativo especificado em drive diferente..
        /// </summary>
        public static string Editor_RelativePathDifferentDriver {
            get {
                return ResourceManager.GetString("Editor_RelativePathDifferentDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$NL}{$NL}Estas ferramentas são licenciadas exclusivamente para a OEM {$NL}e não podem ser usadas para o desenvolvimento de produtos comerciais. {$NL}{$NL}Consulte a documentação sobre assuntos relacionados à licença para obter informações completas, especialmente o Contrato de Licença do Logix Designer.
        /// </summary>
        public static string EducationalLicense {
            get {
                return ResourceManager.GetString("EducationalLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você tem certeza de que deseja excluir {0} emails?.
        /// </summary>
        public static string Email_ConfirmDelete {
            get {
                return ResourceManager.GetString("Email_ConfirmDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Por favor, verifique no seu provedor de Email as configurações SMTP! O “Email Sender” aceita as seguintes portas para o SMTP: 587, 465, 25, e 2525..
        /// </summary>
        public static string Email_EmailInfo {
            get {
                return ResourceManager.GetString("Email_EmailInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alias é obrigatório. {$NL}Por favor defina o Alias do email..
        /// </summary>
        public static string Email_Error_Alias {
            get {
                return ResourceManager.GetString("Email_Error_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Email é obrigatório. {$NL}Por favor defina o endereço do email..
        /// </summary>
        public static string Email_Error_Email {
            get {
                return ResourceManager.GetString("Email_Error_Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Porta SMTP é obrigatório. {$NL}Por favor defina a porta SMTP do email..
        /// </summary>
        public static string Email_Error_SmtpPort {
            get {
                return ResourceManager.GetString("Email_Error_SmtpPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alias.
        /// </summary>
        public static string Email_Label_Alias {
            get {
                return ResourceManager.GetString("Email_Label_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome de Exibição.
        /// </summary>
        public static string Email_Label_DisplayName {
            get {
                return ResourceManager.GetString("Email_Label_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Email.
        /// </summary>
        public static string Email_Label_Email {
            get {
                return ResourceManager.GetString("Email_Label_Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Senha.
        /// </summary>
        public static string Email_Label_Password {
            get {
                return ResourceManager.GetString("Email_Label_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Host SMTP.
        /// </summary>
        public static string Email_Label_SmtpHost {
            get {
                return ResourceManager.GetString("Email_Label_SmtpHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Porta SMTP.
        /// </summary>
        public static string Email_Label_SmtpPort {
            get {
                return ResourceManager.GetString("Email_Label_SmtpPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Usuário.
        /// </summary>
        public static string Email_Label_UserName {
            get {
                return ResourceManager.GetString("Email_Label_UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome do usuário onde o email será enviado. (Caso não seja informado, será definido pelo campo Email!).
        /// </summary>
        public static string Email_Label_UserName_Tooltip {
            get {
                return ResourceManager.GetString("Email_Label_UserName_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Gerenciar Contas de Email.
        /// </summary>
        public static string Email_ManageEmail {
            get {
                return ResourceManager.GetString("Email_ManageEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O número de destino do Whatsapp é obrigatório. {$NL}Por favor defina o número que receberá a mensagem..
        /// </summary>
        public static string Email_WhatsappInfo {
            get {
                return ResourceManager.GetString("Email_WhatsappInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exceção no método EndCompoundDo..
        /// </summary>
        public static string EndCompoundDo_Exception {
            get {
                return ResourceManager.GetString("EndCompoundDo_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro de login do sistema. Retornando ao dispositivo para a aplicação..
        /// </summary>
        public static string EngineeringAccess_Error_login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Error_login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string EngineeringAccess_Login_Cancel {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$B}ACESSO A APLICAÇÃO.
        /// </summary>
        public static string EngineeringAccess_Login_Header {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Login.
        /// </summary>
        public static string EngineeringAccess_Login_Login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Senha.
        /// </summary>
        public static string EngineeringAccess_Login_Password {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a ACESSO A APLICAÇÃO.
        /// </summary>
        public static string EngineeringAccess_Login_Title {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Usuário.
        /// </summary>
        public static string EngineeringAccess_Login_User {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não é possível criar novas variaveis já que o limite foi atingido..
        /// </summary>
        public static string EngineeringNumberOfTags_CantCreateMoreTags {
            get {
                return ResourceManager.GetString("EngineeringNumberOfTags_CantCreateMoreTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Execução de engenheiros pausada.
        /// </summary>
        public static string EngineService_EnginesExecutionPaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Execução de engenheiros continuada.
        /// </summary>
        public static string EngineService_EnginesExecutionUnpaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionUnpaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitado.
        /// </summary>
        public static string Enumeration_IsEnabled {
            get {
                return ResourceManager.GetString("Enumeration_IsEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string Enumeration_Name {
            get {
                return ResourceManager.GetString("Enumeration_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A verificação de integridade do arquivo anterior falhou, selecione se deseja sobrescrever a verificação utilizando a nova versão do ConfigSuite..
        /// </summary>
        public static string Error_DocumentHashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falha na Verificação do Arquivo.
        /// </summary>
        public static string Error_DocumentHashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Configuração não encontrada..
        /// </summary>
        public static string Error_DocumentNotFound {
            get {
                return ResourceManager.GetString("Error_DocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Endereço IP ou Porta incorretos!.
        /// </summary>
        public static string Error_DW_IpOrPort {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro na configuração do Data Watcher.
        /// </summary>
        public static string Error_DW_IpOrPort_Title {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você deseja ignorar a verificação para permitir a alteração da senha da configuração?.
        /// </summary>
        public static string Error_HashDoesntMatch_DlgChangeEngPassMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgChangeEngPassMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você deseja ignorar a verificação e continuar a abertura do arquivo?.
        /// </summary>
        public static string Error_HashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Verificação do Arquivo Falhou.
        /// </summary>
        public static string Error_HashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Senha incorreta..
        /// </summary>
        public static string Error_IncorrectEngineeringPassword {
            get {
                return ResourceManager.GetString("Error_IncorrectEngineeringPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor inicial deve ser maior ou igual ao mínimo e menor que o máximo..
        /// </summary>
        public static string Error_InitialValueOutOfRange {
            get {
                return ResourceManager.GetString("Error_InitialValueOutOfRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor máximo menor que o valor inicial..
        /// </summary>
        public static string Error_MaxValueLessThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanInitialValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor máximo menor que o valor mínimo..
        /// </summary>
        public static string Error_MaxValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanMinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor mínimo maior que o valor inicial..
        /// </summary>
        public static string Error_MinValueGreaterThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanInitialValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor mínimo maior que o valor máximo..
        /// </summary>
        public static string Error_MinValueGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi especificado.
        /// </summary>
        public static string Error_NotSpecified {
            get {
                return ResourceManager.GetString("Error_NotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Objeto não encontrado..
        /// </summary>
        public static string Error_ObjectNotFound {
            get {
                return ResourceManager.GetString("Error_ObjectNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao abrir o arquivo. Godas o conteúdo do arquivo..
        /// </summary>
        public static string Error_Open_Document {
            get {
                return ResourceManager.GetString("Error_Open_Document", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$NL}{$NL}Por favor restaure o seu backup antes de qualquer ação..
        /// </summary>
        public static string Error_Open_Document_Restore_Backup {
            get {
                return ResourceManager.GetString("Error_Open_Document_Restore_Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao abrir o arquivo de retentivas. Godas do arquivo de retentivas..
        /// </summary>
        public static string Error_Open_Retentive {
            get {
                return ResourceManager.GetString("Error_Open_Retentive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$NL}{$NL}Por favor restaure o seu backup antes de qualquer ação..
        /// </summary>
        public static string Error_Open_Retentive_Restore_Backup {
            get {
                return ResourceManager.GetString("Error_Open_Retentive_Restore_Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}O valor inicial deve ser maior ou igual ao valor mínimo..
        /// </summary>
        public static string Error_ValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_ValueLessThanMinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome vazio..
        /// </summary>
        public static string ErrorEmptyName {
            get {
                return ResourceManager.GetString("ErrorEmptyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao processar text/html..
        /// </summary>
        public static string ErrorHTMLProcess {
            get {
                return ResourceManager.GetString("ErrorHTMLProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tamanho de lista do objeto é diferente da lista de pontos..
        /// </summary>
        public static string ErrorObjWithPointsSize {
            get {
                return ResourceManager.GetString("ErrorObjWithPointsSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Limite de variáveis excedido..
        /// </summary>
        public static string ErrorSaveListMTV {
            get {
                return ResourceManager.GetString("ErrorSaveListMTV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exceção ao acessar tag..
        /// </summary>
        public static string ErrorTag {
            get {
                return ResourceManager.GetString("ErrorTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi possível criar pasta. Verifique se você tem permissão de escrita no diretório..
        /// </summary>
        public static string ErrorToCreateFolder {
            get {
                return ResourceManager.GetString("ErrorToCreateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Assinar.
        /// </summary>
        public static string ESign {
            get {
                return ResourceManager.GetString("ESign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falha na assinatura. Operação cancelada..
        /// </summary>
        public static string ESignFailed {
            get {
                return ResourceManager.GetString("ESignFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ação.
        /// </summary>
        public static string Event_Action {
            get {
                return ResourceManager.GetString("Event_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipo de ação.
        /// </summary>
        public static string Event_Action_Type {
            get {
                return ResourceManager.GetString("Event_Action_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a abril.
        /// </summary>
        public static string Event_April {
            get {
                return ResourceManager.GetString("Event_April", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a agosto.
        /// </summary>
        public static string Event_August {
            get {
                return ResourceManager.GetString("Event_August", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Condição.
        /// </summary>
        public static string Event_Condition {
            get {
                return ResourceManager.GetString("Event_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Diário.
        /// </summary>
        public static string Event_Daily {
            get {
                return ResourceManager.GetString("Event_Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Data: .
        /// </summary>
        public static string Event_Date {
            get {
                return ResourceManager.GetString("Event_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Data e hora. Ex: 05/08/2019 17:00:00.
        /// </summary>
        public static string Event_DateTime {
            get {
                return ResourceManager.GetString("Event_DateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a dia(s).
        /// </summary>
        public static string Event_Days {
            get {
                return ResourceManager.GetString("Event_Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Dia(s):.
        /// </summary>
        public static string Event_DaysColon {
            get {
                return ResourceManager.GetString("Event_DaysColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a DeadBand.
        /// </summary>
        public static string Event_DeadBand {
            get {
                return ResourceManager.GetString("Event_DeadBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a dezembro.
        /// </summary>
        public static string Event_December {
            get {
                return ResourceManager.GetString("Event_December", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string Event_Enable {
            get {
                return ResourceManager.GetString("Event_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Expressão.
        /// </summary>
        public static string Event_Expression {
            get {
                return ResourceManager.GetString("Event_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a fevereiro.
        /// </summary>
        public static string Event_February {
            get {
                return ResourceManager.GetString("Event_February", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a primeiro.
        /// </summary>
        public static string Event_First {
            get {
                return ResourceManager.GetString("Event_First", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a quarto.
        /// </summary>
        public static string Event_Fourth {
            get {
                return ResourceManager.GetString("Event_Fourth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a sexta-feira.
        /// </summary>
        public static string Event_Friday {
            get {
                return ResourceManager.GetString("Event_Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Data inicial.
        /// </summary>
        public static string Event_Initial_Date {
            get {
                return ResourceManager.GetString("Event_Initial_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Intervalo.
        /// </summary>
        public static string Event_Interval {
            get {
                return ResourceManager.GetString("Event_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a janeiro.
        /// </summary>
        public static string Event_January {
            get {
                return ResourceManager.GetString("Event_January", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a julho.
        /// </summary>
        public static string Event_July {
            get {
                return ResourceManager.GetString("Event_July", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a junho.
        /// </summary>
        public static string Event_June {
            get {
                return ResourceManager.GetString("Event_June", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a último.
        /// </summary>
        public static string Event_Last {
            get {
                return ResourceManager.GetString("Event_Last", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a março.
        /// </summary>
        public static string Event_March {
            get {
                return ResourceManager.GetString("Event_March", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a maio.
        /// </summary>
        public static string Event_May {
            get {
                return ResourceManager.GetString("Event_May", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a segunda-feira.
        /// </summary>
        public static string Event_Monday {
            get {
                return ResourceManager.GetString("Event_Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Mensal.
        /// </summary>
        public static string Event_Monthly {
            get {
                return ResourceManager.GetString("Event_Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a mês(es).
        /// </summary>
        public static string Event_Months {
            get {
                return ResourceManager.GetString("Event_Months", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag não foi encontrada.
        /// </summary>
        public static string Event_NoDatabaseItem {
            get {
                return ResourceManager.GetString("Event_NoDatabaseItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a novembro.
        /// </summary>
        public static string Event_November {
            get {
                return ResourceManager.GetString("Event_November", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a outubro.
        /// </summary>
        public static string Event_October {
            get {
                return ResourceManager.GetString("Event_October", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a em.
        /// </summary>
        public static string Event_On {
            get {
                return ResourceManager.GetString("Event_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Reutilizar a cada.
        /// </summary>
        public static string Event_RecurEvery {
            get {
                return ResourceManager.GetString("Event_RecurEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a sábado.
        /// </summary>
        public static string Event_Saturday {
            get {
                return ResourceManager.GetString("Event_Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a segundo.
        /// </summary>
        public static string Event_Second {
            get {
                return ResourceManager.GetString("Event_Second", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante &lt;selecione um&gt;.
        /// </summary>
        public static string Event_SelectOne {
            get {
                return ResourceManager.GetString("Event_SelectOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a setembro.
        /// </summary>
        public static string Event_September {
            get {
                return ResourceManager.GetString("Event_September", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a domingo.
        /// </summary>
        public static string Event_Sunday {
            get {
                return ResourceManager.GetString("Event_Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a terceiro.
        /// </summary>
        public static string Event_Third {
            get {
                return ResourceManager.GetString("Event_Third", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a quinta-feira.
        /// </summary>
        public static string Event_Thursday {
            get {
                return ResourceManager.GetString("Event_Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Hora: .
        /// </summary>
        public static string Event_Time {
            get {
                return ResourceManager.GetString("Event_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Parâmetro para trigger condição de evento.
        /// </summary>
        public static string Event_Trigger {
            get {
                return ResourceManager.GetString("Event_Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a terça-feira.
        /// </summary>
        public static string Event_Tuesday {
            get {
                return ResourceManager.GetString("Event_Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipo.
        /// </summary>
        public static string Event_Type {
            get {
                return ResourceManager.GetString("Event_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a quarta-feira.
        /// </summary>
        public static string Event_Wednesday {
            get {
                return ResourceManager.GetString("Event_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Semanal.
        /// </summary>
        public static string Event_Weekly {
            get {
                return ResourceManager.GetString("Event_Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a semana(s) em: .
        /// </summary>
        public static string Event_WeeksOn {
            get {
                return ResourceManager.GetString("Event_WeeksOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Evento.
        /// </summary>
        public static string Events_Alias {
            get {
                return ResourceManager.GetString("Events_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Existem {0} eventos com erro de compilação! .
        /// </summary>
        public static string Events_ErrorFound {
            get {
                return ResourceManager.GetString("Events_ErrorFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi possível carregar os eventos devido a erro de compilação.
        /// </summary>
        public static string Events_ErrorLoad {
            get {
                return ResourceManager.GetString("Events_ErrorLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a &lt;selecione um&gt;.
        /// </summary>
        public static string Events_SelectOne {
            get {
                return ResourceManager.GetString("Events_SelectOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Compilar.
        /// </summary>
        public static string EventsCompile_Title {
            get {
                return ResourceManager.GetString("EventsCompile_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome do evento.
        /// </summary>
        public static string EventsEditor_Name {
            get {
                return ResourceManager.GetString("EventsEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filtro.
        /// </summary>
        public static string EventsFilter_Header {
            get {
                return ResourceManager.GetString("EventsFilter_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Reset database event manager..
        /// </summary>
        public static string EventsManager_DebugLog_Database {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Database error!.
        /// </summary>
        public static string EventsManager_DebugLog_Database_Error {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Database_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Reset disk event manager..
        /// </summary>
        public static string EventsManager_DebugLog_Disk {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Disk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falha na execução..
        /// </summary>
        public static string ExecutionFailed {
            get {
                return ResourceManager.GetString("ExecutionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a  password expirou! Por favor, mude a sua senha e depois login novamente. {0}.
        /// </summary>
        public static string Expired_Password {
            get {
                return ResourceManager.GetString("Expired_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exportar.
        /// </summary>
        public static string Export_Message {
            get {
                return ResourceManager.GetString("Export_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O aplicativo do Optimus não foi encontrado e por isso não será possível realizar a exportação..
        /// </summary>
        public static string ExportBROptimus_AppNotFoundCaption {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppNotFoundCaption", resourceCulture);
            }
        }
        
        public static string ExportBROptimus_AppNotFoundText {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppNotFoundText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O aplicativo do Optimus será fechado para que a exportação ocorra. Uma nova versão pode ser aberta na sequencia, certifique-se de salvar o seu aplicativo de Optimus caso tenha realizado alterações.
        ///Deseja continuar?.
        /// </summary>
        public static string ExportBROptimus_AppReplaceCaption {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppReplaceCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O aplicativo do Optimus será fechado para que a exportação ocorra. Será iniciado o aplicativo do Optimus com a configuração exportada em sequencia. Verificar se o Optimus não está com alterações pendentes..
        /// </summary>
        public static string ExportBROptimus_AppReplaceText {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppReplaceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alterar.
        /// </summary>
        public static string ExportFunctionLibrary_ChangePath {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_ChangePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecione um caminho e nome de arquivo para exportar....
        /// </summary>
        public static string ExportFunctionLibrary_CompleteFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_CompleteFileName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a ExportedClassesFunctions.
        /// </summary>
        public static string ExportFunctionLibrary_DefaultDocumentName {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DefaultDocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a CS Classes/Functions (*{0})|*{0}.
        /// </summary>
        public static string ExportFunctionLibrary_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DocumentExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo {0} já existente. Deseja substituir?.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Atenção!.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Classes e funções a serem exportadas.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedClassesFunctions_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedClassesFunctions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome: .
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFileName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho: .
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFolder {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exportado com sucesso!.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sucesso!.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exportar classes/funções.
        /// </summary>
        public static string ExportImportFunctionDlg_ExportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ExportFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Importar classes/funções.
        /// </summary>
        public static string ExportImportFunctionDlg_ImportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ImportFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Diretório onde copiar o arquivo de saída!.
        /// </summary>
        public static string ExportTagsByTimestamp_Error_Directory {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_Error_Directory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exceção de acesso a banco de dados..
        /// </summary>
        public static string ExportTagsByTimestamp_Exception {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Parâmetros de chamada errados!.
        /// </summary>
        public static string ExportTagsByTimestamp_WrongParameter {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_WrongParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tabela de Classes dos Objetos de Usuário (*.CS_UDSE)|*.CS_UDSE.
        /// </summary>
        public static string ExportUserObjects_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportUserObjects_DocumentExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Expressão.
        /// </summary>
        public static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}A expressão deve resultar em uma cor válida de acordo com o sistema do campo colorista (0 a 255), ou um valor a ser mapeado pela cor inicial e final..
        /// </summary>
        public static string Expression_DynColor {
            get {
                return ResourceManager.GetString("Expression_DynColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}Expressão deve resultar em um valor do tipo booleano ou inteiro..
        /// </summary>
        public static string Expression_or_double_error {
            get {
                return ResourceManager.GetString("Expression_or_double_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro em {0}{1}. Verifique o valor resultante da expressão {2} e o tamanho do array {3}..
        /// </summary>
        public static string ExpressionArraySizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionArraySizeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sem código de execução.
        /// </summary>
        public static string ExpressionBox_EmptyScript {
            get {
                return ResourceManager.GetString("ExpressionBox_EmptyScript", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O campo {0}{1} deve resultar em um valor do tipo inteiro..
        /// </summary>
        public static string ExpressionIntegerSizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionIntegerSizeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro em {0}{1}. Verifique se o valor resultante da expressão {2} é compatível com o tipo {3}..
        /// </summary>
        public static string ExpressionSizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionSizeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro em {0}{1}. Verifique se o valor resultante da expressão {2} é compatível com o tipo {3 != null}{3}{4 == true}[{5}] {/4}{3 == null}indefinido{/3}.
        /// </summary>
        public static string ExpressionSizeInvalidd {
            get {
                return ResourceManager.GetString("ExpressionSizeInvalidd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}Verifique a expressão do campo {0}{1}. {2}. Linha {3}, coluna {4}.
        /// </summary>
        public static string ExpressionSyntaxError {
            get {
                return ResourceManager.GetString("ExpressionSyntaxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falso Éstá habilitado.
        /// </summary>
        public static string False_IsEnabled {
            get {
                return ResourceManager.GetString("False_IsEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Resultado falso.
        /// </summary>
        public static string False_Message {
            get {
                return ResourceManager.GetString("False_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Prioridade Resultado falso.
        /// </summary>
        public static string False_Priority {
            get {
                return ResourceManager.GetString("False_Priority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O arquivo já existe..
        /// </summary>
        public static string FileAlreadyExists {
            get {
                return ResourceManager.GetString("FileAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O arquivo não foi encontrado!.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Dias para guardar os arquivos de backup/exportação: .
        /// </summary>
        public static string Files_DaysToKeep {
            get {
                return ResourceManager.GetString("Files_DaysToKeep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao salvar documento!.
        /// </summary>
        public static string FileSaveError {
            get {
                return ResourceManager.GetString("FileSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo gravado com sucesso!.
        /// </summary>
        public static string FileSaveSuccessfully {
            get {
                return ResourceManager.GetString("FileSaveSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao gravar no arquivo!.
        /// </summary>
        public static string FileService_ErrorWrite {
            get {
                return ResourceManager.GetString("FileService_ErrorWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo sem extensão.
        /// </summary>
        public static string Filewithoutextension {
            get {
                return ResourceManager.GetString("Filewithoutextension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filtro.
        /// </summary>
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Todos arquivos(*.*)|*.*.
        /// </summary>
        public static string Filter_All {
            get {
                return ResourceManager.GetString("Filter_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo Json (*.json)|*.json.
        /// </summary>
        public static string Filter_Json {
            get {
                return ResourceManager.GetString("Filter_Json", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filtro.
        /// </summary>
        public static string FilterText {
            get {
                return ResourceManager.GetString("FilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar.
        /// </summary>
        public static string FindTags_btSearch {
            get {
                return ResourceManager.GetString("FindTags_btSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Todos os arquivos.
        /// </summary>
        public static string FindTags_cbAllFiles {
            get {
                return ResourceManager.GetString("FindTags_cbAllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecionar pasta.
        /// </summary>
        public static string FindTags_cbBrowseForFolder {
            get {
                return ResourceManager.GetString("FindTags_cbBrowseForFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo atual.
        /// </summary>
        public static string FindTags_cbCurrentFile {
            get {
                return ResourceManager.GetString("FindTags_cbCurrentFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Match de palavras.
        /// </summary>
        public static string FindTags_chbMatchWords {
            get {
                return ResourceManager.GetString("FindTags_chbMatchWords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar tags.
        /// </summary>
        public static string FindTags_FindTags {
            get {
                return ResourceManager.GetString("FindTags_FindTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Opções.
        /// </summary>
        public static string FindTags_Options {
            get {
                return ResourceManager.GetString("FindTags_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar por.
        /// </summary>
        public static string FindTags_SearchBy {
            get {
                return ResourceManager.GetString("FindTags_SearchBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar em.
        /// </summary>
        public static string FindTags_SearchIn {
            get {
                return ResourceManager.GetString("FindTags_SearchIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sinalizador Parado.
        /// </summary>
        public static string Flag_Stopped {
            get {
                return ResourceManager.GetString("Flag_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Espelhar Ambos.
        /// </summary>
        public static string Flip_Both {
            get {
                return ResourceManager.GetString("Flip_Both", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Espelhar Horizontal.
        /// </summary>
        public static string Flip_Horizontal {
            get {
                return ResourceManager.GetString("Flip_Horizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nenhum.
        /// </summary>
        public static string Flip_None {
            get {
                return ResourceManager.GetString("Flip_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Espelhar verticalmente.
        /// </summary>
        public static string Flip_Vertical {
            get {
                return ResourceManager.GetString("Flip_Vertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Linha base:.
        /// </summary>
        public static string FontChooser_Baseline {
            get {
                return ResourceManager.GetString("FontChooser_Baseline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Descritiva.
        /// </summary>
        public static string FontChooser_Descriptive {
            get {
                return ResourceManager.GetString("FontChooser_Descriptive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante feature.
        /// </summary>
        public static string FontChooser_Feature {
            get {
                return ResourceManager.GetString("FontChooser_Feature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Descrição da fonte:.
        /// </summary>
        public static string FontChooser_FontDescription {
            get {
                return ResourceManager.GetString("FontChooser_FontDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Família de fontes:.
        /// </summary>
        public static string FontChooser_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_FontFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Licença:.
        /// </summary>
        public static string FontChooser_License {
            get {
                return ResourceManager.GetString("FontChooser_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sobrelinha:.
        /// </summary>
        public static string FontChooser_Overline {
            get {
                return ResourceManager.GetString("FontChooser_Overline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pré-visualização.
        /// </summary>
        public static string FontChooser_Preview {
            get {
                return ResourceManager.GetString("FontChooser_Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Amostra.
        /// </summary>
        public static string FontChooser_Sample {
            get {
                return ResourceManager.GetString("FontChooser_Sample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz.
        /// </summary>
        public static string FontChooser_Sample_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_Sample_FontFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pontos..
        /// </summary>
        public static string FontChooser_Sample_Points {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Points", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Typeface:.
        /// </summary>
        public static string FontChooser_Sample_Typeface {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Typeface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Amostras:.
        /// </summary>
        public static string FontChooser_Samples {
            get {
                return ResourceManager.GetString("FontChooser_Samples", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecionar:.
        /// </summary>
        public static string FontChooser_Selection {
            get {
                return ResourceManager.GetString("FontChooser_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tamanho.
        /// </summary>
        public static string FontChooser_Size {
            get {
                return ResourceManager.GetString("FontChooser_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Strikethrough.
        /// </summary>
        public static string FontChooser_Strikethrough {
            get {
                return ResourceManager.GetString("FontChooser_Strikethrough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecione uma fonte.
        /// </summary>
        public static string FontChooser_Title {
            get {
                return ResourceManager.GetString("FontChooser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Typeface:.
        /// </summary>
        public static string FontChooser_TypeFace {
            get {
                return ResourceManager.GetString("FontChooser_TypeFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipográfica.
        /// </summary>
        public static string FontChooser_Typographic {
            get {
                return ResourceManager.GetString("FontChooser_Typographic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sublinhado.
        /// </summary>
        public static string FontChooser_Underline {
            get {
                return ResourceManager.GetString("FontChooser_Underline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Deadband para retorno.
        /// </summary>
        public static string Freeze_Deadband {
            get {
                return ResourceManager.GetString("Freeze_Deadband", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string Freeze_IsEnabled {
            get {
                return ResourceManager.GetString("Freeze_IsEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Mensagem para retorno.
        /// </summary>
        public static string Freeze_Message {
            get {
                return ResourceManager.GetString("Freeze_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Prioridade para retorno.
        /// </summary>
        public static string Freeze_Priority {
            get {
                return ResourceManager.GetString("Freeze_Priority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Deadband.
        /// </summary>
        public static string FreezeAlarm_Header_DeadBand {
            get {
                return ResourceManager.GetString("FreezeAlarm_Header_DeadBand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string FreezeWatchDogAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("FreezeWatchDogAlarm_Header_Enable", resourceCulture);
            }
        }
    }
}
