namespace ConfigSuite.Internationalization {
    public partial class StringTable_pt_BR {

        /// <summary>
        ///   Looks up a localized string similar to Unidades de Engenharia.
        /// </summary>
        public static string PISearchPoints_EngUnits {
            get {
                return ResourceManager.GetString("PISearchPoints_EngUnits", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ERRO.
        /// </summary>
        public static string PISearchPoints_error {
            get {
                return ResourceManager.GetString("PISearchPoints_error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exportar.
        /// </summary>
        public static string PISearchPoints_Export {
            get {
                return ResourceManager.GetString("PISearchPoints_Export", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ponto Digital 16 bits.
        /// </summary>
        public static string PISearchPoints_Float16 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float16", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ponto Digital 32 bits.
        /// </summary>
        public static string PISearchPoints_Float32 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float32", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ponto Digital 64 bits.
        /// </summary>
        public static string PISearchPoints_Float64 {
            get {
                return ResourceManager.GetString("PISearchPoints_Float64", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Importar.
        /// </summary>
        public static string PISearchPoints_Import {
            get {
                return ResourceManager.GetString("PISearchPoints_Import", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ponto Inteiro 16 bits.
        /// </summary>
        public static string PISearchPoints_Integer16 {
            get {
                return ResourceManager.GetString("PISearchPoints_Integer16", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ponto Inteiro 32 bits.
        /// </summary>
        public static string PISearchPoints_Integer32 {
            get {
                return ResourceManager.GetString("PISearchPoints_Integer32", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string PISearchPoints_OK {
            get {
                return ResourceManager.GetString("PISearchPoints_OK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Abrir Lista de Pontos.
        /// </summary>
        public static string PISearchPoints_OpenPIPoints {
            get {
                return ResourceManager.GetString("PISearchPoints_OpenPIPoints", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Classe dos Pontos.
        /// </summary>
        public static string PISearchPoints_PointClass {
            get {
                return ResourceManager.GetString("PISearchPoints_PointClass", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fonte dos Pontos.
        /// </summary>
        public static string PISearchPoints_PointSource {
            get {
                return ResourceManager.GetString("PISearchPoints_PointSource", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tipo dos Pontos.
        /// </summary>
        public static string PISearchPoints_PointType {
            get {
                return ResourceManager.GetString("PISearchPoints_PointType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resetar.
        /// </summary>
        public static string PISearchPoints_Reset {
            get {
                return ResourceManager.GetString("PISearchPoints_Reset", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Salvar Lista de Pontos.
        /// </summary>
        public static string PISearchPoints_SavePIPoints {
            get {
                return ResourceManager.GetString("PISearchPoints_SavePIPoints", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pesquisar.
        /// </summary>
        public static string PISearchPoints_Search {
            get {
                return ResourceManager.GetString("PISearchPoints_Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selecionar Todos.
        /// </summary>
        public static string PISearchPoints_SelectAll {
            get {
                return ResourceManager.GetString("PISearchPoints_SelectAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Servidor.
        /// </summary>
        public static string PISearchPoints_Server {
            get {
                return ResourceManager.GetString("PISearchPoints_Server", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Texto.
        /// </summary>
        public static string PISearchPoints_String {
            get {
                return ResourceManager.GetString("PISearchPoints_String", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Máscara:.
        /// </summary>
        public static string PISearchPoints_TagMask {
            get {
                return ResourceManager.GetString("PISearchPoints_TagMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data/Hora.
        /// </summary>
        public static string PISearchPoints_Timestamp {
            get {
                return ResourceManager.GetString("PISearchPoints_Timestamp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pontos do PI.
        /// </summary>
        public static string PISearchPoints_Title {
            get {
                return ResourceManager.GetString("PISearchPoints_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Totalizador.
        /// </summary>
        public static string PISearchPoints_Totalizer {
            get {
                return ResourceManager.GetString("PISearchPoints_Totalizer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aviso.
        /// </summary>
        public static string PIServer_Confirm {
            get {
                return ResourceManager.GetString("PIServer_Confirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tipo de Conexão:.
        /// </summary>
        public static string PIServer_ConnectionType {
            get {
                return ResourceManager.GetString("PIServer_ConnectionType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nome de usuário usado na conexão com servidor PI:.
        /// </summary>
        public static string PIServer_DefaultUserName {
            get {
                return ResourceManager.GetString("PIServer_DefaultUserName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nome do Host do Servidor PI:.
        /// </summary>
        public static string PIServer_NetworkNode {
            get {
                return ResourceManager.GetString("PIServer_NetworkNode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não Conectado.
        /// </summary>
        public static string PIServer_NotConnected {
            get {
                return ResourceManager.GetString("PIServer_NotConnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Senha de acesso usada na conexão com Servidor PI:.
        /// </summary>
        public static string PIServer_Password {
            get {
                return ResourceManager.GetString("PIServer_Password", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Há pontos não configurados ainda! {0}.
        /// </summary>
        public static string PIServer_PointError {
            get {
                return ResourceManager.GetString("PIServer_PointError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Número da Porta usada pelo Servidor PI:.
        /// </summary>
        public static string PIServer_PortNumber {
            get {
                return ResourceManager.GetString("PIServer_PortNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Leitura Snapshot.
        /// </summary>
        public static string PISnapshotRead {
            get {
                return ResourceManager.GetString("PISnapshotRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Escrita Snapshot .
        /// </summary>
        public static string PISnapshotWrite {
            get {
                return ResourceManager.GetString("PISnapshotWrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Erro escrevendo no ponto PI.
        /// </summary>
        public static string PISnapshotWriteError {
            get {
                return ResourceManager.GetString("PISnapshotWriteError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sumário de Valores .
        /// </summary>
        public static string PISummary {
            get {
                return ResourceManager.GetString("PISummary", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Erro ao recuperar Sumário de Valores.
        /// </summary>
        public static string PISummaryError {
            get {
                return ResourceManager.GetString("PISummaryError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ação.
        /// </summary>
        public static string PIView_Action {
            get {
                return ResourceManager.GetString("PIView_Action", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Erro adicionando servidor.
        /// </summary>
        public static string PIView_AddServerError {
            get {
                return ResourceManager.GetString("PIView_AddServerError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Base de Cálculo.
        /// </summary>
        public static string PIView_CalculationBasis {
            get {
                return ResourceManager.GetString("PIView_CalculationBasis", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Limpar.
        /// </summary>
        public static string PIView_Clear {
            get {
                return ResourceManager.GetString("PIView_Clear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data/Hora  Final.
        /// </summary>
        public static string PIView_EndDate {
            get {
                return ResourceManager.GetString("PIView_EndDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Intervalo.
        /// </summary>
        public static string PIView_Interval {
            get {
                return ResourceManager.GetString("PIView_Interval", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quantidade.
        /// </summary>
        public static string PIView_Interval_Quantity {
            get {
                return ResourceManager.GetString("PIView_Interval_Quantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tempo.
        /// </summary>
        public static string PIView_Interval_Time {
            get {
                return ResourceManager.GetString("PIView_Interval_Time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Está sincronizado.
        /// </summary>
        public static string PIView_IsSync {
            get {
                return ResourceManager.GetString("PIView_IsSync", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Esta sincronizado.
        /// </summary>
        public static string PIView_IsSync_CheckBox {
            get {
                return ResourceManager.GetString("PIView_IsSync_CheckBox", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item de Configuração.
        /// </summary>
        public static string PIView_Item {
            get {
                return ResourceManager.GetString("PIView_Item", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Combinar Como.
        /// </summary>
        public static string PIView_MergeType {
            get {
                return ResourceManager.GetString("PIView_MergeType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modo.
        /// </summary>
        public static string PIView_Mode {
            get {
                return ResourceManager.GetString("PIView_Mode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remover Servidor.
        /// </summary>
        public static string PIView_RemoveServer {
            get {
                return ResourceManager.GetString("PIView_RemoveServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data/Hora Inicial.
        /// </summary>
        public static string PIView_StartDate {
            get {
                return ResourceManager.GetString("PIView_StartDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tipo de Sumário.
        /// </summary>
        public static string PIView_SummaryType {
            get {
                return ResourceManager.GetString("PIView_SummaryType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ponto PI.
        /// </summary>
        public static string PIView_Tag {
            get {
                return ResourceManager.GetString("PIView_Tag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tipo.
        /// </summary>
        public static string PIView_Type {
            get {
                return ResourceManager.GetString("PIView_Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exceção ao abrir popup.
        /// </summary>
        public static string Pop_Exception {
            get {
                return ResourceManager.GetString("Pop_Exception", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exceção ao posicionar tela.
        /// </summary>
        public static string Position_Exception {
            get {
                return ResourceManager.GetString("Position_Exception", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancelando operação. Estamos tratando as imagens processadas. Por favor, aguarde.
        /// </summary>
        public static string PressBtnCancelSaveHTMLProgress {
            get {
                return ResourceManager.GetString("PressBtnCancelSaveHTMLProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Todos Arquivos.
        /// </summary>
        public static string ProfileChange_DeleteAllRdb {
            get {
                return ResourceManager.GetString("ProfileChange_DeleteAllRdb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Arquivos do Usuário.
        /// </summary>
        public static string ProfileChange_DeleteUserRdb {
            get {
                return ResourceManager.GetString("ProfileChange_DeleteUserRdb", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mudanças em alguns perfis só terão efeito após o aplicativo ser reiniciado.
        ///Se desejar, remova os arquivos rdb dos usuários que desejar!.
        /// </summary>
        public static string ProfileChange_WarningMsgLbl {
            get {
                return ResourceManager.GetString("ProfileChange_WarningMsgLbl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar todos os arquivos de usuários configurados até agora? Será preservado apenas os arquivos criados pelo Config Suite!.
        /// </summary>
        public static string ProfileChangeDialog_ConfirmDelAll {
            get {
                return ResourceManager.GetString("ProfileChangeDialog_ConfirmDelAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nome do novo Perfil...
        /// </summary>
        public static string ProfileChangeDialog_NewProfile {
            get {
                return ResourceManager.GetString("ProfileChangeDialog_NewProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ocorreu um erro em parte da manipulação do usuário: {0}.
        /// </summary>
        public static string ProfileError {
            get {
                return ResourceManager.GetString("ProfileError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode fechar gráficos.
        /// </summary>
        public static string ProfileList_CanCloseGraphics {
            get {
                return ResourceManager.GetString("ProfileList_CanCloseGraphics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode realizar Ações.
        /// </summary>
        public static string ProfileList_CanDoAction {
            get {
                return ResourceManager.GetString("ProfileList_CanDoAction", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode editar Projeto.
        /// </summary>
        public static string ProfileList_CanEdit {
            get {
                return ResourceManager.GetString("ProfileList_CanEdit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode abrir graficos.
        /// </summary>
        public static string ProfileList_CanOpenGraphics {
            get {
                return ResourceManager.GetString("ProfileList_CanOpenGraphics", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode abrir o gerenciador de tarefas.
        /// </summary>
        public static string ProfileList_CanOpenTaskManager {
            get {
                return ResourceManager.GetString("ProfileList_CanOpenTaskManager", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode finalizar o aplicativo.
        /// </summary>
        public static string ProfileList_CanShutdownApp {
            get {
                return ResourceManager.GetString("ProfileList_CanShutdownApp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode iniciar o aplicativo.
        /// </summary>
        public static string ProfileList_CanStartApp {
            get {
                return ResourceManager.GetString("ProfileList_CanStartApp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pode mudar de tarefa.
        /// </summary>
        public static string ProfileList_CanSwitchTask {
            get {
                return ResourceManager.GetString("ProfileList_CanSwitchTask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deseja realmente apagar este perfil?.
        /// </summary>
        public static string ProfileList_Delete_Caption {
            get {
                return ResourceManager.GetString("ProfileList_Delete_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ProfileList_Delete_Text {
            get {
                return ResourceManager.GetString("ProfileList_Delete_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nome do Domínio.
        /// </summary>
        public static string ProfileList_DomainName {
            get {
                return ResourceManager.GetString("ProfileList_DomainName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nenhum domínio foi detectado no sistema.
        ///O sistema não irá trabalhar como esperado, pois o projeto será carregado com Segurança Liberada...
        ///Para evitar que outras mensagens de erro sejam visualizadas, reinicie aplicativo.
        ///Configure o Sistema Operacional de acordo com o manual de instalação..
        /// </summary>
        public static string ProfileList_ErrorMsg_DomainNotFound {
            get {
                return ResourceManager.GetString("ProfileList_ErrorMsg_DomainNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assinatura Eletrônica.
        /// </summary>
        public static string ProfileList_Esign {
            get {
                return ResourceManager.GetString("ProfileList_Esign", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Código.
        /// </summary>
        public static string ProfileList_Id {
            get {
                return ResourceManager.GetString("ProfileList_Id", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Somente Leitura.
        /// </summary>
        public static string ProfileList_IsReadOnly {
            get {
                return ResourceManager.GetString("ProfileList_IsReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nome.
        /// </summary>
        public static string ProfileList_Name {
            get {
                return ResourceManager.GetString("ProfileList_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Perfil.
        /// </summary>
        public static string ProfileList_Profile {
            get {
                return ResourceManager.GetString("ProfileList_Profile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Users.
        /// </summary>
        public static string ProfileList_Title {
            get {
                return ResourceManager.GetString("ProfileList_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fazer Backup.
        /// </summary>
        public static string Project_Migration_Backup {
            get {
                return ResourceManager.GetString("Project_Migration_Backup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup.
        /// </summary>
        public static string Project_Migration_Backup_Title {
            get {
                return ResourceManager.GetString("Project_Migration_Backup_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fazer Backup Simples.
        /// </summary>
        public static string Project_Migration_SimpleBackup {
            get {
                return ResourceManager.GetString("Project_Migration_SimpleBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compatibilidade de Projetos.
        /// </summary>
        public static string Project_Migration_Title {
            get {
                return ResourceManager.GetString("Project_Migration_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirma a exclusão do século deste projeto?.
        /// </summary>
        public static string ProjectDeleteRunTime {
            get {
                return ResourceManager.GetString("ProjectDeleteRunTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Excluir Projeto.
        /// </summary>
        public static string ProjectDeleteRunTime_Caption {
            get {
                return ResourceManager.GetString("ProjectDeleteRunTime_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Algum problema ocorreu com o driver {0}. Será utilizado o driver {1}.
        /// </summary>
        public static string ProjectDriver_Error {
            get {
                return ResourceManager.GetString("ProjectDriver_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Alfabético.
        /// </summary>
        public static string Property_Alphabetical {
            get {
                return ResourceManager.GetString("Property_Alphabetical", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Categorizados.
        /// </summary>
        public static string Property_Categorized {
            get {
                return ResourceManager.GetString("Property_Categorized", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirmar Aplicação.
        /// </summary>
        public static string PropertyGrid_confirmApply_caption {
            get {
                return ResourceManager.GetString("PropertyGrid_confirmApply_caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deseja realmente aplicar todas as mudanças?.
        /// </summary>
        public static string PropertyGrid_confirmApply_text {
            get {
                return ResourceManager.GetString("PropertyGrid_confirmApply_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Variáveis verificadas durante a execução do aplicativo que alteram seu valor conforme o seguinte critério:
        ///
        ///Caso a condição definida seja verdadeira e o seu valor atual seja diferente do primeiro valor, seu valor será substituido pelo primeiro valor informado. Exemplo: $AppName == &quot;FactoryView&quot; ? $AppName = &quot;My Factory!!!&quot; : &quot;Descrição do seu Software&quot;
        ///
        ///No caso da condição acima ser falsa e o valor atual for diferente do segundo valor, o segundo será atribuído a variável definida..
        /// </summary>
        public static string Help_Expression_Box_Message {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expressão Condicional.
        /// </summary>
        public static string Help_Expression_Box_Title {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expr.Condicional.
        /// </summary>
        public static string Help_Expression_Box_Tooltip {
            get {
                return ResourceManager.GetString("Help_Expression_Box_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item Selecionado.
        /// </summary>
        public static string PropertyGrid_SelectedMember {
            get {
                return ResourceManager.GetString("PropertyGrid_SelectedMember", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não.
        /// </summary>
        public static string PropertyGridTemplate_False {
            get {
                return ResourceManager.GetString("PropertyGridTemplate_False", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sim.
        /// </summary>
        public static string PropertyGridTemplate_True {
            get {
                return ResourceManager.GetString("PropertyGridTemplate_True", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Outros.
        /// </summary>
        public static string PropertyWrapper_Others {
            get {
                return ResourceManager.GetString("PropertyWrapper_Others", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Valor.
        /// </summary>
        public static string PropEvent_Value {
            get {
                return ResourceManager.GetString("PropEvent_Value", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirme.
        /// </summary>
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;.
        /// </summary>
        public static string quotes {
            get {
                return ResourceManager.GetString("quotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to h.
        /// </summary>
        public static string RateAlarm_hr {
            get {
                return ResourceManager.GetString("RateAlarm_hr", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to mm.
        /// </summary>
        public static string RateAlarm_min {
            get {
                return ResourceManager.GetString("RateAlarm_min", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Taxa.
        /// </summary>
        public static string RateAlarm_Rate {
            get {
                return ResourceManager.GetString("RateAlarm_Rate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Taxa de Mudança.
        /// </summary>
        public static string RateAlarm_RateofChange {
            get {
                return ResourceManager.GetString("RateAlarm_RateofChange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ss.
        /// </summary>
        public static string RateAlarm_s {
            get {
                return ResourceManager.GetString("RateAlarm_s", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancelado.
        /// </summary>
        public static string rbCancel {
            get {
                return ResourceManager.GetString("rbCancel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Atualizado.
        /// </summary>
        public static string rbChange {
            get {
                return ResourceManager.GetString("rbChange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagado.
        /// </summary>
        public static string rbDelete {
            get {
                return ResourceManager.GetString("rbDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Já existe uma Receita com este nome salvo no caminho escolhido. Escolha um caminho diferente.
        /// </summary>
        public static string Recipe_Error_SameName {
            get {
                return ResourceManager.GetString("Recipe_Error_SameName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Erro importando informações de Receitas de uma versão antiga!.
        /// </summary>
        public static string Recipe_ImportFail {
            get {
                return ResourceManager.GetString("Recipe_ImportFail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A Receita selecionada deve possuir uma extensão!.
        /// </summary>
        public static string Recipe_Path_NoExtension {
            get {
                return ResourceManager.GetString("Recipe_Path_NoExtension", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A Receita está com a extensão errada!.
        /// </summary>
        public static string Recipe_Path_WrongExtension {
            get {
                return ResourceManager.GetString("Recipe_Path_WrongExtension", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receita a ser aberta.
        /// </summary>
        public static string Recipe_PathFile {
            get {
                return ResourceManager.GetString("Recipe_PathFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receita não pode ser salva no Diretório escolhido.
        ///Esta acionando outra Receita que foi configurada anteriormente para diferentes branches do processo!.
        /// </summary>
        public static string Recipe_Save_Error_Directory {
            get {
                return ResourceManager.GetString("Recipe_Save_Error_Directory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível carregar a Receita: {0}. O arquivo {1} não foi encontrado.. Entre em contato com o programador do sistema para realizar alteração da receita..
        /// </summary>
        public static string RecipeDocNotFound {
            get {
                return ResourceManager.GetString("RecipeDocNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Erro ao carregar o documento {0}.
        ///Erro Original: {1} .
        /// </summary>
        public static string RecipeDocument_ErrorLoadingDocument {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorLoadingDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Houve algum erro ao processar o documento solicitado: {0}.
        /// </summary>
        public static string RecipeDocument_ErrorProcessingDocument {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorProcessingDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Caminho da Receita não encontrado: `{0}`! Verifique a configuração..
        /// </summary>
        public static string RecipeDocument_ErrorFileNotFound {
            get {
                return ResourceManager.GetString("RecipeDocument_ErrorFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gerenciador de Receitas.
        /// </summary>
        public static string RecipeEditor_Name {
            get {
                return ResourceManager.GetString("RecipeEditor_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Algumas linhas podem não ter o formato correto (Nome = Tag).
        /// </summary>
        public static string RecipeInvalidTag {
            get {
                return ResourceManager.GetString("RecipeInvalidTag", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não foi possível carregar a Receita: {0}. Arquivo não encontrado!. Entre em contato com o programador do sistema para realizar alteração da receita..
        /// </summary>
        public static string RecipeLoad_FileNotFound {
            get {
                return ResourceManager.GetString("RecipeLoad_FileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Atualizar.
        /// </summary>
        public static string RecipeRefresh {
            get {
                return ResourceManager.GetString("RecipeRefresh", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tipo de Salvamento.
        /// </summary>
        public static string RecipeType {
            get {
                return ResourceManager.GetString("RecipeType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to O caminho da Receita não pode estar vazio!.
        /// </summary>
        public static string RecipeUtil_EmptyRpfPathError {
            get {
                return ResourceManager.GetString("RecipeUtil_EmptyRpfPathError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parametro name, não pode ser null ou possuir espaços em branco.
        /// </summary>
        public static string RecipeUtil_NameArgException {
            get {
                return ResourceManager.GetString("RecipeUtil_NameArgException", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parametro tags, não pode ser null ou vazio..
        /// </summary>
        public static string RecipeUtil_TagsArgException {
            get {
                return ResourceManager.GetString("RecipeUtil_TagsArgException", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Navegar.
        /// </summary>
        public static string RecipeView_BrowseTitle {
            get {
                return ResourceManager.GetString("RecipeView_BrowseTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirma a exclusão de Receitas que já foram salvas no aplicativo?.
        /// </summary>
        public static string RecipeView_ConfirmRemove_Text {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemove_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Receita(s).
        /// </summary>
        public static string RecipeView_ConfirmRemove_Title {
            get {
                return ResourceManager.GetString("RecipeView_ConfirmRemove_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Atualizar Receita.
        /// </summary>
        public static string RecipeView_EditingItem {
            get {
                return ResourceManager.GetString("RecipeView_EditingItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detalhes da Receita.
        /// </summary>
        public static string RecipeView_ItemDetails {
            get {
                return ResourceManager.GetString("RecipeView_ItemDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Items.
        /// </summary>
        public static string RecipeView_Items {
            get {
                return ResourceManager.GetString("RecipeView_Items", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nova Receita.
        /// </summary>
        public static string RecipeView_NewItem {
            get {
                return ResourceManager.GetString("RecipeView_NewItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Caminho para salvar a Receita.
        /// </summary>
        public static string RecipeView_Path {
            get {
                return ResourceManager.GetString("RecipeView_Path", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Erro ao salvar arquivo.
        ///{0}.
        /// </summary>
        public static string RecipeView_SaveDocException {
            get {
                return ResourceManager.GetString("RecipeView_SaveDocException", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modo de Salvamento.
        /// </summary>
        public static string RecipeView_SaveMode {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Arquivo plano (rfp).
        /// </summary>
        public static string RecipeView_SaveMode_File {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode_File", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Arquivo Xml (rpf.xml).
        /// </summary>
        public static string RecipeView_SaveMode_XML {
            get {
                return ResourceManager.GetString("RecipeView_SaveMode_XML", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configurações.
        /// </summary>
        public static string RecipeView_Settings {
            get {
                return ResourceManager.GetString("RecipeView_Settings", resourceCulture);
            }
        }

        public static string RedudancyServer_Lost_Communication {
            get {
                return ResourceManager.GetString("RedudancyServer_Lost_Communication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LIMPAR.
        /// </summary>
        public static string Redundancy_Clear {
            get {
                return ResourceManager.GetString("Redundancy_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data/Hora.
        /// </summary>
        public static string Redundancy_DateTime {
            get {
                return ResourceManager.GetString("Redundancy_DateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aconteceu um erro durante o envio do projeto: {0}.
        /// </summary>
        public static string Redundancy_ErrorSendProject {
            get {
                return ResourceManager.GetString("Redundancy_ErrorSendProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Falhou.
        /// </summary>
        public static string Redundancy_Failed {
            get {
                return ResourceManager.GetString("Redundancy_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Envio de projeto finalizado.
        /// </summary>
        public static string Redundancy_FinishSendProject {
            get {
                return ResourceManager.GetString("Redundancy_FinishSendProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Principal -&gt; Reserva.
        /// </summary>
        public static string Redundancy_HistorySynchro_M_R {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchro_M_R", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserva -&gt; Principal.
        /// </summary>
        public static string Redundancy_HistorySynchro_R_M {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchro_R_M", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Históricos Sincronizados.
        /// </summary>
        public static string Redundancy_HistorySynchronized {
            get {
                return ResourceManager.GetString("Redundancy_HistorySynchronized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pasta do Log do Projeto.
        /// </summary>
        public static string Redundancy_LoggerFolder {
            get {
                return ResourceManager.GetString("Redundancy_LoggerFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mensagem.
        /// </summary>
        public static string Redundancy_Message {
            get {
                return ResourceManager.GetString("Redundancy_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Não configurado.
        /// </summary>
        public static string Redundancy_not_Configurated {
            get {
                return ResourceManager.GetString("Redundancy_not_Configurated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Porta do Servidor.
        /// </summary>
        public static string Redundancy_Port {
            get {
                return ResourceManager.GetString("Redundancy_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pasta do Projeto.
        /// </summary>
        public static string Redundancy_ProjectFolder {
            get {
                return ResourceManager.GetString("Redundancy_ProjectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resetar Configurações.
        /// </summary>
        public static string Redundancy_ResetConfiguration {
            get {
                return ResourceManager.GetString("Redundancy_ResetConfiguration", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Server Expection: {0}.
        /// </summary>
        public static string Redundancy_ServerOffline {
            get {
                return ResourceManager.GetString("Redundancy_ServerOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enviando projeto para a Reserva.
        /// </summary>
        public static string Redundancy_StartSendProject {
            get {
                return ResourceManager.GetString("Redundancy_StartSendProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ATIVO.
        /// </summary>
        public static string RedundancyServer_ActiveStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_ActiveStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EXECUTAR.
        /// </summary>
        public static string RedundancyServer_btnRun {
            get {
                return ResourceManager.GetString("RedundancyServer_btnRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parar.
        /// </summary>
        public static string RedundancyServer_btnStop {
            get {
                return ResourceManager.GetString("RedundancyServer_btnStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erro ao Descompactar Projeto.
        /// </summary>
        public static string RedundancyServer_ErrorExtractProject {
            get {
                return ResourceManager.GetString("RedundancyServer_ErrorExtractProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erro ao Salvar Projeto.
        /// </summary>
        public static string RedundancyServer_ErrorSaveProject {
            get {
                return ResourceManager.GetString("RedundancyServer_ErrorSaveProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Falhou.
        /// </summary>
        public static string RedundancyServer_Failed {
            get {
                return ResourceManager.GetString("RedundancyServer_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estado inicial.
        /// </summary>
        public static string RedundancyServer_Reset {
            get {
                return ResourceManager.GetString("RedundancyServer_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserva.
        /// </summary>
        public static string RedundancyServer_StandBy {
            get {
                return ResourceManager.GetString("RedundancyServer_StandBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RESERVA.
        /// </summary>
        public static string RedundancyServer_StandByStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_StandByStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iniciando.
        /// </summary>
        public static string RedundancyServer_Started {
            get {
                return ResourceManager.GetString("RedundancyServer_Started", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status Mudado.
        /// </summary>
        public static string RedundancyServer_StatusChange {
            get {
                return ResourceManager.GetString("RedundancyServer_StatusChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parando.
        /// </summary>
        public static string RedundancyServer_Stopped {
            get {
                return ResourceManager.GetString("RedundancyServer_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PARADO.
        /// </summary>
        public static string RedundancyServer_StoppedStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_StoppedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esperando.
        /// </summary>
        public static string RedundancyServer_Waiting {
            get {
                return ResourceManager.GetString("RedundancyServer_Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AGUARDANDO.
        /// </summary>
        public static string RedundancyServer_WaitingStatus {
            get {
                return ResourceManager.GetString("RedundancyServer_WaitingStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tags que contenham a máscara definida v A máscara será removida do nome da tag. Depois será adicionado almofadas.
        ///Localizar: $ENG
        ///Substituir: $RT
        ///Almofada: 10
        ///
        ///Exemplo: $PT$ENG_$ENG_$ENG$SOMETHING_ELSE_XPTO será convertido para $PT$RT__$RT___________$RT$SOMETHING_ELSE_XPTO.
        /// </summary>
        public static string RelaceTags_Description {
            get {
                return ResourceManager.GetString("RelaceTags_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relativo.
        /// </summary>
        public static string Relative {
            get {
                return ResourceManager.GetString("Relative", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relativo ao Objeto.
        /// </summary>
        public static string RelativeToObject {
            get {
                return ResourceManager.GetString("RelativeToObject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relativo a Janela.
        /// </summary>
        public static string RelativeToWindow {
            get {
                return ResourceManager.GetString("RelativeToWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Script recarregado.
        /// </summary>
        public static string ReloadedEngine {
            get {
                return ResourceManager.GetString("ReloadedEngine", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recarregando script.
        /// </summary>
        public static string ReloadingEngine {
            get {
                return ResourceManager.GetString("ReloadingEngine", resourceCulture);
            }
        }
        public static string RemoteViewer_Connected {
            get {
                return ResourceManager.GetString("RemoteViewer_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Desconectado a partir da Estação: {0}.
        /// </summary>
        public static string RemoteViewer_Disconnected {
            get {
                return ResourceManager.GetString("RemoteViewer_Disconnected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remover Alarmes.
        /// </summary>
        public static string RemoveAlarm_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveAlarm_Confirm_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Alarmes?.
        /// </summary>
        public static string RemoveAlarm_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveAlarm_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível remover o Elemento {0}. Tag Dinâmica: {1}. Índice inválido ({2})..
        /// </summary>
        public static string RemoveDynamicTagInvalidIndex {
            get {
                return ResourceManager.GetString("RemoveDynamicTagInvalidIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível remover o elemento da Tag Dinâmica: {0} . A tag não possui elementos cadastrados..
        /// </summary>
        public static string RemoveDynamicTagWithoutElements {
            get {
                return ResourceManager.GetString("RemoveDynamicTagWithoutElements", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível remover o elemento do Vetor por Faixa {0}. Índice inválido!..
        /// </summary>
        public static string RemoveDynamicVector_InvalidIndex {
            get {
                return ResourceManager.GetString("RemoveDynamicVector_InvalidIndex", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remover Eventos.
        /// </summary>
        public static string RemoveEvent_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveEvent_Confirm_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Eventos?.
        /// </summary>
        public static string RemoveEvent_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveEvent_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deseja apagar o históricos da estação selecionada?.
        /// </summary>
        public static string RemoveHistory_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveHistory_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Imagem.
        /// </summary>
        public static string RemoveImage_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveImage_Confirm_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar Imagens?.
        /// </summary>
        public static string RemoveImage_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveImage_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível remover esta Tag, pois todos os seus atributos possuem vertores de ela mesma..
        /// </summary>
        public static string RemoveLastTagError {
            get {
                return ResourceManager.GetString("RemoveLastTagError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remover Telas.
        /// </summary>
        public static string RemoveMenuNode_Confirm_Caption {
            get {
                return ResourceManager.GetString("RemoveMenuNode_Confirm_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apagar HAs?.
        /// </summary>
        public static string RemoveOPCHA_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveOPCHA_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deseja remover a(s) Receita(s) selecionadas(s) da Lista?.
        /// </summary>
        public static string RemoveRecipe_Confirm_Text {
            get {
                return ResourceManager.GetString("RemoveRecipe_Confirm_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível apagar a receita selecionada, o arquivo a ser apagado no sistema não foi encontrado.
        /// </summary>
        public static string RemoveRecipe_Error_DocNotFound {
            get {
                return ResourceManager.GetString("RemoveRecipe_Error_DocNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Não é possível deletar uma Receita sem um nome!.
        /// </summary>
        public static string RemoveRecipe_Error_EmptyDocName {
            get {
                return ResourceManager.GetString("RemoveRecipe_Error_EmptyDocName", resourceCulture);
            }
        }
    }
}
