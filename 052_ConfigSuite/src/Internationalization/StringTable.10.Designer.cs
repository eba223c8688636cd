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
                return ResourceManager.GetString("Edit_InvalidTo_Message", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho relativo.
        /// </summary>
        public static string Editor_RelativePath {
            get {
                return ResourceManager.GetString("Editor_RelativePath", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho relativo especificado em drive diferente..
        /// </summary>
        public static string Editor_RelativePathDifferentDriver {
            get {
                return ResourceManager.GetString("Editor_RelativePathDifferentDriver", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$NL}{$NL}Estas ferramentas são licenciadas exclusivamente para a OEM {$NL}e não podem ser usadas para o desenvolvimento de produtos comerciais. {$NL}{$NL}Consulte a documentação sobre assuntos relacionados à licença para obter informações completas, especialmente o Contrato de Licença do Logix Designer.
        /// </summary>
        public static string EducationalLicense {
            get {
                return ResourceManager.GetString("EducationalLicense", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você tem certeza de que deseja excluir {0} emails?.
        /// </summary>
        public static string Email_ConfirmDelete {
            get {
                return ResourceManager.GetString("Email_ConfirmDelete", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Por favor, verifique no seu provedor de Email as configurações SMTP! O “Email Sender” aceita as seguintes portas para o SMTP: 587, 465, 25, e 2525..
        /// </summary>
        public static string Email_EmailInfo {
            get {
                return ResourceManager.GetString("Email_EmailInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alias é obrigatório. {$NL}Por favor defina o Alias do email..
        /// </summary>
        public static string Email_Error_Alias {
            get {
                return ResourceManager.GetString("Email_Error_Alias", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Email é obrigatório. {$NL}Por favor defina o endereço do email..
        /// </summary>
        public static string Email_Error_Email {
            get {
                return ResourceManager.GetString("Email_Error_Email", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Porta SMTP é obrigatório. {$NL}Por favor defina a porta SMTP do email..
        /// </summary>
        public static string Email_Error_SmtpPort {
            get {
                return ResourceManager.GetString("Email_Error_SmtpPort", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alias.
        /// </summary>
        public static string Email_Label_Alias {
            get {
                return ResourceManager.GetString("Email_Label_Alias", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome de Exibição.
        /// </summary>
        public static string Email_Label_DisplayName {
            get {
                return ResourceManager.GetString("Email_Label_DisplayName", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Email.
        /// </summary>
        public static string Email_Label_Email {
            get {
                return ResourceManager.GetString("Email_Label_Email", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Senha.
        /// </summary>
        public static string Email_Label_Password {
            get {
                return ResourceManager.GetString("Email_Label_Password", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Host SMTP.
        /// </summary>
        public static string Email_Label_SmtpHost {
            get {
                return ResourceManager.GetString("Email_Label_SmtpHost", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Porta SMTP.
        /// </summary>
        public static string Email_Label_SmtpPort {
            get {
                return ResourceManager.GetString("Email_Label_SmtpPort", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Usuário.
        /// </summary>
        public static string Email_Label_UserName {
            get {
                return ResourceManager.GetString("Email_Label_UserName", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome do usuário onde o email será enviado. (Caso não seja informado, será definido pelo campo Email!).
        /// </summary>
        public static string Email_Label_UserName_Tooltip {
            get {
                return ResourceManager.GetString("Email_Label_UserName_Tooltip", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Gerenciar Contas de Email.
        /// </summary>
        public static string Email_ManageEmail {
            get {
                return ResourceManager.GetString("Email_ManageEmail", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O número de destino do Whatsapp é obrigatório. {$NL}Por favor defina o número que receberá a mensagem..
        /// </summary>
        public static string Email_WhatsappInfo {
            get {
                return ResourceManager.GetString("Email_WhatsappInfo", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exceção no método EndCompoundDo..
        /// </summary>
        public static string EndCompoundDo_Exception {
            get {
                return ResourceManager.GetString("EndCompoundDo_Exception", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro de login do sistema. Retornando ao dispositivo para a aplicação..
        /// </summary>
        public static string EngineeringAccess_Error_login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Error_login", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string EngineeringAccess_Login_Cancel {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Cancel", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$B}ACESSO A APLICAÇÃO.
        /// </summary>
        public static string EngineeringAccess_Login_Header {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Header", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Login.
        /// </summary>
        public static string EngineeringAccess_Login_Login {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Login", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Senha.
        /// </summary>
        public static string EngineeringAccess_Login_Password {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Password", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a ACESSO A APLICAÇÃO.
        /// </summary>
        public static string EngineeringAccess_Login_Title {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Usuário.
        /// </summary>
        public static string EngineeringAccess_Login_User {
            get {
                return ResourceManager.GetString("EngineeringAccess_Login_User", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não é possível criar novas variaveis já que o limite foi atingido..
        /// </summary>
        public static string EngineeringNumberOfTags_CantCreateMoreTags {
            get {
                return ResourceManager.GetString("EngineeringNumberOfTags_CantCreateMoreTags", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Execução de engenheiros pausada.
        /// </summary>
        public static string EngineService_EnginesExecutionPaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionPaused", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Execução de engenheiros continuada.
        /// </summary>
        public static string EngineService_EnginesExecutionUnpaused {
            get {
                return ResourceManager.GetString("EngineService_EnginesExecutionUnpaused", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitado.
        /// </summary>
        public static string Enumeration_IsEnabled {
            get {
                return ResourceManager.GetString("Enumeration_IsEnabled", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string Enumeration_Name {
            get {
                return ResourceManager.GetString("Enumeration_Name", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A verificação de integridade do arquivo anterior falhou, selecione se deseja sobrescrever a verificação utilizando a nova versão do ConfigSuite..
        /// </summary>
        public static string Error_DocumentHashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgMsg", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falha na Verificação do Arquivo.
        /// </summary>
        public static string Error_DocumentHashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_DocumentHashDoesntMatch_DlgTitle", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Configuração não encontrada..
        /// </summary>
        public static string Error_DocumentNotFound {
            get {
                return ResourceManager.GetString("Error_DocumentNotFound", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Endereço IP ou Porta incorretos!.
        /// </summary>
        public static string Error_DW_IpOrPort {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro na configuração do Data Watcher.
        /// </summary>
        public static string Error_DW_IpOrPort_Title {
            get {
                return ResourceManager.GetString("Error_DW_IpOrPort_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você deseja ignorar a verificação para permitir a alteração da senha da configuração?.
        /// </summary>
        public static string Error_HashDoesntMatch_DlgChangeEngPassMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgChangeEngPassMsg", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você deseja ignorar a verificação e continuar a abertura do arquivo?.
        /// </summary>
        public static string Error_HashDoesntMatch_DlgMsg {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgMsg", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Verificação do Arquivo Falhou.
        /// </summary>
        public static string Error_HashDoesntMatch_DlgTitle {
            get {
                return ResourceManager.GetString("Error_HashDoesntMatch_DlgTitle", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Senha incorreta..
        /// </summary>
        public static string Error_IncorrectEngineeringPassword {
            get {
                return ResourceManager.GetString("Error_IncorrectEngineeringPassword", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor inicial deve ser maior ou igual ao mínimo e menor que o máximo..
        /// </summary>
        public static string Error_InitialValueOutOfRange {
            get {
                return ResourceManager.GetString("Error_InitialValueOutOfRange", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor máximo menor que o valor inicial..
        /// </summary>
        public static string Error_MaxValueLessThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanInitialValue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor máximo menor que o valor mínimo..
        /// </summary>
        public static string Error_MaxValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_MaxValueLessThanMinValue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor mínimo maior que o valor inicial..
        /// </summary>
        public static string Error_MinValueGreaterThanInitialValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanInitialValue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Valor mínimo maior que o valor máximo..
        /// </summary>
        public static string Error_MinValueGreaterThanMaxValue {
            get {
                return ResourceManager.GetString("Error_MinValueGreaterThanMaxValue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi especificado.
        /// </summary>
        public static string Error_NotSpecified {
            get {
                return ResourceManager.GetString("Error_NotSpecified", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Objeto não encontrado..
        /// </summary>
        public static string Error_ObjectNotFound {
            get {
                return ResourceManager.GetString("Error_ObjectNotFound", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao abrir o arquivo. Godas o conteúdo do arquivo..
        /// </summary>
        public static string Error_Open_Document {
            get {
                return ResourceManager.GetString("Error_Open_Document", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$NL}{$NL}Por favor restaure o seu backup antes de qualquer ação..
        /// </summary>
        public static string Error_Open_Document_Restore_Backup {
            get {
                return ResourceManager.GetString("Error_Open_Document_Restore_Backup", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao abrir o arquivo de retentivas. Godas do arquivo de retentivas..
        /// </summary>
        public static string Error_Open_Retentive {
            get {
                return ResourceManager.GetString("Error_Open_Retentive", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$NL}{$NL}Por favor restaure o seu backup antes de qualquer ação..
        /// </summary>
        public static string Error_Open_Retentive_Restore_Backup {
            get {
                return ResourceManager.GetString("Error_Open_Retentive_Restore_Backup", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}O valor inicial deve ser maior ou igual ao valor mínimo..
        /// </summary>
        public static string Error_ValueLessThanMinValue {
            get {
                return ResourceManager.GetString("Error_ValueLessThanMinValue", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome vazio..
        /// </summary>
        public static string ErrorEmptyName {
            get {
                return ResourceManager.GetString("ErrorEmptyName", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao processar text/html..
        /// </summary>
        public static string ErrorHTMLProcess {
            get {
                return ResourceManager.GetString("ErrorHTMLProcess", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tamanho de lista do objeto é diferente da lista de pontos..
        /// </summary>
        public static string ErrorObjWithPointsSize {
            get {
                return ResourceManager.GetString("ErrorObjWithPointsSize", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Limite de variáveis excedido..
        /// </summary>
        public static string ErrorSaveListMTV {
            get {
                return ResourceManager.GetString("ErrorSaveListMTV", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exceção ao acessar tag..
        /// </summary>
        public static string ErrorTag {
            get {
                return ResourceManager.GetString("ErrorTag", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi possível criar pasta. Verifique se você tem permissão de escrita no diretório..
        /// </summary>
        public static string ErrorToCreateFolder {
            get {
                return ResourceManager.GetString("ErrorToCreateFolder", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Assinar.
        /// </summary>
        public static string ESign {
            get {
                return ResourceManager.GetString("ESign", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falha na assinatura. Operação cancelada..
        /// </summary>
        public static string ESignFailed {
            get {
                return ResourceManager.GetString("ESignFailed", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ação.
        /// </summary>
        public static string Event_Action {
            get {
                return ResourceManager.GetString("Event_Action", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipo de ação.
        /// </summary>
        public static string Event_Action_Type {
            get {
                return ResourceManager.GetString("Event_Action_Type", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a abril.
        /// </summary>
        public static string Event_April {
            get {
                return ResourceManager.GetString("Event_April", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a agosto.
        /// </summary>
        public static string Event_August {
            get {
                return ResourceManager.GetString("Event_August", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Condição.
        /// </summary>
        public static string Event_Condition {
            get {
                return ResourceManager.GetString("Event_Condition", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Diário.
        /// </summary>
        public static string Event_Daily {
            get {
                return ResourceManager.GetString("Event_Daily", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Data: .
        /// </summary>
        public static string Event_Date {
            get {
                return ResourceManager.GetString("Event_Date", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Data e hora. Ex: 05/08/2019 17:00:00.
        /// </summary>
        public static string Event_DateTime {
            get {
                return ResourceManager.GetString("Event_DateTime", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a dia(s).
        /// </summary>
        public static string Event_Days {
            get {
                return ResourceManager.GetString("Event_Days", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Dia(s):.
        /// </summary>
        public static string Event_DaysColon {
            get {
                return ResourceManager.GetString("Event_DaysColon", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a DeadBand.
        /// </summary>
        public static string Event_DeadBand {
            get {
                return ResourceManager.GetString("Event_DeadBand", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a dezembro.
        /// </summary>
        public static string Event_December {
            get {
                return ResourceManager.GetString("Event_December", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string Event_Enable {
            get {
                return ResourceManager.GetString("Event_Enable", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Expressão.
        /// </summary>
        public static string Event_Expression {
            get {
                return ResourceManager.GetString("Event_Expression", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a fevereiro.
        /// </summary>
        public static string Event_February {
            get {
                return ResourceManager.GetString("Event_February", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a primeiro.
        /// </summary>
        public static string Event_First {
            get {
                return ResourceManager.GetString("Event_First", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a quarto.
        /// </summary>
        public static string Event_Fourth {
            get {
                return ResourceManager.GetString("Event_Fourth", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a sexta-feira.
        /// </summary>
        public static string Event_Friday {
            get {
                return ResourceManager.GetString("Event_Friday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Data inicial.
        /// </summary>
        public static string Event_Initial_Date {
            get {
                return ResourceManager.GetString("Event_Initial_Date", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Intervalo.
        /// </summary>
        public static string Event_Interval {
            get {
                return ResourceManager.GetString("Event_Interval", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a janeiro.
        /// </summary>
        public static string Event_January {
            get {
                return ResourceManager.GetString("Event_January", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a julho.
        /// </summary>
        public static string Event_July {
            get {
                return ResourceManager.GetString("Event_July", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a junho.
        /// </summary>
        public static string Event_June {
            get {
                return ResourceManager.GetString("Event_June", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a último.
        /// </summary>
        public static string Event_Last {
            get {
                return ResourceManager.GetString("Event_Last", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a março.
        /// </summary>
        public static string Event_March {
            get {
                return ResourceManager.GetString("Event_March", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a maio.
        /// </summary>
        public static string Event_May {
            get {
                return ResourceManager.GetString("Event_May", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a segunda-feira.
        /// </summary>
        public static string Event_Monday {
            get {
                return ResourceManager.GetString("Event_Monday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Mensal.
        /// </summary>
        public static string Event_Monthly {
            get {
                return ResourceManager.GetString("Event_Monthly", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a mês(es).
        /// </summary>
        public static string Event_Months {
            get {
                return ResourceManager.GetString("Event_Months", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag não foi encontrada.
        /// </summary>
        public static string Event_NoDatabaseItem {
            get {
                return ResourceManager.GetString("Event_NoDatabaseItem", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a novembro.
        /// </summary>
        public static string Event_November {
            get {
                return ResourceManager.GetString("Event_November", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a outubro.
        /// </summary>
        public static string Event_October {
            get {
                return ResourceManager.GetString("Event_October", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a em.
        /// </summary>
        public static string Event_On {
            get {
                return ResourceManager.GetString("Event_On", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Reutilizar a cada.
        /// </summary>
        public static string Event_RecurEvery {
            get {
                return ResourceManager.GetString("Event_RecurEvery", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a sábado.
        /// </summary>
        public static string Event_Saturday {
            get {
                return ResourceManager.GetString("Event_Saturday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a segundo.
        /// </summary>
        public static string Event_Second {
            get {
                return ResourceManager.GetString("Event_Second", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante &lt;selecione um&gt;.
        /// </summary>
        public static string Event_SelectOne {
            get {
                return ResourceManager.GetString("Event_SelectOne", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a setembro.
        /// </summary>
        public static string Event_September {
            get {
                return ResourceManager.GetString("Event_September", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a domingo.
        /// </summary>
        public static string Event_Sunday {
            get {
                return ResourceManager.GetString("Event_Sunday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a terceiro.
        /// </summary>
        public static string Event_Third {
            get {
                return ResourceManager.GetString("Event_Third", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a quinta-feira.
        /// </summary>
        public static string Event_Thursday {
            get {
                return ResourceManager.GetString("Event_Thursday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Hora: .
        /// </summary>
        public static string Event_Time {
            get {
                return ResourceManager.GetString("Event_Time", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Parâmetro para trigger condição de evento.
        /// </summary>
        public static string Event_Trigger {
            get {
                return ResourceManager.GetString("Event_Trigger", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a terça-feira.
        /// </summary>
        public static string Event_Tuesday {
            get {
                return ResourceManager.GetString("Event_Tuesday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipo.
        /// </summary>
        public static string Event_Type {
            get {
                return ResourceManager.GetString("Event_Type", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a quarta-feira.
        /// </summary>
        public static string Event_Wednesday {
            get {
                return ResourceManager.GetString("Event_Wednesday", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Semanal.
        /// </summary>
        public static string Event_Weekly {
            get {
                return ResourceManager.GetString("Event_Weekly", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a semana(s) em: .
        /// </summary>
        public static string Event_WeeksOn {
            get {
                return ResourceManager.GetString("Event_WeeksOn", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Evento.
        /// </summary>
        public static string Events_Alias {
            get {
                return ResourceManager.GetString("Events_Alias", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Existem {0} eventos com erro de compilação! .
        /// </summary>
        public static string Events_ErrorFound {
            get {
                return ResourceManager.GetString("Events_ErrorFound", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi possível carregar os eventos devido a erro de compilação.
        /// </summary>
        public static string Events_ErrorLoad {
            get {
                return ResourceManager.GetString("Events_ErrorLoad", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a &lt;selecione um&gt;.
        /// </summary>
        public static string Events_SelectOne {
            get {
                return ResourceManager.GetString("Events_SelectOne", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Compilar.
        /// </summary>
        public static string EventsCompile_Title {
            get {
                return ResourceManager.GetString("EventsCompile_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome do evento.
        /// </summary>
        public static string EventsEditor_Name {
            get {
                return ResourceManager.GetString("EventsEditor_Name", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filtro.
        /// </summary>
        public static string EventsFilter_Header {
            get {
                return ResourceManager.GetString("EventsFilter_Header", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Reset database event manager..
        /// </summary>
        public static string EventsManager_DebugLog_Database {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Database", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Database error!.
        /// </summary>
        public static string EventsManager_DebugLog_Database_Error {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Database_Error", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Reset disk event manager..
        /// </summary>
        public static string EventsManager_DebugLog_Disk {
            get {
                return ResourceManager.GetString("EventsManager_DebugLog_Disk", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falha na execução..
        /// </summary>
        public static string ExecutionFailed {
            get {
                return ResourceManager.GetString("ExecutionFailed", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a  password expirou! Por favor, mude a sua senha e depois login novamente. {0}.
        /// </summary>
        public static string Expired_Password {
            get {
                return ResourceManager.GetString("Expired_Password", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exportar.
        /// </summary>
        public static string Export_Message {
            get {
                return ResourceManager.GetString("Export_Message", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O aplicativo do Optimus não foi encontrado e por isso não será possível realizar a exportação..
        /// </summary>
        public static string ExportBROptimus_AppNotFoundCaption {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppNotFoundCaption", eD54ywBtt6v);
            }
        }
        
        public static string ExportBROptimus_AppNotFoundText {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppNotFoundText", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O aplicativo do Optimus será fechado para que a exportação ocorra. Uma nova versão pode ser aberta na sequencia, certifique-se de salvar o seu aplicativo de Optimus caso tenha realizado alterações.
        ///Deseja continuar?.
        /// </summary>
        public static string ExportBROptimus_AppReplaceCaption {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppReplaceCaption", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O aplicativo do Optimus será fechado para que a exportação ocorra. Será iniciado o aplicativo do Optimus com a configuração exportada em sequencia. Verificar se o Optimus não está com alterações pendentes..
        /// </summary>
        public static string ExportBROptimus_AppReplaceText {
            get {
                return ResourceManager.GetString("ExportBROptimus_AppReplaceText", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alterar.
        /// </summary>
        public static string ExportFunctionLibrary_ChangePath {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_ChangePath", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecione um caminho e nome de arquivo para exportar....
        /// </summary>
        public static string ExportFunctionLibrary_CompleteFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_CompleteFileName_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a ExportedClassesFunctions.
        /// </summary>
        public static string ExportFunctionLibrary_DefaultDocumentName {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DefaultDocumentName", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a CS Classes/Functions (*{0})|*{0}.
        /// </summary>
        public static string ExportFunctionLibrary_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_DocumentExtension", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo {0} já existente. Deseja substituir?.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Message", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Atenção!.
        /// </summary>
        public static string ExportFunctionLibrary_Replace_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Replace_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Classes e funções a serem exportadas.
        /// </summary>
        public static string ExportFunctionLibrary_SelectedClassesFunctions_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedClassesFunctions_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome: .
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFileName_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFileName_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho: .
        /// </summary>
        public static string ExportFunctionLibrary_SelectedFolder {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_SelectedFolder", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exportado com sucesso!.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Message {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Message", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sucesso!.
        /// </summary>
        public static string ExportFunctionLibrary_Success_Title {
            get {
                return ResourceManager.GetString("ExportFunctionLibrary_Success_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exportar classes/funções.
        /// </summary>
        public static string ExportImportFunctionDlg_ExportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ExportFunctions", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Importar classes/funções.
        /// </summary>
        public static string ExportImportFunctionDlg_ImportFunctions {
            get {
                return ResourceManager.GetString("ExportImportFunctionDlg_ImportFunctions", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Diretório onde copiar o arquivo de saída!.
        /// </summary>
        public static string ExportTagsByTimestamp_Error_Directory {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_Error_Directory", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exceção de acesso a banco de dados..
        /// </summary>
        public static string ExportTagsByTimestamp_Exception {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_Exception", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Parâmetros de chamada errados!.
        /// </summary>
        public static string ExportTagsByTimestamp_WrongParameter {
            get {
                return ResourceManager.GetString("ExportTagsByTimestamp_WrongParameter", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tabela de Classes dos Objetos de Usuário (*.CS_UDSE)|*.CS_UDSE.
        /// </summary>
        public static string ExportUserObjects_DocumentExtension {
            get {
                return ResourceManager.GetString("ExportUserObjects_DocumentExtension", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Expressão.
        /// </summary>
        public static string Expression {
            get {
                return ResourceManager.GetString("Expression", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}A expressão deve resultar em uma cor válida de acordo com o sistema do campo colorista (0 a 255), ou um valor a ser mapeado pela cor inicial e final..
        /// </summary>
        public static string Expression_DynColor {
            get {
                return ResourceManager.GetString("Expression_DynColor", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}Expressão deve resultar em um valor do tipo booleano ou inteiro..
        /// </summary>
        public static string Expression_or_double_error {
            get {
                return ResourceManager.GetString("Expression_or_double_error", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro em {0}{1}. Verifique o valor resultante da expressão {2} e o tamanho do array {3}..
        /// </summary>
        public static string ExpressionArraySizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionArraySizeInvalid", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sem código de execução.
        /// </summary>
        public static string ExpressionBox_EmptyScript {
            get {
                return ResourceManager.GetString("ExpressionBox_EmptyScript", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O campo {0}{1} deve resultar em um valor do tipo inteiro..
        /// </summary>
        public static string ExpressionIntegerSizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionIntegerSizeInvalid", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro em {0}{1}. Verifique se o valor resultante da expressão {2} é compatível com o tipo {3}..
        /// </summary>
        public static string ExpressionSizeInvalid {
            get {
                return ResourceManager.GetString("ExpressionSizeInvalid", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro em {0}{1}. Verifique se o valor resultante da expressão {2} é compatível com o tipo {3 != null}{3}{4 == true}[{5}] {/4}{3 == null}indefinido{/3}.
        /// </summary>
        public static string ExpressionSizeInvalidd {
            get {
                return ResourceManager.GetString("ExpressionSizeInvalidd", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {$L}Verifique a expressão do campo {0}{1}. {2}. Linha {3}, coluna {4}.
        /// </summary>
        public static string ExpressionSyntaxError {
            get {
                return ResourceManager.GetString("ExpressionSyntaxError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Falso Éstá habilitado.
        /// </summary>
        public static string False_IsEnabled {
            get {
                return ResourceManager.GetString("False_IsEnabled", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Resultado falso.
        /// </summary>
        public static string False_Message {
            get {
                return ResourceManager.GetString("False_Message", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Prioridade Resultado falso.
        /// </summary>
        public static string False_Priority {
            get {
                return ResourceManager.GetString("False_Priority", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O arquivo já existe..
        /// </summary>
        public static string FileAlreadyExists {
            get {
                return ResourceManager.GetString("FileAlreadyExists", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O arquivo não foi encontrado!.
        /// </summary>
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Dias para guardar os arquivos de backup/exportação: .
        /// </summary>
        public static string Files_DaysToKeep {
            get {
                return ResourceManager.GetString("Files_DaysToKeep", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao salvar documento!.
        /// </summary>
        public static string FileSaveError {
            get {
                return ResourceManager.GetString("FileSaveError", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo gravado com sucesso!.
        /// </summary>
        public static string FileSaveSuccessfully {
            get {
                return ResourceManager.GetString("FileSaveSuccessfully", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Erro ao gravar no arquivo!.
        /// </summary>
        public static string FileService_ErrorWrite {
            get {
                return ResourceManager.GetString("FileService_ErrorWrite", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo sem extensão.
        /// </summary>
        public static string Filewithoutextension {
            get {
                return ResourceManager.GetString("Filewithoutextension", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filtro.
        /// </summary>
        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Todos arquivos(*.*)|*.*.
        /// </summary>
        public static string Filter_All {
            get {
                return ResourceManager.GetString("Filter_All", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo Json (*.json)|*.json.
        /// </summary>
        public static string Filter_Json {
            get {
                return ResourceManager.GetString("Filter_Json", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Filtro.
        /// </summary>
        public static string FilterText {
            get {
                return ResourceManager.GetString("FilterText", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar.
        /// </summary>
        public static string FindTags_btSearch {
            get {
                return ResourceManager.GetString("FindTags_btSearch", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Todos os arquivos.
        /// </summary>
        public static string FindTags_cbAllFiles {
            get {
                return ResourceManager.GetString("FindTags_cbAllFiles", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecionar pasta.
        /// </summary>
        public static string FindTags_cbBrowseForFolder {
            get {
                return ResourceManager.GetString("FindTags_cbBrowseForFolder", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Arquivo atual.
        /// </summary>
        public static string FindTags_cbCurrentFile {
            get {
                return ResourceManager.GetString("FindTags_cbCurrentFile", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Match de palavras.
        /// </summary>
        public static string FindTags_chbMatchWords {
            get {
                return ResourceManager.GetString("FindTags_chbMatchWords", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar tags.
        /// </summary>
        public static string FindTags_FindTags {
            get {
                return ResourceManager.GetString("FindTags_FindTags", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Opções.
        /// </summary>
        public static string FindTags_Options {
            get {
                return ResourceManager.GetString("FindTags_Options", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar por.
        /// </summary>
        public static string FindTags_SearchBy {
            get {
                return ResourceManager.GetString("FindTags_SearchBy", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Procurar em.
        /// </summary>
        public static string FindTags_SearchIn {
            get {
                return ResourceManager.GetString("FindTags_SearchIn", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sinalizador Parado.
        /// </summary>
        public static string Flag_Stopped {
            get {
                return ResourceManager.GetString("Flag_Stopped", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Espelhar Ambos.
        /// </summary>
        public static string Flip_Both {
            get {
                return ResourceManager.GetString("Flip_Both", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Espelhar Horizontal.
        /// </summary>
        public static string Flip_Horizontal {
            get {
                return ResourceManager.GetString("Flip_Horizontal", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nenhum.
        /// </summary>
        public static string Flip_None {
            get {
                return ResourceManager.GetString("Flip_None", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Espelhar verticalmente.
        /// </summary>
        public static string Flip_Vertical {
            get {
                return ResourceManager.GetString("Flip_Vertical", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Linha base:.
        /// </summary>
        public static string FontChooser_Baseline {
            get {
                return ResourceManager.GetString("FontChooser_Baseline", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Descritiva.
        /// </summary>
        public static string FontChooser_Descriptive {
            get {
                return ResourceManager.GetString("FontChooser_Descriptive", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante feature.
        /// </summary>
        public static string FontChooser_Feature {
            get {
                return ResourceManager.GetString("FontChooser_Feature", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Descrição da fonte:.
        /// </summary>
        public static string FontChooser_FontDescription {
            get {
                return ResourceManager.GetString("FontChooser_FontDescription", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Família de fontes:.
        /// </summary>
        public static string FontChooser_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_FontFamily", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Licença:.
        /// </summary>
        public static string FontChooser_License {
            get {
                return ResourceManager.GetString("FontChooser_License", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sobrelinha:.
        /// </summary>
        public static string FontChooser_Overline {
            get {
                return ResourceManager.GetString("FontChooser_Overline", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pré-visualização.
        /// </summary>
        public static string FontChooser_Preview {
            get {
                return ResourceManager.GetString("FontChooser_Preview", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Amostra.
        /// </summary>
        public static string FontChooser_Sample {
            get {
                return ResourceManager.GetString("FontChooser_Sample", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz.
        /// </summary>
        public static string FontChooser_Sample_FontFamily {
            get {
                return ResourceManager.GetString("FontChooser_Sample_FontFamily", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Pontos..
        /// </summary>
        public static string FontChooser_Sample_Points {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Points", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Typeface:.
        /// </summary>
        public static string FontChooser_Sample_Typeface {
            get {
                return ResourceManager.GetString("FontChooser_Sample_Typeface", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Amostras:.
        /// </summary>
        public static string FontChooser_Samples {
            get {
                return ResourceManager.GetString("FontChooser_Samples", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecionar:.
        /// </summary>
        public static string FontChooser_Selection {
            get {
                return ResourceManager.GetString("FontChooser_Selection", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tamanho.
        /// </summary>
        public static string FontChooser_Size {
            get {
                return ResourceManager.GetString("FontChooser_Size", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Strikethrough.
        /// </summary>
        public static string FontChooser_Strikethrough {
            get {
                return ResourceManager.GetString("FontChooser_Strikethrough", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Selecione uma fonte.
        /// </summary>
        public static string FontChooser_Title {
            get {
                return ResourceManager.GetString("FontChooser_Title", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Typeface:.
        /// </summary>
        public static string FontChooser_TypeFace {
            get {
                return ResourceManager.GetString("FontChooser_TypeFace", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipográfica.
        /// </summary>
        public static string FontChooser_Typographic {
            get {
                return ResourceManager.GetString("FontChooser_Typographic", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sublinhado.
        /// </summary>
        public static string FontChooser_Underline {
            get {
                return ResourceManager.GetString("FontChooser_Underline", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Deadband para retorno.
        /// </summary>
        public static string Freeze_Deadband {
            get {
                return ResourceManager.GetString("Freeze_Deadband", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string Freeze_IsEnabled {
            get {
                return ResourceManager.GetString("Freeze_IsEnabled", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Mensagem para retorno.
        /// </summary>
        public static string Freeze_Message {
            get {
                return ResourceManager.GetString("Freeze_Message", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Prioridade para retorno.
        /// </summary>
        public static string Freeze_Priority {
            get {
                return ResourceManager.GetString("Freeze_Priority", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Deadband.
        /// </summary>
        public static string FreezeAlarm_Header_DeadBand {
            get {
                return ResourceManager.GetString("FreezeAlarm_Header_DeadBand", eD54ywBtt6v);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string FreezeWatchDogAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("FreezeWatchDogAlarm_Header_Enable", eD54ywBtt6v);
            }
        }
    }
}
