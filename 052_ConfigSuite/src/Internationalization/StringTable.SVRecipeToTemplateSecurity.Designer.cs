namespace ConfigSuite.Internationalization {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para acrescentar ou remover um associado, edite o arquivo .ResX e execute ResGen
    // novamente com a opção /str, ou recrie o projeto do VS.
    public partial class StringTable {

        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nenhum documento em edição.
        /// </summary>
        public static string SVRecipe_Error_EmptyDocName {
            get {
                return ResourceManager.GetString("SVRecipe_Error_EmptyDocName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ocorreu uma exceção ao roda a rotina.
        /// </summary>
        public static string SVRecipe_Exception {
            get {
                return ResourceManager.GetString("SVRecipe_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Rotina Salva com sucesso.
        /// </summary>
        public static string SVRecipe_SuccessfulSave {
            get {
                return ResourceManager.GetString("SVRecipe_SuccessfulSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Caminho inválido..
        /// </summary>
        public static string SVReport_SaveFile_InvalidPath {
            get {
                return ResourceManager.GetString("SVReport_SaveFile_InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a WorkOrder: Excecao: {0}\nTagname: {1}.
        /// </summary>
        public static string SVRuleBasedSystem_Run_UnexpectedException {
            get {
                return ResourceManager.GetString("SVRuleBasedSystem_Run_UnexpectedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Changing the tag {0} null communication to internal..
        /// </summary>
        public static string SVTag_RemoveTagCommunication_Debug {
            get {
                return ResourceManager.GetString("SVTag_RemoveTagCommunication_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0} não tem uma comunicação.
        /// </summary>
        public static string SVTag_RemoveTagCommunication_TagNoComm {
            get {
                return ResourceManager.GetString("SVTag_RemoveTagCommunication_TagNoComm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Cannot change the tag type..
        /// </summary>
        public static string SVTags_CopyTypeError {
            get {
                return ResourceManager.GetString("SVTags_CopyTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A variável &apos;{0}&apos; é do tipo &apos;{1}&apos;. Não é possível alterar o tipo da variável..
        /// </summary>
        public static string SVTags_CopyTypeError2 {
            get {
                return ResourceManager.GetString("SVTags_CopyTypeError2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Creating tag {0} with loc {1}..
        /// </summary>
        public static string SVTags_Create_Debug {
            get {
                return ResourceManager.GetString("SVTags_Create_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag já existe: {0}..
        /// </summary>
        public static string SVTags_Create_TagExists {
            get {
                return ResourceManager.GetString("SVTags_Create_TagExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Creating array on loc {0}..
        /// </summary>
        public static string SVTags_CreateArray_Debug {
            get {
                return ResourceManager.GetString("SVTags_CreateArray_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Creating dynamic tag {0} with loc {1}..
        /// </summary>
        public static string SVTags_CreateDynamicTag_Debug {
            get {
                return ResourceManager.GetString("SVTags_CreateDynamicTag_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Creating tag {0}.
        /// </summary>
        public static string SVTags_CreateTag_Debug {
            get {
                return ResourceManager.GetString("SVTags_CreateTag_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Documento &apos;{0}&apos; não existe..
        /// </summary>
        public static string SVTags_CreateTag_DocNotExists {
            get {
                return ResourceManager.GetString("SVTags_CreateTag_DocNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variável &apos;{0}&apos; já existe..
        /// </summary>
        public static string SVTags_CreateTag_TagExists {
            get {
                return ResourceManager.GetString("SVTags_CreateTag_TagExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tipo de variável &apos;{0}&apos; não existe..
        /// </summary>
        public static string SVTags_CreateTag_TypeNotExists {
            get {
                return ResourceManager.GetString("SVTags_CreateTag_TypeNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tags Group já existe..
        /// </summary>
        public static string SVTags_CreateTagsGroup_DocumentExits {
            get {
                return ResourceManager.GetString("SVTags_CreateTagsGroup_DocumentExits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Deleting tag {0}.
        /// </summary>
        public static string SVTags_DeleteTag_Debug {
            get {
                return ResourceManager.GetString("SVTags_DeleteTag_Debug", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Você não pode excluir a tag {0} pois é do sistema..
        /// </summary>
        public static string SVTags_DeleteTag_SystemTag {
            get {
                return ResourceManager.GetString("SVTags_DeleteTag_SystemTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a TagName name not exists {0}.
        /// </summary>
        public static string SVTags_DeleteTag_TagNotExists {
            get {
                return ResourceManager.GetString("SVTags_DeleteTag_TagNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Documento não encontrado..
        /// </summary>
        public static string SVTags_DocumentNotFound {
            get {
                return ResourceManager.GetString("SVTags_DocumentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O e-mail número {0} está duplicado..
        /// </summary>
        public static string SVTags_DuplicatedEmail {
            get {
                return ResourceManager.GetString("SVTags_DuplicatedEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A notificação número {0} está duplicada..
        /// </summary>
        public static string SVTags_DuplicatedNotification {
            get {
                return ResourceManager.GetString("SVTags_DuplicatedNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O WhatsApp número {0} está duplicado..
        /// </summary>
        public static string SVTags_DuplicatedWhatsApp {
            get {
                return ResourceManager.GetString("SVTags_DuplicatedWhatsApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O item de notificação de Email #{0} está vazio..
        /// </summary>
        public static string SVTags_EmptyNotification {
            get {
                return ResourceManager.GetString("SVTags_EmptyNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag list cannot be null or empty..
        /// </summary>
        public static string SVTags_EmptyTagsGroup {
            get {
                return ResourceManager.GetString("SVTags_EmptyTagsGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ocorreu uma exceção ao editar variáveis..
        /// </summary>
        public static string SVTags_Excecption {
            get {
                return ResourceManager.GetString("SVTags_Excecption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ocorreu uma exceção. Mensagem {0}\nStrack Trace {1}..
        /// </summary>
        public static string SVTags_Exception {
            get {
                return ResourceManager.GetString("SVTags_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A variável já está sendo utilizada por outro objeto e não pode ser deletada..
        /// </summary>
        public static string SVTags_Exception_AlreadyUsedTag {
            get {
                return ResourceManager.GetString("SVTags_Exception_AlreadyUsedTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag name cannot be null or blank..
        /// </summary>
        public static string SVTags_Exception_InvalidCharacteres {
            get {
                return ResourceManager.GetString("SVTags_Exception_InvalidCharacteres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag name doesn&apos;t exists {0}..
        /// </summary>
        public static string SVTags_GetAlarmInfo_NoTag {
            get {
                return ResourceManager.GetString("SVTags_GetAlarmInfo_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag não existe {0}..
        /// </summary>
        public static string SVTags_GetCommunicationInfo_NoTag {
            get {
                return ResourceManager.GetString("SVTags_GetCommunicationInfo_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Documento não encontrado {0}.
        /// </summary>
        public static string SVTags_GetListOfTags_DocNotFound {
            get {
                return ResourceManager.GetString("SVTags_GetListOfTags_DocNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0} não tem simulação..
        /// </summary>
        public static string SVTags_GetSimulationInfo_NoSimulation {
            get {
                return ResourceManager.GetString("SVTags_GetSimulationInfo_NoSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag name doesn&apos;t exists {0}..
        /// </summary>
        public static string SVTags_GetSimulationInfo_NoTag {
            get {
                return ResourceManager.GetString("SVTags_GetSimulationInfo_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não é permitido usar espaços no nome da variável: &apos;{0}&apos;..
        /// </summary>
        public static string SVTags_InvalidCharacteres {
            get {
                return ResourceManager.GetString("SVTags_InvalidCharacteres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a As regras para o e-mail número {0} é inválido..
        /// </summary>
        public static string SVTags_InvalidEmail {
            get {
                return ResourceManager.GetString("SVTags_InvalidEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A notificação número {0} é inválida..
        /// </summary>
        public static string SVTags_InvalidNotification {
            get {
                return ResourceManager.GetString("SVTags_InvalidNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid paramater..
        /// </summary>
        public static string SVTags_InvalidParam {
            get {
                return ResourceManager.GetString("SVTags_InvalidParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Propriedade inválida..
        /// </summary>
        public static string SVTags_InvalidProperty {
            get {
                return ResourceManager.GetString("SVTags_InvalidProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Propriedade inválida: {0}..
        /// </summary>
        public static string SVTags_InvalidPropertyValue {
            get {
                return ResourceManager.GetString("SVTags_InvalidPropertyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tags Group possui uma variável inválida..
        /// </summary>
        public static string SVTags_InvalidTagsGroup {
            get {
                return ResourceManager.GetString("SVTags_InvalidTagsGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a O WhatsApp número {0} é inválido..
        /// </summary>
        public static string SVTags_InvalidWhatsApp {
            get {
                return ResourceManager.GetString("SVTags_InvalidWhatsApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi possível salvar o histórico da variável &apos;{0}&apos; pois está sendo calculada.
        /// </summary>
        public static string SVTags_SaveHist_Error_NoTag {
            get {
                return ResourceManager.GetString("SVTags_SaveHist_Error_NoTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variável &apos;{0}&apos; é do tipo &apos;{1}&apos;. Não é possível salvar histórico..
        /// </summary>
        public static string SVTags_SaveHist_Error_Param {
            get {
                return ResourceManager.GetString("SVTags_SaveHist_Error_Param", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid parameter..
        /// </summary>
        public static string SVTagsFilter_InvalidParam {
            get {
                return ResourceManager.GetString("SVTagsFilter_InvalidParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {&quot;Name&quot; is mandatory!}.
        /// </summary>
        public static string Symbol_Empty {
            get {
                return ResourceManager.GetString("Symbol_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {&quot;Name&quot; is mandatory!}.
        /// </summary>
        public static string Symbol_NotExist {
            get {
                return ResourceManager.GetString("Symbol_NotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Waiting...
        /// </summary>
        public static string Symbol_Search_Wait {
            get {
                return ResourceManager.GetString("Symbol_Search_Wait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ocorreu uma exceção\nException message: {0}.
        /// </summary>
        public static string Symbol_Web_Error_Exception {
            get {
                return ResourceManager.GetString("Symbol_Web_Error_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Simbolo não econtrado no repositorio.
        /// </summary>
        public static string Symbol_Web_Error_NotFound {
            get {
                return ResourceManager.GetString("Symbol_Web_Error_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Symbol Browser.
        /// </summary>
        public static string SymbolBrowser_Title {
            get {
                return ResourceManager.GetString("SymbolBrowser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Symbol Library Editor.
        /// </summary>
        public static string SymbolLibraryEditor_Name {
            get {
                return ResourceManager.GetString("SymbolLibraryEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Memory Usage: {0}MB\nPath: {1}\nRule: ConfigSuite must not exceed 2GB folder..
        /// </summary>
        public static string System_MemoryUsageInstall {
            get {
                return ResourceManager.GetString("System_MemoryUsageInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Memory Usage: {0}MB\nPath: {1}\nRule: Project cannot exceed 1GB folder.
        /// </summary>
        public static string System_MemoryUsageProject {
            get {
                return ResourceManager.GetString("System_MemoryUsageProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Out of Memory..
        /// </summary>
        public static string System_OutOfMemoryInstallFolder {
            get {
                return ResourceManager.GetString("System_OutOfMemoryInstallFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Out of Memory..
        /// </summary>
        public static string System_OutOfMemoryProjectFolder {
            get {
                return ResourceManager.GetString("System_OutOfMemoryProjectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a System Resource.
        /// </summary>
        public static string SystemResource {
            get {
                return ResourceManager.GetString("SystemResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Estimated CPU Usage: {0}%
        ///CPU frequency is varving and affects the measurements..
        /// </summary>
        public static string SystemResource_CpuUsage {
            get {
                return ResourceManager.GetString("SystemResource_CpuUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Estimated Memory usage: {0} MB
        ///CPU can use from 0 to 10% of the memory.
        ///CPU usage of 80% can exceed more than 20% of the memory for a very particular project the memory is 200MB and the CPU usage is 80%.\nFor example, in our cpu with 48GB of ram, its size is 600MB when not running and it exceeds 4GB when it is running..
        /// </summary>
        public static string SystemResource_MemoryUsage {
            get {
                return ResourceManager.GetString("SystemResource_MemoryUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Do you want to close the ConfigSuite Runtime?.
        /// </summary>
        public static string SystemResource_RuntimeClose {
            get {
                return ResourceManager.GetString("SystemResource_RuntimeClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Are you sure you don&apos;t want to monitor the system resource consuption?.
        /// </summary>
        public static string SystemResource_SuiteClose {
            get {
                return ResourceManager.GetString("SystemResource_SuiteClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Hardware is limited and can affects the application execution..
        /// </summary>
        public static string SystemResourceMsg {
            get {
                return ResourceManager.GetString("SystemResourceMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0} cannot be deleted because it is being used by recipe &apos;{1}&apos;.
        /// </summary>
        public static string SystemTags_CantBeDeleted {
            get {
                return ResourceManager.GetString("SystemTags_CantBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag cannot be renamed because it is being used by recipe &apos;{0}&apos;.
        /// </summary>
        public static string SystemTags_CantBeRenamed {
            get {
                return ResourceManager.GetString("SystemTags_CantBeRenamed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Copiando o template {0}.
        /// </summary>
        public static string SystemTemplate_Cloning {
            get {
                return ResourceManager.GetString("SystemTemplate_Cloning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Ocorreu um erro ao salvar a tela. Detalhes: {0}.
        /// </summary>
        public static string SystemTemplate_Save_ErrorFolder {
            get {
                return ResourceManager.GetString("SystemTemplate_Save_ErrorFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Grid settings.
        /// </summary>
        public static string TabConfigHeaderConfig {
            get {
                return ResourceManager.GetString("TabConfigHeaderConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Standard settings.
        /// </summary>
        public static string TabConfigHeaderGrid {
            get {
                return ResourceManager.GetString("TabConfigHeaderGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enabled.
        /// </summary>
        public static string TabConfigTBEnabled {
            get {
                return ResourceManager.GetString("TabConfigTBEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Header.
        /// </summary>
        public static string TabConfigTBHeader {
            get {
                return ResourceManager.GetString("TabConfigTBHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Path.
        /// </summary>
        public static string TabConfigTBPath {
            get {
                return ResourceManager.GetString("TabConfigTBPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Hide screen.
        /// </summary>
        public static string TabConfigTBVisibility {
            get {
                return ResourceManager.GetString("TabConfigTBVisibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Document Search.
        /// </summary>
        public static string TabDialogHeader {
            get {
                return ResourceManager.GetString("TabDialogHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a File name.
        /// </summary>
        public static string TabDialogPath {
            get {
                return ResourceManager.GetString("TabDialogPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Report screen save path.
        /// </summary>
        public static string TableReportEditorReference_Info {
            get {
                return ResourceManager.GetString("TableReportEditorReference_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Count.
        /// </summary>
        public static string Tag_Count {
            get {
                return ResourceManager.GetString("Tag_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Duplicated Tag: {0}..
        /// </summary>
        public static string Tag_Duplicated {
            get {
                return ResourceManager.GetString("Tag_Duplicated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Some variables could not be imported: {0} E outras..
        /// </summary>
        public static string Tag_ImportFail {
            get {
                return ResourceManager.GetString("Tag_ImportFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0} in task {1} not found in current document. Check the tags folder..
        /// </summary>
        public static string Tag_notFound {
            get {
                return ResourceManager.GetString("Tag_notFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Same Tag: {0}.
        /// </summary>
        public static string Tag_SameName {
            get {
                return ResourceManager.GetString("Tag_SameName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid name..
        /// </summary>
        public static string Tag_Save_Error_Name {
            get {
                return ResourceManager.GetString("Tag_Save_Error_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag invalida!.
        /// </summary>
        public static string TagAutoCompleteBoxInvalidTag {
            get {
                return ResourceManager.GetString("TagAutoCompleteBoxInvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag Browser.
        /// </summary>
        public static string TagBrowser_Title {
            get {
                return ResourceManager.GetString("TagBrowser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag Browser Dialog.
        /// </summary>
        public static string TagBrowserDlgTitle {
            get {
                return ResourceManager.GetString("TagBrowserDlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a [Scalar].
        /// </summary>
        public static string TagComboBoxDim0 {
            get {
                return ResourceManager.GetString("TagComboBoxDim0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a [Vector].
        /// </summary>
        public static string TagComboBoxDim1 {
            get {
                return ResourceManager.GetString("TagComboBoxDim1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a [2D Matrix].
        /// </summary>
        public static string TagComboBoxDim2 {
            get {
                return ResourceManager.GetString("TagComboBoxDim2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a [3D Matrix].
        /// </summary>
        public static string TagComboBoxDim3 {
            get {
                return ResourceManager.GetString("TagComboBoxDim3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a File modified. Save file now?.
        /// </summary>
        public static string TagDirty_Question {
            get {
                return ResourceManager.GetString("TagDirty_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Do not accept generic tag names..
        /// </summary>
        public static string TagException_DoNotAcepptGeneric {
            get {
                return ResourceManager.GetString("TagException_DoNotAcepptGeneric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exception of typeof {0} occurs on instantiating the tag. Message: {1}.
        /// </summary>
        public static string TagException_Exception {
            get {
                return ResourceManager.GetString("TagException_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid index..
        /// </summary>
        public static string TagException_InvalidIndex {
            get {
                return ResourceManager.GetString("TagException_InvalidIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid matrix index..
        /// </summary>
        public static string TagException_InvalidMatrixIndex {
            get {
                return ResourceManager.GetString("TagException_InvalidMatrixIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid class Member..
        /// </summary>
        public static string TagException_InvalidMember {
            get {
                return ResourceManager.GetString("TagException_InvalidMember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid property..
        /// </summary>
        public static string TagException_InvalidProperty {
            get {
                return ResourceManager.GetString("TagException_InvalidProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Invalid vector index..
        /// </summary>
        public static string TagException_InvalidVectorIndex {
            get {
                return ResourceManager.GetString("TagException_InvalidVectorIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Get Tags.
        /// </summary>
        public static string TagFinder_BtnFindText {
            get {
                return ResourceManager.GetString("TagFinder_BtnFindText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Stop.
        /// </summary>
        public static string TagFinder_BtnStopText {
            get {
                return ResourceManager.GetString("TagFinder_BtnStopText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Case sensitive.
        /// </summary>
        public static string TagFinder_CaseSensitive {
            get {
                return ResourceManager.GetString("TagFinder_CaseSensitive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Entire word.
        /// </summary>
        public static string TagFinder_MatchWholeWord {
            get {
                return ResourceManager.GetString("TagFinder_MatchWholeWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Current file.
        /// </summary>
        public static string TagFinder_ToolTip_CurentFile {
            get {
                return ResourceManager.GetString("TagFinder_ToolTip_CurentFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Opened files.
        /// </summary>
        public static string TagFinder_ToolTip_OpenedFiles {
            get {
                return ResourceManager.GetString("TagFinder_ToolTip_OpenedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a All project files.
        /// </summary>
        public static string TagFinder_ToolTip_ProjectFiles {
            get {
                return ResourceManager.GetString("TagFinder_ToolTip_ProjectFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Csv file not compatible..
        /// </summary>
        public static string TagImporter_ErrorInvalidFormat {
            get {
                return ResourceManager.GetString("TagImporter_ErrorInvalidFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a File open by another application..
        /// </summary>
        public static string TagImporter_ErrorOpeningFile {
            get {
                return ResourceManager.GetString("TagImporter_ErrorOpeningFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variables.
        /// </summary>
        public static string TagIntegration {
            get {
                return ResourceManager.GetString("TagIntegration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Delete.
        /// </summary>
        public static string TagIntegration_Delete {
            get {
                return ResourceManager.GetString("TagIntegration_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Delete selected lines.
        /// </summary>
        public static string TagIntegration_DeleteSelectedLines {
            get {
                return ResourceManager.GetString("TagIntegration_DeleteSelectedLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Item.
        /// </summary>
        public static string TagIntegration_Item {
            get {
                return ResourceManager.GetString("TagIntegration_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Move to datagrid.
        /// </summary>
        public static string TagIntegration_MoveToDatagrid {
            get {
                return ResourceManager.GetString("TagIntegration_MoveToDatagrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Move multiple tags?.
        /// </summary>
        public static string TagIntegration_MultiMove {
            get {
                return ResourceManager.GetString("TagIntegration_MultiMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a No types document created in current project..
        /// </summary>
        public static string TagIntegration_NoTagDocument {
            get {
                return ResourceManager.GetString("TagIntegration_NoTagDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Select Document.
        /// </summary>
        public static string TagIntegration_SelectDocument {
            get {
                return ResourceManager.GetString("TagIntegration_SelectDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a OPCHDA Type.
        /// </summary>
        public static string TagIntegration_SVType {
            get {
                return ResourceManager.GetString("TagIntegration_SVType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.
        /// </summary>
        public static string TagIntegration_TagName {
            get {
                return ResourceManager.GetString("TagIntegration_TagName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variable Type.
        /// </summary>
        public static string TagIntegration_VariableType {
            get {
                return ResourceManager.GetString("TagIntegration_VariableType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Limite de Variáveis Importadas!.
        /// </summary>
        public static string TagIntegrationDlg_TagLimitTitle {
            get {
                return ResourceManager.GetString("TagIntegrationDlg_TagLimitTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Escolha no máximo 2500 variáveis de uma só vez!.
        /// </summary>
        public static string TagIntegrationDlg_TagLimitWarning {
            get {
                return ResourceManager.GetString("TagIntegrationDlg_TagLimitWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Array Index:.
        /// </summary>
        public static string TagItemSelection_ArrayIndex {
            get {
                return ResourceManager.GetString("TagItemSelection_ArrayIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Member:.
        /// </summary>
        public static string TagItemSelection_Member {
            get {
                return ResourceManager.GetString("TagItemSelection_Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Error adding dynamic Vector tag {0}. Dynamic vectors can only use Tag List objects..
        /// </summary>
        public static string TagManager_ErrorAddTagDynamicVector {
            get {
                return ResourceManager.GetString("TagManager_ErrorAddTagDynamicVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Excecao: {0}\nTagname: {1}.
        /// </summary>
        public static string TagManager_GetError {
            get {
                return ResourceManager.GetString("TagManager_GetError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0} not found in Runtime..
        /// </summary>
        public static string TagManager_GetTagError {
            get {
                return ResourceManager.GetString("TagManager_GetTagError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag inválida!.
        /// </summary>
        public static string TagManager_InvalidTag {
            get {
                return ResourceManager.GetString("TagManager_InvalidTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag name already exists as a resource of the product.
        ///Please choose a new tag name..
        /// </summary>
        public static string TagName_InvalidTagName_ReservedWord {
            get {
                return ResourceManager.GetString("TagName_InvalidTagName_ReservedWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Enter a variable name.
        /// </summary>
        public static string TagNameProperty_Value_Error {
            get {
                return ResourceManager.GetString("TagNameProperty_Value_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Engineering value measuring unit.
        /// </summary>
        public static string TagNumeric_Description_EngUnits {
            get {
                return ResourceManager.GetString("TagNumeric_Description_EngUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Unit.
        /// </summary>
        public static string TagNumeric_Header_EngUnits {
            get {
                return ResourceManager.GetString("TagNumeric_Header_EngUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Engineer Max..
        /// </summary>
        public static string TagNumeric_Header_MaxEng {
            get {
                return ResourceManager.GetString("TagNumeric_Header_MaxEng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Max Value.
        /// </summary>
        public static string TagNumeric_Header_MaxValue {
            get {
                return ResourceManager.GetString("TagNumeric_Header_MaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Engineer Min..
        /// </summary>
        public static string TagNumeric_Header_MinEng {
            get {
                return ResourceManager.GetString("TagNumeric_Header_MinEng", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Min Value.
        /// </summary>
        public static string TagNumeric_Header_MinValue {
            get {
                return ResourceManager.GetString("TagNumeric_Header_MinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante à falta de caminho para a pasta./n Escolha um caminho&apos;.
        /// </summary>
        public static string Tags_EnableMessage {
            get {
                return ResourceManager.GetString("Tags_EnableMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag.
        /// </summary>
        public static string Tags_Name {
            get {
                return ResourceManager.GetString("Tags_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Select the relative path..
        /// </summary>
        public static string Tags_SelectOne {
            get {
                return ResourceManager.GetString("Tags_SelectOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sintaxe incorreta..
        /// </summary>
        public static string TagScriptError {
            get {
                return ResourceManager.GetString("TagScriptError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Integer {Index&apos;s}..
        /// </summary>
        public static string TagScriptIntegerError {
            get {
                return ResourceManager.GetString("TagScriptIntegerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Sintaxe incorreta..
        /// </summary>
        public static string TagScriptSyntaxError {
            get {
                return ResourceManager.GetString("TagScriptSyntaxError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Too many columns. Pasting from left to right..
        /// </summary>
        public static string TagsGrid_ClipboardMoreThanTwoColumns {
            get {
                return ResourceManager.GetString("TagsGrid_ClipboardMoreThanTwoColumns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A comunicacao da(s) tag(s) {0} ja esta configurada no documento {1}..
        /// </summary>
        public static string TagsGrid_CommConfiguredAnotherDocument {
            get {
                return ResourceManager.GetString("TagsGrid_CommConfiguredAnotherDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a A comunicacao da(s) tag(s) {0} ja esta configurada no cliente/servidor {1}..
        /// </summary>
        public static string TagsGrid_CommConfiguredAnotherServer {
            get {
                return ResourceManager.GetString("TagsGrid_CommConfiguredAnotherServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Configuração de Variáveis.
        /// </summary>
        public static string TagsGrid_Message {
            get {
                return ResourceManager.GetString("TagsGrid_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Replace tag&apos;s communication?.
        /// </summary>
        public static string TagsGrid_ReplaceComm {
            get {
                return ResourceManager.GetString("TagsGrid_ReplaceComm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variavel {0} ja esta na lista de variaveis..
        /// </summary>
        public static string TagsGrid_TagAlreadyIn {
            get {
                return ResourceManager.GetString("TagsGrid_TagAlreadyIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variavel {0} ja esta sendo usada. Seleciones outra, por favor..
        /// </summary>
        public static string TagsGrid_TagAlreadyInUse {
            get {
                return ResourceManager.GetString("TagsGrid_TagAlreadyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag cannot be empty..
        /// </summary>
        public static string TagsGrid_TagEmpty {
            get {
                return ResourceManager.GetString("TagsGrid_TagEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag is not valid..
        /// </summary>
        public static string TagsGrid_TagError {
            get {
                return ResourceManager.GetString("TagsGrid_TagError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag is in invalid..
        /// </summary>
        public static string TagsGrid_TagPropertyError {
            get {
                return ResourceManager.GetString("TagsGrid_TagPropertyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tags list modified..
        /// </summary>
        public static string TagsGrid_TagsModifiedError {
            get {
                return ResourceManager.GetString("TagsGrid_TagsModifiedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variables Group.
        /// </summary>
        public static string TagsGroup_Caption_TagDuplicate {
            get {
                return ResourceManager.GetString("TagsGroup_Caption_TagDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variable duplicada...
        /// </summary>
        public static string TagsGroup_Error_TagDuplicate {
            get {
                return ResourceManager.GetString("TagsGroup_Error_TagDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Alarm Notification Header inválido..
        /// </summary>
        public static string TagsGroup_Import_AlarmNotificationHeaderError {
            get {
                return ResourceManager.GetString("TagsGroup_Import_AlarmNotificationHeaderError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variables Grid Header inválido..
        /// </summary>
        public static string TagsGroup_Import_TagsGridHeaderError {
            get {
                return ResourceManager.GetString("TagsGroup_Import_TagsGridHeaderError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a {0} Variáveis.
        /// </summary>
        public static string TagsGroup_Tags {
            get {
                return ResourceManager.GetString("TagsGroup_Tags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variáveis.
        /// </summary>
        public static string TagsGroup_Tags1 {
            get {
                return ResourceManager.GetString("TagsGroup_Tags1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tags Filter.
        /// </summary>
        public static string TagsLoggerFilterDlg_Title {
            get {
                return ResourceManager.GetString("TagsLoggerFilterDlg_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Array.
        /// </summary>
        public static string TagsObject_Array {
            get {
                return ResourceManager.GetString("TagsObject_Array", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Column (x).
        /// </summary>
        public static string TagsObject_ColumnX {
            get {
                return ResourceManager.GetString("TagsObject_ColumnX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Dynamic.
        /// </summary>
        public static string TagsObject_Dynamic {
            get {
                return ResourceManager.GetString("TagsObject_Dynamic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Adapter Full Name:.
        /// </summary>
        public static string TagsObject_Name {
            get {
                return ResourceManager.GetString("TagsObject_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a PlainZ (z).
        /// </summary>
        public static string TagsObject_PlainZ {
            get {
                return ResourceManager.GetString("TagsObject_PlainZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Row (y).
        /// </summary>
        public static string TagsObject_RowY {
            get {
                return ResourceManager.GetString("TagsObject_RowY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Type:.
        /// </summary>
        public static string TagsObject_Type {
            get {
                return ResourceManager.GetString("TagsObject_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Tag {0} is not a dynamic vector..
        /// </summary>
        public static string TagsService_TagIsNotDynamicVector {
            get {
                return ResourceManager.GetString("TagsService_TagIsNotDynamicVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Limit size exceded!.
        /// </summary>
        public static string TagView_LimitSizeExceded {
            get {
                return ResourceManager.GetString("TagView_LimitSizeExceded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Select Tags.
        /// </summary>
        public static string TagViewerDlgTitle {
            get {
                return ResourceManager.GetString("TagViewerDlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Nome reservado para tipo predefinido.
        /// </summary>
        public static string TDocument_NameError_PredefinedType {
            get {
                return ResourceManager.GetString("TDocument_NameError_PredefinedType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não.
        /// </summary>
        public static string Temp_AnswerNo {
            get {
                return ResourceManager.GetString("Temp_AnswerNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Não foi possível excluir o template {0}.\nDetalhes: {1}.
        /// </summary>
        public static string Temp_CouldnotRemove {
            get {
                return ResourceManager.GetString("Temp_CouldnotRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Remover o template {0}?.
        /// </summary>
        public static string Temp_RemoveAsk {
            get {
                return ResourceManager.GetString("Temp_RemoveAsk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Templates.
        /// </summary>
        public static string Template {
            get {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a &lt;Template Icon&gt;.
        /// </summary>
        public static string Template_CreateIcon {
            get {
                return ResourceManager.GetString("Template_CreateIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a You do not have permission to edit it.
        /// </summary>
        public static string Template_NavigationTree_NoPermission {
            get {
                return ResourceManager.GetString("Template_NavigationTree_NoPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Variavel alterada {0}.
        /// </summary>
        public static string Template_OnTagChangedDebugLog {
            get {
                return ResourceManager.GetString("Template_OnTagChangedDebugLog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Detalhes:\t{0}.
        /// </summary>
        public static string Template_Subscribe_Error {
            get {
                return ResourceManager.GetString("Template_Subscribe_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Vc selecionou a tela para publicar porém ela está em modo de edição.
        /// </summary>
        public static string TemplateLicense_IsDirtyDocument {
            get {
                return ResourceManager.GetString("TemplateLicense_IsDirtyDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Screen Licenses.
        /// </summary>
        public static string TemplateLicenses {
            get {
                return ResourceManager.GetString("TemplateLicenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Template no caminho &apos;{0}&apos; não encontrado..
        /// </summary>
        public static string TemplateNotFoundException {
            get {
                return ResourceManager.GetString("TemplateNotFoundException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Screens.
        /// </summary>
        public static string Templates {
            get {
                return ResourceManager.GetString("Templates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Do you like to go to the template&apos;s path `{0}` in the LocalSCADA&apos;s project right now?.
        /// </summary>
        public static string Templates_GoTo {
            get {
                return ResourceManager.GetString("Templates_GoTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Screen Browser.
        /// </summary>
        public static string TemplateSecurity {
            get {
                return ResourceManager.GetString("TemplateSecurity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Exporting license JSON file.\nDetails: {0}.
        /// </summary>
        public static string TemplateSecurity_Export_Error {
            get {
                return ResourceManager.GetString("TemplateSecurity_Export_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Licensed exported successfully.
        /// </summary>
        public static string TemplateSecurity_Export_Successfully {
            get {
                return ResourceManager.GetString("TemplateSecurity_Export_Successfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Importing license JSON file.\nDetails: {0}.
        /// </summary>
        public static string TemplateSecurity_Import_Error {
            get {
                return ResourceManager.GetString("TemplateSecurity_Import_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Licensed imported successfully.
        /// </summary>
        public static string TemplateSecurity_Import_Successfully {
            get {
                return ResourceManager.GetString("TemplateSecurity_Import_Successfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Locked.
        /// </summary>
        public static string TemplateSecurity_Locked {
            get {
                return ResourceManager.GetString("TemplateSecurity_Locked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Are you sure you want to delete the license configuration?.
        /// </summary>
        public static string TemplateSecurity_SureDelete {
            get {
                return ResourceManager.GetString("TemplateSecurity_SureDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Create License.
        /// </summary>
        public static string TemplateSecurity_Tooltip_CreateLicense {
            get {
                return ResourceManager.GetString("TemplateSecurity_Tooltip_CreateLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Edit.
        /// </summary>
        public static string TemplateSecurity_Tooltip_Edit {
            get {
                return ResourceManager.GetString("TemplateSecurity_Tooltip_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Procura uma cadeia de caracteres localizada semelhante a Open.
        /// </summary>
        public static string TemplateSecurity_Tooltip_Open {
            get {
                return ResourceManager.GetString("TemplateSecurity_Tooltip_Open", resourceCulture);
            }
        }
    }
}
