namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e, em seguida, execute ResGen
    // com a opção /str novamente ou recompile o projeto VS.
    public partial class StringTable_pt_BR {
        
        /// <summary>
        ///   Aguardar %2 completar executção imediatamente
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_RunAndWait4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_RunAndWait4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Aplicativo de envio de email
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_SendEmail {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_SendEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   recipient is invalid
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_SendEmail_RecipientError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_SendEmail_RecipientError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   sender is invalid
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_SendEmail_SenderError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_SendEmail_SenderError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Trocar idioma do HMI
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_SetLanguage {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_SetLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Iniciar motor do projeto
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_StartEngine {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_StartEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Encerrar janela da LORVOTIX onde está sendo utilizada
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_StopApp {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_StopApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Desligar motor do projeto
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_StopEngine {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_StopEngine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Encerrar as janelas de visualizar a LORVOTIX onde está sendo utilizada
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_StopViewer {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_StopViewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Retomar (despausar) motores do projeto
        /// </summary>
        public static string PHIFunctionLibrary_PHIApplication_UnpauseEngines {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIApplication_UnpauseEngines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir partir de uma URL, uma janela modeless no aplicativo (única por componente de vista)
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddAplicativo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddAplicativo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar Variáveis de Estado
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddObjectsUserFunction {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddObjectsUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir um novo objeto de conexão
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddObjeto1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddObjeto1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir um novo objeto de conexão
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddObjeto2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddObjeto2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir novos objetos de conexão de acordo com a lista Variáveis de Estado
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddObjetos1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddObjetos1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir novos objetos de conexão de acordo com a lista Variáveis de Estado
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddObjetos2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddObjetos2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar objeto de conexão com o ID desejado aos objetos de conexão
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_AddObjetoUserFunction {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_AddObjetoUserFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Exportar o projeto atual
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_Export {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter o nome do aplicativo partindo do nome da Tag
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetNomeAplicativoFromTagName {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetNomeAplicativoFromTagName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da algoritmos
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathAlgoritmos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathAlgoritmos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da Bin
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathBin {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathBin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da External
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathExternal {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathExternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da External App
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathExternalApp {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathExternalApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da LORVOTIX
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathLORVOTIX {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathLORVOTIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da Inclusões
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathInclude {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathInclude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho da Projetos
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathProjetos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathProjetos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho de Receita do Aplicativo
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathRecipeAplicativo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathRecipeAplicativo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter caminho de Receita de Configuração
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_GetPathRecipeConfig {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_GetPathRecipeConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Importar um projeto previamente exportado para o aplicativo atual
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_Import {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Identificar se é um nome válido para a aplicação a ser criada no projeto
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_isValidName {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_isValidName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Abrir o navegador de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_ItemBrowser {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_ItemBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Este método é utilizado para partir/parar um aplicativo, sendo #Start a operação que realiza a partida.
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_PartirPararAplicativo {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_PartirPararAplicativo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Exibe uma mensagem dinâmica na forma de uma mensagem do sistema
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_PHIMessageBox {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_PHIMessageBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pararemover uma janela modeless inserida por comando do aplicativo (única por componente de vista)
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_RemoveAplicativo1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_RemoveAplicativo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover um objeto de conexão
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_RemoveObjeto1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_RemoveObjeto1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Atualiza as estatísticas do aplicativo
        /// </summary>
        public static string PHIFunctionLibrary_PHICalviLin_UpdateApplications {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHICalviLin_UpdateApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar uma tag a um banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_AppendTagsToDatabase {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_AppendTagsToDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar uma tag a um banco de dados a partir de outro banco
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_AppendTagsToDatabase1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_AppendTagsToDatabase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cria uma conexão para as tabelas de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_OpenDBConnections {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_OpenDBConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Criar uma tabela de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_CreateDatabase {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_CreateDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Criar uma tabela de banco de dados de acordo com as colunas da tabela existente
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_CreateDatabase1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_CreateDatabase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Gerar sugestão da query para criar uma tabela no banco de dados no banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_CreateTableQuery {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_CreateTableQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Apagar linha(s) da tabela de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_delete1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_delete1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Apagar linha(s) da tabela de banco de dados a partir de um array de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_delete2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_delete2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir linha(s) na tabela de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_insert1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_insert1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Inserir linha(s) na tabela de banco de dados a partir de um array de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_insert2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_insert2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Conexão inválida
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_InvalidConnectionItem {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_InvalidConnectionItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Executar query na tabela de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_query1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_query1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recebe uma lista de tags e faz a verificação das informações de seu endereçamento
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_QueryConnectionError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_QueryConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover tags do banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Retorna a query passada como parâmetro para o SQL Server
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_GetDBConnections {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_GetDBConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Converte a hora no tempo passado como parâmetro para ticks
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_ConvertDateTimeToTicks {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_ConvertDateTimeToTicks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Converte os ticks para o tempo de acordo com o formato passado na lista
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Converte os ticks para tempo no formato "HH:mm:ss"
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover tags do banco de dados em um array
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_RemoveTagsFromDatabase1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Selecionar linha(s) da tabela de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_select1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_select1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Selecionar linha(s) da tabela de banco de dados a partir de um array de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_select2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_select2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Atualizar linha(s) da tabela de banco de dados
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_update1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_update1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Atualizar linha(s) da tabela de banco de dados a partir de um array de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHIDBConnection_update2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDBConnection_update2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar tags a um driver
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_AppendTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_AppendTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar tags a um driver
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_AppendTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_AppendTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cria ou atualiza um driver de comunicação a partir de um arquivo de backup conhecido
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remove o driver de comunicação conhecido
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover tags de um driver
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_RemoveTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_RemoveTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remove as tags especificadas do driver de comunicação conhecido
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_RemoveTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_RemoveTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Configura o intervalo de tempo na leitura da tag em milisegundos. Valores válidos: 0 - 2147483647
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_SetRefreshTimeOnRead {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_SetRefreshTimeOnRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Muda o estado da propriedade interna ReadOnWrite para bloquear ou permitir a leitura do dispositivo após uma operação de escrita
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_SetTagChangedOnWrite {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_SetTagChangedOnWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Navega a partir de um item raíz e retorna uma propriedade ou objeto correspondente a um caminho informado
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_BrowseItem {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_BrowseItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ativa o disparo de leitura da tag a partir da realização de uma escrita em sua mesma, do outro dispositivo, e deste dispositivo
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_SetTriggerOnRead {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_SetTriggerOnRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ativa o disparo de escrita na tag de destino a partir de uma escrita ou leitura da tag de origem
        /// </summary>
        public static string PHIFunctionLibrary_PHIDrivers_SetTriggerOnWrite {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIDrivers_SetTriggerOnWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover evento
        /// </summary>
        public static string PHIFunctionLibrary_PHIEvents_RemoveEvent {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIEvents_RemoveEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Salvar evento
        /// </summary>
        public static string PHIFunctionLibrary_PHIEvents_SaveEvent {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIEvents_SaveEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Enviar email (_recipients)
        /// </summary>
        public static string PHIFunctionLibrary_PHIEvents_Send1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIEvents_Send1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Enviar email (settings)
        /// </summary>
        public static string PHIFunctionLibrary_PHIEvents_Send2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIEvents_Send2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Enviar email (configuração padrão)
        /// </summary>
        public static string PHIFunctionLibrary_PHIEvents_Send3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIEvents_Send3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Copiar um arquivo
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_Copy {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Copiar diretório
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_Copy1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Copy1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Criar um caminho de arquivo
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Criar um caminho de diretório
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_CreateDirectory {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_CreateDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Excluir arquivo contido no caminho correspondente
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Excluir diretório contido no caminho correspondente
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_DeleteDirectory {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DeleteDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Verificar se existe um diretório no workspace atual ou no caminho indicado
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_DirectoryExists {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_DirectoryExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Enumerar diretórios
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_EnumerateDirectories {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_EnumerateDirectories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Enumerar arquivos
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_EnumerateFiles {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_EnumerateFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Verificar se existe um arquivo no workspace atual ou no caminho indicado
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_fileExists1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_fileExists1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter diretório
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_GetDirectories {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetDirectories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter raíz
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_GetDirectoryRoot {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetDirectoryRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter nome do arquivo
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_GetFileName {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter nome do arquivo sem extensão
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFileNameWithoutExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter um array com os nomes de arquivos do diretório indicado
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_GetFiles {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_GetFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter a quantidade de linhas preenchida no arquivo
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_linecount1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_linecount1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Mover um arquivo de um diretório a outro
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_Move {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Mover um arquivo de um diretório a outro (sem sobrescrever)
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_Move1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_Move1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Mover um diretório contido na pasta raíz de um workspace ou em um caminho específico para outro
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_MoveDirectory {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_MoveDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Abrir o arquivo no caminho indicado e retorna um int de 0 a 3 com as operações que podem ser feitas neste arquivo (Read, Write, Execute, Delete)
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_open1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_open1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ler todo o arquivo no caminho indicado
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_readbuffer1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_readbuffer1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ler as linhas do arquivo no caminho indicado
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_readline1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_readline1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Apenas escrever no arquivo no caminho indicado sem fins de linha
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_write1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_write1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Escrever uma linha no arquivo no caminho indicado
        /// </summary>
        public static string PHIFunctionLibrary_PHIFile_writeLine1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFile_writeLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procurar arquivos no seu computador
        /// </summary>
        public static string PHIFunctionLibrary_PHIFindFile {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIFindFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar o modo de salvamento para um conjunto de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_AddSaveMode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AddSaveMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar ou Atualiazar tags do histórico
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_AppendTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AppendTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar ou Atualiazar tags do histórico por parâmetros
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_AppendTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_AppendTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Altera as configurações de histórico para uma tag
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_ChangeSettings {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_ChangeSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Altera o tipo de histórico de uma tag existente
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_ChangeType {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_ChangeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar configurações de histórico com as configurações padrão a uma tag
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_Create {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adicionar configurações de histórico a uma tag
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_Create1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Create1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Retorna um booleano resultado da remoção do histórico
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_Delete {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Transferir valores de uma tag do tipo histórico para outra tag, a partir de uma data de início e fim
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   A tag selecionada como origem não possui os dados corretos
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_DateError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_DateError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   A tag selecionada parece estar corrompida
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tag destino inválida
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tag destino não é esperada (somente string ou array de string)
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   A tag selecionada como histórico não possui os dados corretos (deve ser do tipo objeto)
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ValuesError {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ValuesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover o modo de salvamento para um conjunto de tags
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_RemoveSaveMode {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveSaveMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remover tags do histórico
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_RemoveTags {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Remove as tags especificadas
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_RemoveTags1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_RemoveTags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Atualiza o deadband em uma ou mais tags no/para o Histórico
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Atualiza o deadband em uma ou mais tags no/para o Histórico por parâmetros
        /// </summary>
        public static string PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIHistory_UpdateTagsDeadband1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo de um valor decimal
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo de um valor inteiro
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo de um valor flutuante
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs3 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo de uma matriz
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs4 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo de uma linha ou coluna de uma matriz
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs5 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter módulo a partir de uma célula de uma matriz
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Abs6 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Abs6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter o arco-cosseno de um número decimal
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Acos {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Acos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter o arco-seno de um número decimal
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Asin {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Asin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter a arco-tangente de um número decimal
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Atan {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Atan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter o ângulo, em radianos, cuja tangente é o quociente de dois valores decimais especificados
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Atan2 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Atan2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter o produto de dois valores de 32 bits, representados como um valor de 64 bits
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_BigMul {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_BigMul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Arredondamento para cima
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Ceiling {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Ceiling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter o maior inteiro maior ou igual ao número inteiro especificado
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_Ceiling1 {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_Ceiling1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter a área de um círculo de raio determinado
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_CircleArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CircleArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Obter a área de um círculo setorizado de raio determinado e valor de ângulo
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_CircleSectorArea {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_CircleSectorArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Transfere os valores da matriz para uma tag do tipo vetor
        /// </summary>
        public static string PHIFunctionLibrary_PHIMath_ConvertMatrixToTag {
            get {
                return ResourceManager.GetString("PHIFunctionLibrary_PHIMath_ConvertMatrixToTag", resourceCulture);
            }
        }
    }
}
