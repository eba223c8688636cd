namespace ConfigSuite.Internationalization {
    using System;
    
    
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente com a
    // opção /str, ou recompile o projeto do VS.
    public partial class StringTable_pt_BR {
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Esta importação contém colchetes.
        /// </summary>
        public static string ImportH_Error_OpenedBranckets {
            get {
                return ResourceManager.GetString("ImportH_Error_OpenedBranckets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Existem tags duplicadas que não serão importadas. Deseja continuar.
        /// </summary>
        public static string ImportHistory_Confirm {
            get {
                return ResourceManager.GetString("ImportHistory_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Alerta.
        /// </summary>
        public static string ImportHistory_Confirm_Caption {
            get {
                return ResourceManager.GetString("ImportHistory_Confirm_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tag a ser importada não compatível com a versão atual do configurador.
        /// </summary>
        public static string ImportTag_WrongVerion {
            get {
                return ResourceManager.GetString("ImportTag_WrongVerion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Uma versão mais recente dessa imagem já esta importada no arquivo. Deseja substituir pelo arquivo selecionado ?.
        /// </summary>
        public static string ImportUserObjects_ReplaceImage {
            get {
                return ResourceManager.GetString("ImportUserObjects_ReplaceImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Já existe um objeto com esse nome no arquivo. Deseja substituir pelo objeto selecionado ?.
        /// </summary>
        public static string ImportUserObjects_ReplaceObject {
            get {
                return ResourceManager.GetString("ImportUserObjects_ReplaceObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O índice da coluna está fora dos limites de colunas da tabela!.
        /// </summary>
        public static string IndexOutsideBounds {
            get {
                return ResourceManager.GetString("IndexOutsideBounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aviso.
        /// </summary>
        public static string InfoAlarm {
            get {
                return ResourceManager.GetString("InfoAlarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Informação.
        /// </summary>
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Confirmação.
        /// </summary>
        public static string InitialUserDeleteDlgTittle {
            get {
                return ResourceManager.GetString("InitialUserDeleteDlgTittle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A exclusão do usuário inicial é irreversível.
        ///
        ///Está certo de que deseja continuar? .
        /// </summary>
        public static string InitialUserDeleteLabel {
            get {
                return ResourceManager.GetString("InitialUserDeleteLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Uma imagem com esse nome já existe. Deseja substituí-la pela imagem atual?.
        /// </summary>
        public static string InsertImage_ConfirmReplace {
            get {
                return ResourceManager.GetString("InsertImage_ConfirmReplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nova Tag.
        /// </summary>
        public static string InsertTag_NewTag {
            get {
                return ResourceManager.GetString("InsertTag_NewTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor não é um inteiro válido.
        /// </summary>
        public static string IntegerValidationRules_InvalidInteger {
            get {
                return ResourceManager.GetString("IntegerValidationRules_InvalidInteger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome incorreto.
        /// </summary>
        public static string Invalid_DocumentName {
            get {
                return ResourceManager.GetString("Invalid_DocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O Nome do Documento deve ser diferente em relação aos nomes de Documentos já usados..
        /// </summary>
        public static string Invalid_DocumentName_Text {
            get {
                return ResourceManager.GetString("Invalid_DocumentName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A Largura deverá ser um número ou fórmula de tag entre 0 e 8192.
        /// </summary>
        public static string InvalidDimension_Message {
            get {
                return ResourceManager.GetString("InvalidDimension_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor da data incorreto.
        /// </summary>
        public static string InvalidFilter_DateTime {
            get {
                return ResourceManager.GetString("InvalidFilter_DateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Verifique as configurações efetuadas na guia Eixos.  Por favor verifique se existem erros na configuração de pelo menos um dos eixos.
        /// </summary>
        public static string InvalidGenericAxis {
            get {
                return ResourceManager.GetString("InvalidGenericAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Eixo horizontal contém configuração incorreta Mínimo = Máximo.
        /// </summary>
        public static string InvalidGenericPlotterHorizontalType {
            get {
                return ResourceManager.GetString("InvalidGenericPlotterHorizontalType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Eixo vertical contém configuração incorreta Mínimo = Máximo e No cálculo de graduações na escala vertical ocorreu um erro: . Por favor verifique os parâmetros utilizados na configuração.
        /// </summary>
        public static string InvalidGenericPlotterVerticalType {
            get {
                return ResourceManager.GetString("InvalidGenericPlotterVerticalType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A altura deverá ser um número entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicObjectHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectHeightException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor mínimo para a coordenada esquerda deverá ser menor do que o valor máximo.
        ///
        ///A coordenada só é válida entre o intervalo de coordenadas subtraído da largura do objeto..
        /// </summary>
        public static string InvalidGraphicObjectLeftException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Maximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor mínimo para a coordenada esquerda deverá ser menor do que o valor máximo.
        ///
        ///O valor mínimo deverá ser 0; deve ser considerado que o valor mínimo é o tamanho mínimo do objeto gráfico, menor que isso, as dimensões do objeto serão ajustadas para o valor mínimo..
        /// </summary>
        public static string InvalidGraphicObjectLeftException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Minimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor da coordenada esquerda deverá ser um número ou fórmula com tag entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicObjectLeftException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectLeftException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A altura mínima deverá ser um número ou fórmula com tag entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicObjectMinHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectMinHeightException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A largura mínima de objeto pode estar entre os valores 0 e 8192.
        /// </summary>
        public static string InvalidGraphicObjectMinWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectMinWidthException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O nome do objeto deve ser diferente dos nomes já usados.
        /// </summary>
        public static string InvalidGraphicObjectNameException_Text {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectNameException_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor máximo para a coordenada superior deverá ser maior do que o valor mínimo.
        ///
        ///A coordenada será válida somente até o valor da coordenada máxima subtraída da altura do objeto..
        /// </summary>
        public static string InvalidGraphicObjectTopException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Maximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor mínimo para coordenada superior deverá ser menor do que o valor máximo;
        ///
        ///O valor mínimo deverá ser 0; deve ser considerado que o valor mínimo é o tamanho mínimo do objeto gráfico, menor que isso, as dimensões do objeto serão ajustadas para o valor mínimo..
        /// </summary>
        public static string InvalidGraphicObjectTopException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Minimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor da coordenada superior deverá ser um número ou fórmula com tag entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicObjectTopException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor máximo para a coordenada esquerda e superior deverá ser maior.
        /// </summary>
        public static string InvalidGraphicObjectTopLeftException_Maximum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopLeftException_Maximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor mínimo para a coordenada esquerda e superior deverá ser menor do que o valor máximo;
        ///
        ///O valor mínimo deverá ser 0; deve ser considerado que o valor mínimo é o tamanho mínimo do objeto gráfico, menor que isso, as dimensões do objeto serão ajustadas para o valor mínimo..
        /// </summary>
        public static string InvalidGraphicObjectTopLeftException_Minimum {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectTopLeftException_Minimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A largura deverá ser um número ou fórmula com tag entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicObjectWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicObjectWidthException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A altura da tela deverá ser um número entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicWindowHeightException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicWindowHeightException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A largura da tela deverá ser um número entre 0 e 8192.
        /// </summary>
        public static string InvalidGraphicWindowWidthException_Number {
            get {
                return ResourceManager.GetString("InvalidGraphicWindowWidthException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a 
        ///O formatação da altura está incorreta.
        ///
        ///As medidas aceitas são em mm, cm, inch, pontos, twips, pixels.
        ///Exemplo: 15cm.
        /// </summary>
        public static string InvalidHeightForms {
            get {
                return ResourceManager.GetString("InvalidHeightForms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Índice inválido.
        /// </summary>
        public static string InvalidIndex {
            get {
                return ResourceManager.GetString("InvalidIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Índice inválido..
        /// </summary>
        public static string InvalidIndex_Exception {
            get {
                return ResourceManager.GetString("InvalidIndex_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Item inválido.
        /// </summary>
        public static string InvalidItem {
            get {
                return ResourceManager.GetString("InvalidItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tag é inválido.
        /// </summary>
        public static string InvalidLine {
            get {
                return ResourceManager.GetString("InvalidLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Operador inválido.
        /// </summary>
        public static string InvalidOperator {
            get {
                return ResourceManager.GetString("InvalidOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Objeto ou propriedade inválidos!.
        /// </summary>
        public static string InvalidParameter_ObjectOrProperty {
            get {
                return ResourceManager.GetString("InvalidParameter_ObjectOrProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Fórmula incorreta..
        /// </summary>
        public static string InvalidScreenTag {
            get {
                return ResourceManager.GetString("InvalidScreenTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Sufixo inválido no modelo.
        /// </summary>
        public static string InvalidSuffix {
            get {
                return ResourceManager.GetString("InvalidSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Sufixo inválido no nome da instancia.
        /// </summary>
        public static string InvalidSuffixName {
            get {
                return ResourceManager.GetString("InvalidSuffixName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome incorreto.
        /// </summary>
        public static string InvalidTagName {
            get {
                return ResourceManager.GetString("InvalidTagName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O nome da tag informado tem caracteres inválidos ou está vazio..
        /// </summary>
        public static string InvalidTagName_Message {
            get {
                return ResourceManager.GetString("InvalidTagName_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O valor deve ser um número ou fórmula com tag entre 0 e 8192.
        /// </summary>
        public static string InvalidTagRagerException_Number {
            get {
                return ResourceManager.GetString("InvalidTagRagerException_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O tipo definido deverá ser um número ou fórmula de tag entre 0 e 8192..
        /// </summary>
        public static string InvalidType_Message {
            get {
                return ResourceManager.GetString("InvalidType_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a &gt; 0.
        /// </summary>
        public static string InvalidUnit {
            get {
                return ResourceManager.GetString("InvalidUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a 
        ///O formatação da largura está incorreta.
        ///
        ///As medidas aceitas são em mm, cm, inch, pontos, twips, pixels.
        ///Exemplo: 15cm.
        /// </summary>
        public static string InvalidWidthForms {
            get {
                return ResourceManager.GetString("InvalidWidthForms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor não é um endereço de IP válido.
        /// </summary>
        public static string IPValidationRules_InvalidIP {
            get {
                return ResourceManager.GetString("IPValidationRules_InvalidIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Valor em branco.
        /// </summary>
        public static string IPValidationRules_IPNullOrEmpty {
            get {
                return ResourceManager.GetString("IPValidationRules_IPNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cor dinâmica.
        /// </summary>
        public static string IsDynamicColor {
            get {
                return ResourceManager.GetString("IsDynamicColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cor de fundo.
        /// </summary>
        public static string ItemConfig_BackgroundColor {
            get {
                return ResourceManager.GetString("ItemConfig_BackgroundColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aparência da coluna.
        /// </summary>
        public static string ItemConfig_ColumnAppearance {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnAppearance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Detalhes da coluna.
        /// </summary>
        public static string ItemConfig_ColumnDetails {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lógica da coluna.
        /// </summary>
        public static string ItemConfig_ColumnLogic {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnLogic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo de coluna.
        /// </summary>
        public static string ItemConfig_ColumnType {
            get {
                return ResourceManager.GetString("ItemConfig_ColumnType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cabeçalho da coluna.
        /// </summary>
        public static string ItemConfig_Header {
            get {
                return ResourceManager.GetString("ItemConfig_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Altura.
        /// </summary>
        public static string ItemConfig_Height {
            get {
                return ResourceManager.GetString("ItemConfig_Height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Char Path.
        /// </summary>
        public static string ItemConfig_Path {
            get {
                return ResourceManager.GetString("ItemConfig_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Largura.
        /// </summary>
        public static string ItemConfig_Width {
            get {
                return ResourceManager.GetString("ItemConfig_Width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Identificador do item inválido.
        /// </summary>
        public static string ItemId_Exception {
            get {
                return ResourceManager.GetString("ItemId_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Identificadores dos item inválidos..
        /// </summary>
        public static string ItemIds_Exception {
            get {
                return ResourceManager.GetString("ItemIds_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Lista de itens.
        /// </summary>
        public static string ItemList_Text {
            get {
                return ResourceManager.GetString("ItemList_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Botão.
        /// </summary>
        public static string ItemObject_Button {
            get {
                return ResourceManager.GetString("ItemObject_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Caixa de seleção.
        /// </summary>
        public static string ItemObject_CheckBox {
            get {
                return ResourceManager.GetString("ItemObject_CheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Caixa de combinação.
        /// </summary>
        public static string ItemObject_Combobox {
            get {
                return ResourceManager.GetString("ItemObject_Combobox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Imagem.
        /// </summary>
        public static string ItemObject_Image {
            get {
                return ResourceManager.GetString("ItemObject_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Texto.
        /// </summary>
        public static string ItemObject_Text {
            get {
                return ResourceManager.GetString("ItemObject_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Itens inválidos..
        /// </summary>
        public static string Items_Exception {
            get {
                return ResourceManager.GetString("Items_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não foi possível carregar tipo básico de {0}..
        /// </summary>
        public static string Kernel_CantLoadFileBasicTypeName {
            get {
                return ResourceManager.GetString("Kernel_CantLoadFileBasicTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não localizado.
        /// </summary>
        public static string KeyNotFound_Error {
            get {
                return ResourceManager.GetString("KeyNotFound_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não é possível remover o idioma principal..
        /// </summary>
        public static string Lanaguage_RemoveMainLanguage {
            get {
                return ResourceManager.GetString("Lanaguage_RemoveMainLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Idioma.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Idioma da aplicação.
        /// </summary>
        public static string Language_ApplicationLanguage {
            get {
                return ResourceManager.GetString("Language_ApplicationLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descrição.
        /// </summary>
        public static string Language_Description {
            get {
                return ResourceManager.GetString("Language_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Habilitar.
        /// </summary>
        public static string Language_Enable {
            get {
                return ResourceManager.GetString("Language_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Somente 1 idioma deverá estar habilitado..
        /// </summary>
        public static string Language_Enable_NoLanguage {
            get {
                return ResourceManager.GetString("Language_Enable_NoLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Existem alterações efetuadas que não foram salvas. Deseja salvar agora ?.
        /// </summary>
        public static string Language_ImportIsDirty {
            get {
                return ResourceManager.GetString("Language_ImportIsDirty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Deseja substituir o arquivo &quot;{0}&quot;.
        /// </summary>
        public static string Language_ImportOverwrite {
            get {
                return ResourceManager.GetString("Language_ImportOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não é possível remover esse item..
        /// </summary>
        public static string Language_InvalidRemove {
            get {
                return ResourceManager.GetString("Language_InvalidRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Existem modificações nesta página. Deseja salvar as mudanças?.
        /// </summary>
        public static string Language_IsDirtMessage {
            get {
                return ResourceManager.GetString("Language_IsDirtMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Chave.
        /// </summary>
        public static string Language_Key {
            get {
                return ResourceManager.GetString("Language_Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Existe uma tradução nas páginas de configuração com essa chave. Para remover a tradução altere essa chave nas páginas de configurações..
        /// </summary>
        public static string Language_KeyInUse {
            get {
                return ResourceManager.GetString("Language_KeyInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ao alterar o idioma do aplicativo recarregara as traduções da página de configuração que está aberta?. Deseja salvar as alterações atuais desta página antes de alterar o idioma ?.
        /// </summary>
        public static string Language_LanguageChanged {
            get {
                return ResourceManager.GetString("Language_LanguageChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Os arquivos de suporte para o idioma selecionado não foram encontrados.
        ///{0}.
        /// </summary>
        public static string Language_LanguageNotFound {
            get {
                return ResourceManager.GetString("Language_LanguageNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string Language_Name {
            get {
                return ResourceManager.GetString("Language_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Remover.
        /// </summary>
        public static string Language_Remove {
            get {
                return ResourceManager.GetString("Language_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Remover chave.
        /// </summary>
        public static string Language_Remove_Header {
            get {
                return ResourceManager.GetString("Language_Remove_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Editor de idiomas.
        /// </summary>
        public static string LanguageEditor_Name {
            get {
                return ResourceManager.GetString("LanguageEditor_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha ao exportar os arquivos de tradução..
        /// </summary>
        public static string Languages_ExportError {
            get {
                return ResourceManager.GetString("Languages_ExportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Exportado com sucesso.
        /// </summary>
        public static string Languages_ExportSuccefully {
            get {
                return ResourceManager.GetString("Languages_ExportSuccefully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Esquerda.
        /// </summary>
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O tamanho máximo para as barras de informações é 5..
        /// </summary>
        public static string LegendSize_Error {
            get {
                return ResourceManager.GetString("LegendSize_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença.
        /// </summary>
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença já encontrada..
        /// </summary>
        public static string License_AlreadyFound {
            get {
                return ResourceManager.GetString("License_AlreadyFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença já validada..
        /// </summary>
        public static string License_AlreadyValidated {
            get {
                return ResourceManager.GetString("License_AlreadyValidated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a OK
        ///.
        /// </summary>
        public static string License_Close {
            get {
                return ResourceManager.GetString("License_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro. Entre em contato com o nosso suporte..
        /// </summary>
        public static string License_Error {
            get {
                return ResourceManager.GetString("License_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O tamanho para o frame destino é menor que o frame origem, o que pode cortar algumas partes da sua imagem. Deseja continuar ?.
        /// </summary>
        public static string License_error_target_smaller {
            get {
                return ResourceManager.GetString("License_error_target_smaller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença (*.lic;*.txt)|*.lic;*.txt|Todos os arquivos (*.*)|*.*.
        /// </summary>
        public static string License_FilterLicense {
            get {
                return ResourceManager.GetString("License_FilterLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Arquivo de texto (*.txt)|*.txt|Todos os arquivos (*.*)|*.*.
        /// </summary>
        public static string License_FilterTxt {
            get {
                return ResourceManager.GetString("License_FilterTxt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gerar novo HID.
        /// </summary>
        public static string License_GenerateHID {
            get {
                return ResourceManager.GetString("License_GenerateHID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Hardware ID não encontrado..
        /// </summary>
        public static string License_HIDNotFound {
            get {
                return ResourceManager.GetString("License_HIDNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença inválida..
        /// </summary>
        public static string License_Invalid {
            get {
                return ResourceManager.GetString("License_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Caminho da licença.
        /// </summary>
        public static string License_LicensePath {
            get {
                return ResourceManager.GetString("License_LicensePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dado da licença não está válido. Entre em contato com o nosso suporte.
        ///.
        /// </summary>
        public static string License_NotValid {
            get {
                return ResourceManager.GetString("License_NotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Caminho de saída.
        /// </summary>
        public static string License_OutputPath {
            get {
                return ResourceManager.GetString("License_OutputPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro na licença!.
        /// </summary>
        public static string License_JalleTixCode_Error {
            get {
                return ResourceManager.GetString("License_JalleTixCode_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença aplicada!.
        /// </summary>
        public static string License_JalleTixCode_Success {
            get {
                return ResourceManager.GetString("License_JalleTixCode_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a 
        ///Licenças expiradas mais de 30 dias precisam ser reativadas pela seção de &quot;Licenses&quot; do site..
        /// </summary>
        public static string License_ReactiveLicense {
            get {
                return ResourceManager.GetString("License_ReactiveLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Serviço redundante já está registrado neste hardware..
        /// </summary>
        public static string License_Redundancy_Error {
            get {
                return ResourceManager.GetString("License_Redundancy_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Registrar.
        /// </summary>
        public static string License_Register {
            get {
                return ResourceManager.GetString("License_Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A Tag já está sendo usada..
        /// </summary>
        public static string SVTags_Exception_AlreadyUsedTag {
            get {
                return ResourceManager.GetString("SVTags_Exception_AlreadyUsedTag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O nome da tag contém caracteres inválidos..
        /// </summary>
        public static string SVTags_Exception_InvalidCharacteres {
            get {
                return ResourceManager.GetString("SVTags_Exception_InvalidCharacteres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Para aplicar as configurações é necessário reiniciar o ValroVo..
        /// </summary>
        public static string License_RestartValroVo {
            get {
                return ResourceManager.GetString("License_RestartValroVo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Encaminhar.
        /// </summary>
        public static string License_SendCode {
            get {
                return ResourceManager.GetString("License_SendCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença aplicada.
        /// </summary>
        public static string License_Sucess {
            get {
                return ResourceManager.GetString("License_Sucess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Validar.
        /// </summary>
        public static string License_Validate {
            get {
                return ResourceManager.GetString("License_Validate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Falha corrigindo o formato do arquivo de licença.
        /// </summary>
        public static string License_WrongFormat {
            get {
                return ResourceManager.GetString("License_WrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Arquivo de licença inválido..
        /// </summary>
        public static string License_WrongLicense {
            get {
                return ResourceManager.GetString("License_WrongLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença de Engenharia - Aplicação será finalizada em um minuto..
        /// </summary>
        public static string LicenseEngineering_Runtime_OneMinute {
            get {
                return ResourceManager.GetString("LicenseEngineering_Runtime_OneMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A aplicação será finalizada!.
        /// </summary>
        public static string LicenseEngineering_Runtime_Shutdown {
            get {
                return ResourceManager.GetString("LicenseEngineering_Runtime_Shutdown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Licença especial para engenharia no modo de execução..
        /// </summary>
        public static string LicenseEngineering_Runtime_Warning {
            get {
                return ResourceManager.GetString("LicenseEngineering_Runtime_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gerador de licença.
        /// </summary>
        public static string LicenseGenerator {
            get {
                return ResourceManager.GetString("LicenseGenerator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Decriptar.
        /// </summary>
        public static string LicenseGenerator_Decrypt {
            get {
                return ResourceManager.GetString("LicenseGenerator_Decrypt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro.
        /// </summary>
        public static string LicenseGenerator_Error {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Este campo está em branco..
        /// </summary>
        public static string LicenseGenerator_Error_Empty {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error_Empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Este campo é inválido..
        /// </summary>
        public static string LicenseGenerator_Error_Invalid {
            get {
                return ResourceManager.GetString("LicenseGenerator_Error_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ID de processador GUID.
        /// </summary>
        public static string LicenseGenerator_Guid {
            get {
                return ResourceManager.GetString("LicenseGenerator_Guid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ID de hardware.
        /// </summary>
        public static string LicenseGenerator_HardwareId {
            get {
                return ResourceManager.GetString("LicenseGenerator_HardwareId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ID de licença.
        /// </summary>
        public static string LicenseGenerator_IdLicense {
            get {
                return ResourceManager.GetString("LicenseGenerator_IdLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a OK.
        /// </summary>
        public static string LicenseGenerator_OK {
            get {
                return ResourceManager.GetString("LicenseGenerator_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Habilitar alarme de limites.
        /// </summary>
        public static string LimitAlarm_Header_Enable {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Habilitar alarme limite alto limite.
        /// </summary>
        public static string LimitAlarm_Header_EnableHi {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Habilitar alarme limite alto limite alto.
        /// </summary>
        public static string LimitAlarm_Header_EnableHiHi {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableHiHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Habilitar alarme limite baixo.
        /// </summary>
        public static string LimitAlarm_Header_EnableLo {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Habilitar alarme limite baixo limite baixo.
        /// </summary>
        public static string LimitAlarm_Header_EnableLoLo {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_EnableLoLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite alto limite alto (HiHi).
        /// </summary>
        public static string LimitAlarm_Header_HiHiLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiHiLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mensagem limite alto limite alto.
        /// </summary>
        public static string LimitAlarm_Header_HiHiMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiHiMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite alto (Hi).
        /// </summary>
        public static string LimitAlarm_Header_HiLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mensagem limite alto.
        /// </summary>
        public static string LimitAlarm_Header_HiMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_HiMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limites.
        /// </summary>
        public static string LimitAlarm_Header_Limit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite baixo (Lo).
        /// </summary>
        public static string LimitAlarm_Header_LoLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite baixo limite baixo (LoLo).
        /// </summary>
        public static string LimitAlarm_Header_LoLoLimit {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLoLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mensagem limite baixo limite baixo.
        /// </summary>
        public static string LimitAlarm_Header_LoLoMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoLoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mensagem limite baixo.
        /// </summary>
        public static string LimitAlarm_Header_LoMessage {
            get {
                return ResourceManager.GetString("LimitAlarm_Header_LoMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite alto..
        /// </summary>
        public static string LimitAlarm_Hi {
            get {
                return ResourceManager.GetString("LimitAlarm_Hi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite alto limite alto..
        /// </summary>
        public static string LimitAlarm_HiHi {
            get {
                return ResourceManager.GetString("LimitAlarm_HiHi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limites.
        /// </summary>
        public static string LimitAlarm_Limit {
            get {
                return ResourceManager.GetString("LimitAlarm_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite baixo..
        /// </summary>
        public static string LimitAlarm_Lo {
            get {
                return ResourceManager.GetString("LimitAlarm_Lo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limite baixo limite baixo..
        /// </summary>
        public static string LimitAlarm_LoLo {
            get {
                return ResourceManager.GetString("LimitAlarm_LoLo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ação.
        /// </summary>
        public static string ListEvent_Action {
            get {
                return ResourceManager.GetString("ListEvent_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Agenda.
        /// </summary>
        public static string ListEvent_Calendar {
            get {
                return ResourceManager.GetString("ListEvent_Calendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Agenda.
        /// </summary>
        public static string ListEvent_ComboCalendar {
            get {
                return ResourceManager.GetString("ListEvent_ComboCalendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Condição.
        /// </summary>
        public static string ListEvent_ComboCondition {
            get {
                return ResourceManager.GetString("ListEvent_ComboCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Expressão.
        /// </summary>
        public static string ListEvent_ComboExpressions {
            get {
                return ResourceManager.GetString("ListEvent_ComboExpressions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Intervalo.
        /// </summary>
        public static string ListEvent_ComboInterval {
            get {
                return ResourceManager.GetString("ListEvent_ComboInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Serviço.
        /// </summary>
        public static string ListEvent_ComboServices {
            get {
                return ResourceManager.GetString("ListEvent_ComboServices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gatilho.
        /// </summary>
        public static string ListEvent_ComboTrigger {
            get {
                return ResourceManager.GetString("ListEvent_ComboTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Condição.
        /// </summary>
        public static string ListEvent_Condition {
            get {
                return ResourceManager.GetString("ListEvent_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Evento.
        /// </summary>
        public static string ListEvent_Event {
            get {
                return ResourceManager.GetString("ListEvent_Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Intervalo.
        /// </summary>
        public static string ListEvent_Interval {
            get {
                return ResourceManager.GetString("ListEvent_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gatilho.
        /// </summary>
        public static string ListEvent_Trigger {
            get {
                return ResourceManager.GetString("ListEvent_Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo.
        /// </summary>
        public static string ListEvent_Type {
            get {
                return ResourceManager.GetString("ListEvent_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Limites.
        /// </summary>
        public static string ListOPC_Bounds {
            get {
                return ResourceManager.GetString("ListOPC_Bounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Fim.
        /// </summary>
        public static string ListOPC_EndTime {
            get {
                return ResourceManager.GetString("ListOPC_EndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Item.
        /// </summary>
        public static string ListOPC_Item {
            get {
                return ResourceManager.GetString("ListOPC_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo do item.
        /// </summary>
        public static string ListOPC_ItemType {
            get {
                return ResourceManager.GetString("ListOPC_ItemType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número de valores.
        /// </summary>
        public static string ListOPC_NumValues {
            get {
                return ResourceManager.GetString("ListOPC_NumValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Intervalo de amostragem.
        /// </summary>
        public static string ListOPC_ResampleInterval {
            get {
                return ResourceManager.GetString("ListOPC_ResampleInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Início.
        /// </summary>
        public static string ListOPC_StartTime {
            get {
                return ResourceManager.GetString("ListOPC_StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Sincronizar.
        /// </summary>
        public static string ListOPC_Sync {
            get {
                return ResourceManager.GetString("ListOPC_Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tag.
        /// </summary>
        public static string ListOPC_Tag {
            get {
                return ResourceManager.GetString("ListOPC_Tag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dimensão.
        /// </summary>
        public static string ListTagItem_Dimension {
            get {
                return ResourceManager.GetString("ListTagItem_Dimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro.
        /// </summary>
        public static string ListTagItem_Error {
            get {
                return ResourceManager.GetString("ListTagItem_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho 2.
        /// </summary>
        public static string ListTagItens_Size2FieldName {
            get {
                return ResourceManager.GetString("ListTagItens_Size2FieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho 3.
        /// </summary>
        public static string ListTagItens_Size3FieldName {
            get {
                return ResourceManager.GetString("ListTagItens_Size3FieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Size1.
        /// </summary>
        public static string ListTagName_Size1FieldName {
            get {
                return ResourceManager.GetString("ListTagName_Size1FieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho 1.
        /// </summary>
        public static string ListTagName_Size1FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size1FieldNameShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho 2.
        /// </summary>
        public static string ListTagName_Size2FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size2FieldNameShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho 3.
        /// </summary>
        public static string ListTagName_Size3FieldNameShow {
            get {
                return ResourceManager.GetString("ListTagName_Size3FieldNameShow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nome da Tag.
        /// </summary>
        public static string ListTagName_TagFieldName {
            get {
                return ResourceManager.GetString("ListTagName_TagFieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao importar a imagem..
        /// </summary>
        public static string LoadImageError {
            get {
                return ResourceManager.GetString("LoadImageError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Carregando....
        /// </summary>
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Exibir login local de administrador.
        /// </summary>
        public static string LocalSecurityConfig_Display {
            get {
                return ResourceManager.GetString("LocalSecurityConfig_Display", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro de compilação na fórmula gráfica..
        /// </summary>
        public static string Log_CompilationError_Graphics {
            get {
                return ResourceManager.GetString("Log_CompilationError_Graphics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro de compilação - Falha ao compilar o assembly..
        /// </summary>
        public static string Log_CompilationError_Service {
            get {
                return ResourceManager.GetString("Log_CompilationError_Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Descricao.
        /// </summary>
        public static string Log_Description {
            get {
                return ResourceManager.GetString("Log_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a A cadeia de caracteres não pode conter os caracteres oA.
        /// </summary>
        public static string Log_InvalidTokenMessage {
            get {
                return ResourceManager.GetString("Log_InvalidTokenMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Severidade.
        /// </summary>
        public static string Log_Severity {
            get {
                return ResourceManager.GetString("Log_Severity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Origem.
        /// </summary>
        public static string Log_Source {
            get {
                return ResourceManager.GetString("Log_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Log armazenado foi danificado..
        /// </summary>
        public static string LogError_Message {
            get {
                return ResourceManager.GetString("LogError_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Cabeçalho Padrão.
        /// </summary>
        public static string Logger_Format1 {
            get {
                return ResourceManager.GetString("Logger_Format1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Apenas detalhes.
        /// </summary>
        public static string Logger_Format2 {
            get {
                return ResourceManager.GetString("Logger_Format2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Colunas personalizadas.
        /// </summary>
        public static string Logger_Format3 {
            get {
                return ResourceManager.GetString("Logger_Format3", resourceCulture);
            }
        }
    }
}
