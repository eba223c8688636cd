#pragma warning disable 1591

namespace ConfigSuite.Internationalization {
    using System;
    using System.CodeDom.Compiler;
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada para pesquisar cadeias de caracteres.
    /// </summary>
    public partial class StringTable_pt_BR {
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Executar&quot;.
        /// </summary>
        public static string Main_Runtime_Label {
            get {
                return ResourceManager.GetString("Main_Runtime_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Iniciar Executar&quot;.
        /// </summary>
        public static string Main_RuntimeCommand_Label {
            get {
                return ResourceManager.GetString("Main_RuntimeCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Deseja executar a aplicação?.
        /// </summary>
        public static string Main_RunTime_Confirm_App {
            get {
                return ResourceManager.GetString("Main_RunTime_Confirm_App", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Telas&quot;.
        /// </summary>
        public static string Main_Screens {
            get {
                return ResourceManager.GetString("Main_Screens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Scripts&quot;.
        /// </summary>
        public static string Main_Scripts_Label {
            get {
                return ResourceManager.GetString("Main_Scripts_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Abrir um arquivo Script&quot;.
        /// </summary>
        public static string Main_ScriptsCommand_Label {
            get {
                return ResourceManager.GetString("Main_ScriptsCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Auditoria.
        /// </summary>
        public static string Main_Security_Audit {
            get {
                return ResourceManager.GetString("Main_Security_Audit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Engenharia.
        /// </summary>
        public static string Main_Security_HasEngineeringAccess {
            get {
                return ResourceManager.GetString("Main_Security_HasEngineeringAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Usuário Inicial.
        /// </summary>
        public static string Main_Security_InitialUser_Label {
            get {
                return ResourceManager.GetString("Main_Security_InitialUser_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tela inteira.
        /// </summary>
        public static string Main_Security_IsFullScreen {
            get {
                return ResourceManager.GetString("Main_Security_IsFullScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Segurança.
        /// </summary>
        public static string Main_Security_Label {
            get {
                return ResourceManager.GetString("Main_Security_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Segurança:.
        /// </summary>
        public static string Main_Security_LabelTitle {
            get {
                return ResourceManager.GetString("Main_Security_LabelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ON/OFF.
        /// </summary>
        public static string Main_Security_OnOff {
            get {
                return ResourceManager.GetString("Main_Security_OnOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configurações.
        /// </summary>
        public static string Main_Security_Settings {
            get {
                return ResourceManager.GetString("Main_Security_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mostrar telas.
        /// </summary>
        public static string Main_Security_ShowScreens {
            get {
                return ResourceManager.GetString("Main_Security_ShowScreens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tela inicial.
        /// </summary>
        public static string Main_Security_StartupScreen_Label {
            get {
                return ResourceManager.GetString("Main_Security_StartupScreen_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Templates.
        /// </summary>
        public static string Main_Security_Templates {
            get {
                return ResourceManager.GetString("Main_Security_Templates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Perfil de usuário.
        /// </summary>
        public static string Main_Security_UserProfile {
            get {
                return ResourceManager.GetString("Main_Security_UserProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Tags&quot;.
        /// </summary>
        public static string Main_Tags_Label {
            get {
                return ResourceManager.GetString("Main_Tags_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Gerenciar tags e gestão&quot;.
        /// </summary>
        public static string Main_TagsCommand_Label {
            get {
                return ResourceManager.GetString("Main_TagsCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;{0} - {1}&quot;.
        /// </summary>
        public static string Main_Title {
            get {
                return ResourceManager.GetString("Main_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Túneis&quot;.
        /// </summary>
        public static string Main_Tunneling_Label {
            get {
                return ResourceManager.GetString("Main_Tunneling_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Gerenciar Túneis&quot;.
        /// </summary>
        public static string Main_TunnelingCommand_Label {
            get {
                return ResourceManager.GetString("Main_TunnelingCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Funções&quot;.
        /// </summary>
        public static string Main_UserFunction_Label {
            get {
                return ResourceManager.GetString("Main_UserFunction_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Clique aqui para inserir funções para o projeto atual.
        /// </summary>
        public static string Main_UserFunctionCommand_Label {
            get {
                return ResourceManager.GetString("Main_UserFunctionCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Visualizar.
        /// </summary>
        public static string Main_View_Label {
            get {
                return ResourceManager.GetString("Main_View_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Abrir uma lista de janelas disponíveis.
        /// </summary>
        public static string Main_ViewCommand_Label {
            get {
                return ResourceManager.GetString("Main_ViewCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a VXL.
        /// </summary>
        public static string Main_VXL_Label {
            get {
                return ResourceManager.GetString("Main_VXL_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Iniciar configuração VXL.
        /// </summary>
        public static string Main_VXLCommand_Label {
            get {
                return ResourceManager.GetString("Main_VXLCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Fechamento.
        /// </summary>
        public static string Main_WindowClosing_Confirm_Caption {
            get {
                return ResourceManager.GetString("Main_WindowClosing_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Deseja realmente fechar a aplicação?.
        /// </summary>
        public static string Main_WindowClosing_Confirm_Text {
            get {
                return ResourceManager.GetString("Main_WindowClosing_Confirm_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ativar.
        /// </summary>
        public static string ManagedContentCommands_Activate {
            get {
                return ResourceManager.GetString("ManagedContentCommands_Activate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Fechar.
        /// </summary>
        public static string ManagedContentCommands_Close {
            get {
                return ResourceManager.GetString("ManagedContentCommands_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ocultar.
        /// </summary>
        public static string ManagedContentCommands_Hide {
            get {
                return ResourceManager.GetString("ManagedContentCommands_Hide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mostrar.
        /// </summary>
        public static string ManagedContentCommands_Show {
            get {
                return ResourceManager.GetString("ManagedContentCommands_Show", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O conteúdo encontrado nesta pasta não corresponde aos padrões ({0}). Selecionar uma subpasta diferente?.
        /// </summary>
        public static string MatrixGrid_DepthError {
            get {
                return ResourceManager.GetString("MatrixGrid_DepthError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Grade de Matriz.
        /// </summary>
        public static string MatrixGrid_NamePrefix {
            get {
                return ResourceManager.GetString("MatrixGrid_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a value.
        /// </summary>
        public static string MaxChangedValueMessage {
            get {
                return ResourceManager.GetString("MaxChangedValueMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor máximo é inferior ao valor mínimo..
        /// </summary>
        public static string MaxMinValueError {
            get {
                return ResourceManager.GetString("MaxMinValueError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a value.
        /// </summary>
        public static string MaxValueMessage {
            get {
                return ResourceManager.GetString("MaxValueMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Um objeto não permitido foi encontrado nesta pasta. Deseja continuar?.
        /// </summary>
        public static string MemberError {
            get {
                return ResourceManager.GetString("MemberError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Localizar referências por ícones....
        /// </summary>
        public static string Menu_Icon {
            get {
                return ResourceManager.GetString("Menu_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Sobre....
        /// </summary>
        public static string menuAbout {
            get {
                return ResourceManager.GetString("menuAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Novo tipo de tag....
        /// </summary>
        public static string MenuConfig_AddNewNode {
            get {
                return ResourceManager.GetString("MenuConfig_AddNewNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configuração.
        /// </summary>
        public static string MenuConfig_ConfigHeader {
            get {
                return ResourceManager.GetString("MenuConfig_ConfigHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Objeto selecionado não pode ser arrastado para uma pasta raiz diferente..
        /// </summary>
        public static string MenuConfig_DragDropError {
            get {
                return ResourceManager.GetString("MenuConfig_DragDropError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Expressão &lt;ERRO&gt;.
        /// </summary>
        public static string MenuConfig_Expression {
            get {
                return ResourceManager.GetString("MenuConfig_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Excluir o tipo de tag selecionado....
        /// </summary>
        public static string MenuConfig_RemoveSelectedNode {
            get {
                return ResourceManager.GetString("MenuConfig_RemoveSelectedNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Item selecionado.
        /// </summary>
        public static string MenuConfig_SelectedItem {
            get {
                return ResourceManager.GetString("MenuConfig_SelectedItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipos.
        /// </summary>
        public static string MenuConfig_TreeViewHeader {
            get {
                return ResourceManager.GetString("MenuConfig_TreeViewHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Contato....
        /// </summary>
        public static string menuContact {
            get {
                return ResourceManager.GetString("menuContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A pasta selecionada está vazia. Excluir esta pasta juntamente com todas as subpastas?.
        /// </summary>
        public static string MenuDeletNodeWithChildren {
            get {
                return ResourceManager.GetString("MenuDeletNodeWithChildren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Filtro Saída.
        /// </summary>
        public static string menuFilter_Origin {
            get {
                return ResourceManager.GetString("menuFilter_Origin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ajuda?.
        /// </summary>
        public static string menuHelp {
            get {
                return ResourceManager.GetString("menuHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ocorreu um erro de verificação..
        /// </summary>
        public static string MenuIcon_Error {
            get {
                return ResourceManager.GetString("MenuIcon_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nova pasta.
        /// </summary>
        public static string MenuNewFolder {
            get {
                return ResourceManager.GetString("MenuNewFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registro....
        /// </summary>
        public static string menuRegister {
            get {
                return ResourceManager.GetString("menuRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A expressão a seguir não possui dependências. Aplique ao AL mesmo assim?.
        /// </summary>
        public static string MessageBox_ApplyToAlText {
            get {
                return ResourceManager.GetString("MessageBox_ApplyToAlText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Atualização da verão foi cancelada.
        /// </summary>
        public static string Migration_Cancel {
            get {
                return ResourceManager.GetString("Migration_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Algo de errado ao atualizar o arquivo &apos;{0}&apos;: {1}.
        /// </summary>
        public static string Migration_Error {
            get {
                return ResourceManager.GetString("Migration_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Atualização concluída com sucesso!.
        /// </summary>
        public static string Migration_Success {
            get {
                return ResourceManager.GetString("Migration_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a {0} A versão do projeto é mais antiga do aplicativo e a atualização é necessária. Deseja atualizar este projeto?.
        /// </summary>
        public static string MigrationVerson_Question {
            get {
                return ResourceManager.GetString("MigrationVerson_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Atualizando o arquivo {0}... .
        /// </summary>
        public static string Migrator_MigratingFileDescription {
            get {
                return ResourceManager.GetString("Migrator_MigratingFileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Esperando a fila ser liberada ...
        /// </summary>
        public static string Migrator_Waiting {
            get {
                return ResourceManager.GetString("Migrator_Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a value.
        /// </summary>
        public static string MinChangedValueMessage {
            get {
                return ResourceManager.GetString("MinChangedValueMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a value.
        /// </summary>
        public static string MinValueMessage {
            get {
                return ResourceManager.GetString("MinValueMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Diversos.
        /// </summary>
        public static string Misc {
            get {
                return ResourceManager.GetString("Misc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a QoS.
        /// </summary>
        public static string Mqtt_Label_QoS {
            get {
                return ResourceManager.GetString("Mqtt_Label_QoS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Manter.
        /// </summary>
        public static string Mqtt_Label_Retain {
            get {
                return ResourceManager.GetString("Mqtt_Label_Retain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tópico.
        /// </summary>
        public static string Mqtt_Label_Topic {
            get {
                return ResourceManager.GetString("Mqtt_Label_Topic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a QOS.
        /// </summary>
        public static string Mqtt_QoS {
            get {
                return ResourceManager.GetString("Mqtt_QoS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Leitura de assinatura.
        /// </summary>
        public static string MQTT_ReadSubscription {
            get {
                return ResourceManager.GetString("MQTT_ReadSubscription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Reter.
        /// </summary>
        public static string Mqtt_Retain {
            get {
                return ResourceManager.GetString("Mqtt_Retain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tópico.
        /// </summary>
        public static string Mqtt_Topic {
            get {
                return ResourceManager.GetString("Mqtt_Topic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Publicar escrita.
        /// </summary>
        public static string MQTT_WritePublish {
            get {
                return ResourceManager.GetString("MQTT_WritePublish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a DLL com o gráfico não existe..
        /// </summary>
        public static string MsgError_GraphicDllDoesntExist {
            get {
                return ResourceManager.GetString("MsgError_GraphicDllDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O gráfico não existe ..
        /// </summary>
        public static string MsgError_GraphicDoesntExist {
            get {
                return ResourceManager.GetString("MsgError_GraphicDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro adicionando novas linhas ao amostrador.
        /// </summary>
        public static string MTV_AddRowError {
            get {
                return ResourceManager.GetString("MTV_AddRowError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao adicionar novo(s) tag(s) : Nome do membro inválido..
        /// </summary>
        public static string MTV_AddRowErrorTag {
            get {
                return ResourceManager.GetString("MTV_AddRowErrorTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Add.
        /// </summary>
        public static string MTV_ComboBox_Add {
            get {
                return ResourceManager.GetString("MTV_ComboBox_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Combobox do Mutex.
        /// </summary>
        public static string MTV_ComboBox_DynamicItem {
            get {
                return ResourceManager.GetString("MTV_ComboBox_DynamicItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Você gostaria que os itens mudem dinamicamente ao longo do tempo ?.
        /// </summary>
        public static string MTV_ComboBox_IsDynamicItems {
            get {
                return ResourceManager.GetString("MTV_ComboBox_IsDynamicItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Items.
        /// </summary>
        public static string MTV_ComboBox_Items {
            get {
                return ResourceManager.GetString("MTV_ComboBox_Items", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selected Index.
        /// </summary>
        public static string MTV_ComboBox_SelectedIndex {
            get {
                return ResourceManager.GetString("MTV_ComboBox_SelectedIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O Mutex é Gerado no Menu Configurar.
        /// </summary>
        public static string MTV_Config_InputEnable {
            get {
                return ResourceManager.GetString("MTV_Config_InputEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Há erros ao excluir tag(s) associada(s) ao amostrador..
        /// </summary>
        public static string MTV_DelTag {
            get {
                return ResourceManager.GetString("MTV_DelTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descrição.
        /// </summary>
        public static string MTV_Description_Column {
            get {
                return ResourceManager.GetString("MTV_Description_Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O tamanho do tag(s) para atualizações está nas dimensões da tag quantidade..
        /// </summary>
        public static string MTV_Error_DiferrentDimension {
            get {
                return ResourceManager.GetString("MTV_Error_DiferrentDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao preencher o amostrador com tag(s)..
        /// </summary>
        public static string MTV_FillError {
            get {
                return ResourceManager.GetString("MTV_FillError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tenho imagens dinâmicas.
        /// </summary>
        public static string MTV_Image_IsDynamicImages {
            get {
                return ResourceManager.GetString("MTV_Image_IsDynamicImages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Índice de Início não pode ser maior do que o comprimento de tag da matriz..
        /// </summary>
        public static string MTV_Info_StartIndexBiggerThanLength {
            get {
                return ResourceManager.GetString("MTV_Info_StartIndexBiggerThanLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A contagem do número de tag da matriz tem que ser maior que Zero..
        /// </summary>
        public static string MTV_Info_ZeroCount {
            get {
                return ResourceManager.GetString("MTV_Info_ZeroCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome do Membro não existe na tag.
        /// </summary>
        public static string MTV_TagException_InvalidMember {
            get {
                return ResourceManager.GetString("MTV_TagException_InvalidMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Estrutura incorreta: a tag &apos;{0}&apos; não tem nenhuma tag filha..
        /// </summary>
        public static string MTV_WrongStructure {
            get {
                return ResourceManager.GetString("MTV_WrongStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cor de fundo.
        /// </summary>
        public static string MTVConfig_Background {
            get {
                return ResourceManager.GetString("MTVConfig_Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nº de tags a mostrar.
        /// </summary>
        public static string MTVConfig_Count {
            get {
                return ResourceManager.GetString("MTVConfig_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cor do primeiro plano.
        /// </summary>
        public static string MTVConfig_Foreground {
            get {
                return ResourceManager.GetString("MTVConfig_Foreground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Propriedades do cabeçalho.
        /// </summary>
        public static string MTVConfig_Header {
            get {
                return ResourceManager.GetString("MTVConfig_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aparência.
        /// </summary>
        public static string MTVConfig_HeaderAppearance {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderAppearance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Colunas.
        /// </summary>
        public static string MTVConfig_HeaderColumns {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Grade.
        /// </summary>
        public static string MTVConfig_HeaderGrid {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lógica.
        /// </summary>
        public static string MTVConfig_HeaderLogic {
            get {
                return ResourceManager.GetString("MTVConfig_HeaderLogic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Caminho.
        /// </summary>
        public static string MTVConfig_Path {
            get {
                return ResourceManager.GetString("MTVConfig_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Índice de início.
        /// </summary>
        public static string MTVConfig_StartIndex {
            get {
                return ResourceManager.GetString("MTVConfig_StartIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tag.
        /// </summary>
        public static string MTVConfig_Tag {
            get {
                return ResourceManager.GetString("MTVConfig_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo.
        /// </summary>
        public static string MTVConfig_Type {
            get {
                return ResourceManager.GetString("MTVConfig_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Usar nº de tags.
        /// </summary>
        public static string MTVConfig_UseCount {
            get {
                return ResourceManager.GetString("MTVConfig_UseCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Largura.
        /// </summary>
        public static string MTVConfig_Width {
            get {
                return ResourceManager.GetString("MTVConfig_Width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a É dinâmica plano de fundo.
        /// </summary>
        public static string MTVIsDynamicBackground {
            get {
                return ResourceManager.GetString("MTVIsDynamicBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O índice deve ser zero ou superior a &apos;1&apos; e abaixo de &apos;{0}&apos;..
        /// </summary>
        public static string MTVItemInvalidIndex {
            get {
                return ResourceManager.GetString("MTVItemInvalidIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecione o Servidor OPC....
        /// </summary>
        public static string MultiServerPickList_Label {
            get {
                return ResourceManager.GetString("MultiServerPickList_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de Servidores.
        /// </summary>
        public static string MultiServerPickList_Title {
            get {
                return ResourceManager.GetString("MultiServerPickList_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao adicionar novo(s) tag(s).
        /// </summary>
        public static string MultiTagViewer_AddError {
            get {
                return ResourceManager.GetString("MultiTagViewer_AddError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configurado item não foi encontrado.
        /// </summary>
        public static string MultiTagViewer_ConfiguredItemNotFound {
            get {
                return ResourceManager.GetString("MultiTagViewer_ConfiguredItemNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a MultiTag Viewer.
        /// </summary>
        public static string MultiTagViewer_NamePrefix {
            get {
                return ResourceManager.GetString("MultiTagViewer_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Você quer ajustar os tamanhos de caixas de texto em sua aplicação?.
        /// </summary>
        public static string myMsg_ResizeMessage {
            get {
                return ResourceManager.GetString("myMsg_ResizeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string NameDialog_Name {
            get {
                return ResourceManager.GetString("NameDialog_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string NameDialog_NameField {
            get {
                return ResourceManager.GetString("NameDialog_NameField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string NameDialog_Title {
            get {
                return ResourceManager.GetString("NameDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Arquivos Ativos.
        /// </summary>
        public static string NavigatorWindow_ActiveFiles {
            get {
                return ResourceManager.GetString("NavigatorWindow_ActiveFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ferramentas ativas.
        /// </summary>
        public static string NavigatorWindow_ActiveToolWindows {
            get {
                return ResourceManager.GetString("NavigatorWindow_ActiveToolWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Pesquisar....
        /// </summary>
        public static string NetControl_Browse {
            get {
                return ResourceManager.GetString("NetControl_Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Exceção.
        /// </summary>
        public static string NetControl_Exception {
            get {
                return ResourceManager.GetString("NetControl_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A DLL importada não é valido.
        /// </summary>
        public static string NetControl_InvalidDll {
            get {
                return ResourceManager.GetString("NetControl_InvalidDll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Controle muito grande.
        /// </summary>
        public static string NetControlError {
            get {
                return ResourceManager.GetString("NetControlError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a nova pasta.
        /// </summary>
        public static string NewFolder {
            get {
                return ResourceManager.GetString("NewFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecione do nome da caneta..
        /// </summary>
        public static string NewPen_Required {
            get {
                return ResourceManager.GetString("NewPen_Required", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nova caneta.
        /// </summary>
        public static string NewPen_Title {
            get {
                return ResourceManager.GetString("NewPen_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cancelar.
        /// </summary>
        public static string NewProject_Cancel {
            get {
                return ResourceManager.GetString("NewProject_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Criar.
        /// </summary>
        public static string NewProject_Create {
            get {
                return ResourceManager.GetString("NewProject_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O nome do projeto não é válido, devido a um erro na string: {0}.
        /// </summary>
        public static string NewProject_Create_Exception {
            get {
                return ResourceManager.GetString("NewProject_Create_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O diretório de destino já existe e não está vazio. Sobrescrever o conteúdo dela?.
        /// </summary>
        public static string NewProject_Create_NotEmpty {
            get {
                return ResourceManager.GetString("NewProject_Create_NotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Criar uma subpasta com o nome do projeto.
        /// </summary>
        public static string NewProject_CreateSubfolder {
            get {
                return ResourceManager.GetString("NewProject_CreateSubfolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Novo projeto.
        /// </summary>
        public static string NewProject_NewProject {
            get {
                return ResourceManager.GetString("NewProject_NewProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome do projeto.
        /// </summary>
        public static string NewProject_ProjectName {
            get {
                return ResourceManager.GetString("NewProject_ProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Caminho do Projeto&quot;.
        /// </summary>
        public static string NewProject_ProjectPath {
            get {
                return ResourceManager.GetString("NewProject_ProjectPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Novo projeto.
        /// </summary>
        public static string NewProject_Title {
            get {
                return ResourceManager.GetString("NewProject_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nova tag.
        /// </summary>
        public static string NewTag {
            get {
                return ResourceManager.GetString("NewTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Array coluna(s).
        /// </summary>
        public static string NewTag_DimColumn {
            get {
                return ResourceManager.GetString("NewTag_DimColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Simples.
        /// </summary>
        public static string NewTag_DimPlain {
            get {
                return ResourceManager.GetString("NewTag_DimPlain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Array linha(s).
        /// </summary>
        public static string NewTag_DimRow {
            get {
                return ResourceManager.GetString("NewTag_DimRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Documento&quot;.
        /// </summary>
        public static string NewTag_Doc {
            get {
                return ResourceManager.GetString("NewTag_Doc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Membro.
        /// </summary>
        public static string NewTag_Member {
            get {
                return ResourceManager.GetString("NewTag_Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Um tag com o mesmo nome já existe em{0}. Deseja substituí-lo?.
        /// </summary>
        public static string NewTag_NameAlreadyExist {
            get {
                return ResourceManager.GetString("NewTag_NameAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gostaria de criar a nova tag?.
        /// </summary>
        public static string NewTag_Question {
            get {
                return ResourceManager.GetString("NewTag_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar.
        /// </summary>
        public static string NewTag_SelectDocument {
            get {
                return ResourceManager.GetString("NewTag_SelectDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecione...
        /// </summary>
        public static string NewTag_SelectMember {
            get {
                return ResourceManager.GetString("NewTag_SelectMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar...
        /// </summary>
        public static string NewTag_SelectType {
            get {
                return ResourceManager.GetString("NewTag_SelectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Para.
        /// </summary>
        public static string NewTag_Type {
            get {
                return ResourceManager.GetString("NewTag_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gráficas e Gif não são suportados.
        /// </summary>
        public static string No_Support_For_Img_And_Gif {
            get {
                return ResourceManager.GetString("No_Support_For_Img_And_Gif ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nenhum.
        /// </summary>
        public static string NoneEditor_Name {
            get {
                return ResourceManager.GetString("NoneEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tela não localizada! Verifique se a mesma está na biblioteca k5graphics!.
        /// </summary>
        public static string Not_Found_Screen_Error {
            get {
                return ResourceManager.GetString("Not_Found_Screen_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Notificação&quot;.
        /// </summary>
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Controle.
        /// </summary>
        public static string Notification_Constrols {
            get {
                return ResourceManager.GetString("Notification_Constrols", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número de tags.
        /// </summary>
        public static string Number_of_tags {
            get {
                return ResourceManager.GetString("Number_of_tags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor Máximo.
        /// </summary>
        public static string NumericParameter_MaxValue {
            get {
                return ResourceManager.GetString("NumericParameter_MaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor Mínimo.
        /// </summary>
        public static string NumericParameter_MinValue {
            get {
                return ResourceManager.GetString("NumericParameter_MinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor Máximo.
        /// </summary>
        public static string NumericParameters_MaxValueFieldName {
            get {
                return ResourceManager.GetString("NumericParameters_MaxValueFieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor Mínimo.
        /// </summary>
        public static string NumericParameters_MinValueFieldName {
            get {
                return ResourceManager.GetString("NumericParameters_MinValueFieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O nome já está em uso. Por favor, escolha um nome diferente..
        /// </summary>
        public static string ObjectName_Error {
            get {
                return ResourceManager.GetString("ObjectName_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Conectar&quot;.
        /// </summary>
        public static string OPC_Da_Connect {
            get {
                return ResourceManager.GetString("OPC_Da_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Erro ao conectar-se ao servidor &apos;{0}&apos;. Código de exceção: &apos;{1}&apos;. &quot;.
        /// </summary>
        public static string OPC_Da_Connect_Error {
            get {
                return ResourceManager.GetString("OPC_Da_Connect_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Connectado com sucesso&quot;.
        /// </summary>
        public static string OPC_Da_Connect_Successfully {
            get {
                return ResourceManager.GetString("OPC_Da_Connect_Successfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Itens n]ao foram acrescentados devido a uma exceção: {0}.
        /// </summary>
        public static string OPC_Erro_AdicionarItem {
            get {
                return ResourceManager.GetString("OPC_Erro_AdicionarItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aguarde enquanto o tempo de navegação é carregado....
        /// </summary>
        public static string OPC_UA_Browser_Wait {
            get {
                return ResourceManager.GetString("OPC_UA_Browser_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nenhum.
        /// </summary>
        public static string OpcAccess_None {
            get {
                return ResourceManager.GetString("OpcAccess_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Apenas Leitura.
        /// </summary>
        public static string OpcAccess_Read {
            get {
                return ResourceManager.GetString("OpcAccess_Read", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Leitura e Escrita.
        /// </summary>
        public static string OpcAccess_ReadWrite {
            get {
                return ResourceManager.GetString("OpcAccess_ReadWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Apenas Escrita.
        /// </summary>
        public static string OpcAccess_Write {
            get {
                return ResourceManager.GetString("OpcAccess_Write", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao conectar-se ao servidor &apos;{0}&apos;. Código de exceção: &apos;{1}&apos;.
        /// </summary>
        public static string OPCClient_ErrorToConnect {
            get {
                return ResourceManager.GetString("OPCClient_ErrorToConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Algum problema ao percorrer o cliente OPC: {0}.
        /// </summary>
        public static string OpcDa_Browser_Error {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Base Alias ..
        /// </summary>
        public static string OpcDa_Browser_Filter {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O médico de Navegação do OPC DA 3.0 não está implementado até que..
        /// </summary>
        public static string OPCDA_Browser_NotImplemented {
            get {
                return ResourceManager.GetString("OPCDA_Browser_NotImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ID do Item Selecionado.
        /// </summary>
        public static string OpcDa_Browser_SelectedItemId {
            get {
                return ResourceManager.GetString("OpcDa_Browser_SelectedItemId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Servidor.
        /// </summary>
        public static string OpcDa_Browser_Server {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Status.
        /// </summary>
        public static string OpcDa_Browser_Status {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ok.
        /// </summary>
        public static string OpcDa_Browser_Status_OK {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Unspecified error..
        /// </summary>
        public static string OpcDa_Browser_Status_UnspecifiedError {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Status_UnspecifiedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Navegar por Servidores de Access para OPC....
        /// </summary>
        public static string OpcDa_Browser_Title {
            get {
                return ResourceManager.GetString("OpcDa_Browser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Editor do OPC DA.
        /// </summary>
        public static string OPCDA_Editor {
            get {
                return ResourceManager.GetString("OPCDA_Editor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Um ou mais itens não eram validos do OPC..
        /// </summary>
        public static string OPCDA_Error_InvalidItem {
            get {
                return ResourceManager.GetString("OPCDA_Error_InvalidItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro na adição do ENDEREÇO do item &apos;{0}&apos;.
        /// </summary>
        public static string OPCDA_ServerException {
            get {
                return ResourceManager.GetString("OPCDA_ServerException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Servidor não registrado..
        /// </summary>
        public static string OPCDA_ServerNotRegister {
            get {
                return ResourceManager.GetString("OPCDA_ServerNotRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Servidor está em estado de reconexão..
        /// </summary>
        public static string OPCDA_ServerReconnected {
            get {
                return ResourceManager.GetString("OPCDA_ServerReconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Servidor não é servidor disponível OPCDA. Írá tentar novamente até que tem sucesso..
        /// </summary>
        public static string OPCDA_WriteError_ServerNotAvailable {
            get {
                return ResourceManager.GetString("OPCDA_WriteError_ServerNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não foi possível criar o caminho base do grupo: exceção: &apos;{0}&apos;..
        /// </summary>
        public static string OpcDaCache_Exception {
            get {
                return ResourceManager.GetString("OpcDaCache_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Editor OPC DA.
        /// </summary>
        public static string OPCDAEditor_Name {
            get {
                return ResourceManager.GetString("OPCDAEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Erro ao adicionar grupo&quot;.
        /// </summary>
        public static string OPCDAGroup_Exception {
            get {
                return ResourceManager.GetString("OPCDAGroup_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Adição de um Dispositivo OPCDA inválido. Id: &apos;{0}&apos;. Por favor, verifique se o computador está disponível ou se todas as configurações são válidas..
        /// </summary>
        public static string OPCEngine_InvalidDevice_Log {
            get {
                return ResourceManager.GetString("OPCEngine_InvalidDevice_Log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Motor de OPC&quot;.
        /// </summary>
        public static string OPCEngine_Name {
            get {
                return ResourceManager.GetString("OPCEngine_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a grupo com id &apos;{0}&apos; foi ativado..
        /// </summary>
        public static string OPCGroup_Activated {
            get {
                return ResourceManager.GetString("OPCGroup_Activated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &quot;Grupo&quot;.
        /// </summary>
        public static string OPCGroup_Deactivated {
            get {
                return ResourceManager.GetString("OPCGroup_Deactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Error ao executar uma tarefa em grupo&apos;{0}&apos;, a exceção: &apos;{1}&apos;..
        /// </summary>
        public static string OPCGroup_InitialWriteError {
            get {
                return ResourceManager.GetString("OPCGroup_InitialWriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a grupo com o ID &quot;{0}&quot; item &quot;{1}&quot; foi lido. Valor lido: &quot;{2}&quot;, qualidade: &quot;{3}&quot;, substatus: &quot;{4}&quot;, tempo de carimbo: &quot;{5}&quot;.
        /// </summary>
        public static string OPCGroup_ItemRead {
            get {
                return ResourceManager.GetString("OPCGroup_ItemRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a grupo com o ID &quot;{0}&quot; item &quot;Error ao ler o {1}&quot;. Valor lido: &quot;{2}&quot;, qualidade: &quot;{3}&quot;, substatus: &quot;{4}&quot;, tempo de carimbo: &quot;{5}&quot;.
        /// </summary>
        public static string OPCGroup_ItemReadError {
            get {
                return ResourceManager.GetString("OPCGroup_ItemReadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a grupo com o ID &quot;{0}&quot;, item &quot;{1}&quot; foi escrito. Valor de Escrita: &quot;{2}&quot;, resultado: &quot;{3}&quot;....
        /// </summary>
        public static string OPCGroup_ItemWritten {
            get {
                return ResourceManager.GetString("OPCGroup_ItemWritten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao executar uma tarefa em grupo &apos;{0}&apos;, a exceção: &apos;{1}&apos;..
        /// </summary>
        public static string OPCGroup_WriteError {
            get {
                return ResourceManager.GetString("OPCGroup_WriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limites.
        /// </summary>
        public static string OPCHDA_Bounds {
            get {
                return ResourceManager.GetString("OPCHDA_Bounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Endtime.
        /// </summary>
        public static string OPCHDA_EndTime {
            get {
                return ResourceManager.GetString("OPCHDA_EndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao inserir o registro.
        /// </summary>
        public static string OpcHDA_Error_InsertReplace {
            get {
                return ResourceManager.GetString("OpcHDA_Error_InsertReplace", resourceCulture);
            }
        }
    }
}
