namespace ConfigSuite.Internationalization {
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente com a opção /str,
    // ou recrie o projeto do VS.
    public partial class StringTable_pt_BR {

        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ativo.
        /// </summary>
        public static string DisplayName_MG_InputEnable => ResourceManager.GetString("DisplayName_MG_InputEnable", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Cor da linha.
        /// </summary>
        public static string DisplayName_MG_LineColor => ResourceManager.GetString("DisplayName_MG_LineColor", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Altura da linha.
        /// </summary>
        public static string DisplayName_MG_RowHeight => ResourceManager.GetString("DisplayName_MG_RowHeight", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Apresentar linha de grade.
        /// </summary>
        public static string DisplayName_MG_ShowGridLines => ResourceManager.GetString("DisplayName_MG_ShowGridLines", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Mínimo.
        /// </summary>
        public static string DisplayName_Minimum => ResourceManager.GetString("DisplayName_Minimum", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a MinValue.
        /// </summary>
        public static string DisplayName_MinValue => ResourceManager.GetString("DisplayName_MinValue", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Botão duplo esquerdo do mouse.
        /// </summary>
        public static string DisplayName_MouseDoubleClick => ResourceManager.GetString("DisplayName_MouseDoubleClick", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Botão esquerdo do mouse abaixado.
        /// </summary>
        public static string DisplayName_MouseDown => ResourceManager.GetString("DisplayName_MouseDown", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Pincel do mouse sobre.
        /// </summary>
        public static string DisplayName_MouseOverBrush => ResourceManager.GetString("DisplayName_MouseOverBrush", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Botão direito do mouse abaixado.
        /// </summary>
        public static string DisplayName_MouseRightDown => ResourceManager.GetString("DisplayName_MouseRightDown", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Botão direito do mouse liberado.
        /// </summary>
        public static string DisplayName_MouseRightUp => ResourceManager.GetString("DisplayName_MouseRightUp", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Botão esquerdo do mouse liberado.
        /// </summary>
        public static string DisplayName_MouseUp => ResourceManager.GetString("DisplayName_MouseUp", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Enquanto o mouse está sobre.
        /// </summary>
        public static string DisplayName_MouseWhile => ResourceManager.GetString("DisplayName_MouseWhile", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tags do multi-visualizador.
        /// </summary>
        public static string DisplayName_MultiTagViewer => ResourceManager.GetString("DisplayName_MultiTagViewer", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string DisplayName_Name => ResourceManager.GetString("DisplayName_Name", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Numero de colunas.
        /// </summary>
        public static string DisplayName_NumberOfColumns => ResourceManager.GetString("DisplayName_NumberOfColumns", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Número de decimais.
        /// </summary>
        public static string DisplayName_NumberOfDecimals => ResourceManager.GetString("DisplayName_NumberOfDecimals", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Número de linhas.
        /// </summary>
        public static string DisplayName_NumberOfRows => ResourceManager.GetString("DisplayName_NumberOfRows", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tags do objeto.
        /// </summary>
        public static string DisplayName_ObjectTags => ResourceManager.GetString("DisplayName_ObjectTags", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ao fechar.
        /// </summary>
        public static string DisplayName_OnClose => ResourceManager.GetString("DisplayName_OnClose", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ao abrir.
        /// </summary>
        public static string DisplayName_OnOpen => ResourceManager.GetString("DisplayName_OnOpen", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ao ocorrer.
        /// </summary>
        public static string DisplayName_OnWhile => ResourceManager.GetString("DisplayName_OnWhile", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Acesso OPC DA.
        /// </summary>
        public static string DisplayName_OpcAccess => ResourceManager.GetString("DisplayName_OpcAccess", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento OPC DA.
        /// </summary>
        public static string DisplayName_OPCDADocument => ResourceManager.GetString("DisplayName_OPCDADocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento OPC HDA.
        /// </summary>
        public static string DisplayName_OPCHDADocument => ResourceManager.GetString("DisplayName_OPCHDADocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Orientação.
        /// </summary>
        public static string DisplayName_Orientation => ResourceManager.GetString("DisplayName_Orientation", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Template superior.
        /// </summary>
        public static string DisplayName_ParentTemplate => ResourceManager.GetString("DisplayName_ParentTemplate", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Senha.
        /// </summary>
        public static string DisplayName_Password => ResourceManager.GetString("DisplayName_Password", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Caneta.
        /// </summary>
        public static string DisplayName_Pena => ResourceManager.GetString("DisplayName_Pena", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Biblioteca de dados DUT.
        /// </summary>
        public static string DisplayName_PHIFunctionLibDocument => ResourceManager.GetString("DisplayName_PHIFunctionLibDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento PI.
        /// </summary>
        public static string DisplayName_PIDocument => ResourceManager.GetString("DisplayName_PIDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fundo da área de plotagem.
        /// </summary>
        public static string DisplayName_PlotAreaBrush => ResourceManager.GetString("DisplayName_PlotAreaBrush", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Espessura de borda pressionado.
        /// </summary>
        public static string DisplayName_PressedBorderThickness => ResourceManager.GetString("DisplayName_PressedBorderThickness", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fundo de pressionado.
        /// </summary>
        public static string DisplayName_PressedBrush => ResourceManager.GetString("DisplayName_PressedBrush", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Prioridade.
        /// </summary>
        public static string DisplayName_Priority => ResourceManager.GetString("DisplayName_Priority", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Receita:.
        /// </summary>
        public static string DisplayName_RecipeDocument => ResourceManager.GetString("DisplayName_RecipeDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Relativo.
        /// </summary>
        public static string DisplayName_Relative => ResourceManager.GetString("DisplayName_Relative", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Relativo a.
        /// </summary>
        public static string DisplayName_RelativeTo => ResourceManager.GetString("DisplayName_RelativeTo", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento report.
        /// </summary>
        public static string DisplayName_ReportDocument => ResourceManager.GetString("DisplayName_ReportDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Modo redimencionamento.
        /// </summary>
        public static string DisplayName_ResizeMode => ResourceManager.GetString("DisplayName_ResizeMode", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Retenção.
        /// </summary>
        public static string DisplayName_Retentive => ResourceManager.GetString("DisplayName_Retentive", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Parâmetro de retenção.
        /// </summary>
        public static string DisplayName_RetentiveParam => ResourceManager.GetString("DisplayName_RetentiveParam", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Valor de retenção.
        /// </summary>
        public static string DisplayName_RetentiveValue => ResourceManager.GetString("DisplayName_RetentiveValue", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Retorno do pincel não reconhecido.
        /// </summary>
        public static string DisplayName_ReturnedUnackBrush => ResourceManager.GetString("DisplayName_ReturnedUnackBrush", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Direita.
        /// </summary>
        public static string DisplayName_Right => ResourceManager.GetString("DisplayName_Right", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Cor da linha.
        /// </summary>
        public static string DisplayName_rowColor => ResourceManager.GetString("DisplayName_rowColor", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fundo do cabeçalho da linha.
        /// </summary>
        public static string DisplayName_RowHeaderBgd => ResourceManager.GetString("DisplayName_RowHeaderBgd", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fonte do cabeçalho da linha.
        /// </summary>
        public static string DisplayName_RowHeaderFgd => ResourceManager.GetString("DisplayName_RowHeaderFgd", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Altura da linha.
        /// </summary>
        public static string DisplayName_RowHeight => ResourceManager.GetString("DisplayName_RowHeight", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Índice da linha.
        /// </summary>
        public static string DisplayName_RowIndex => ResourceManager.GetString("DisplayName_RowIndex", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Executar o script &quot;ao alterar a tag&quot; no início.
        /// </summary>
        public static string DisplayName_RunOnTagChangedScriptOnBeggining => ResourceManager.GetString("DisplayName_RunOnTagChangedScriptOnBeggining", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tags da tela.
        /// </summary>
        public static string DisplayName_ScreenTags => ResourceManager.GetString("DisplayName_ScreenTags", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento de SCRIPT.
        /// </summary>
        public static string DisplayName_SDocument => ResourceManager.GetString("DisplayName_SDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar tudo.
        /// </summary>
        public static string DisplayName_SelectAll => ResourceManager.GetString("DisplayName_SelectAll", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Pincel selecionado.
        /// </summary>
        public static string DisplayName_SelectedBrush => ResourceManager.GetString("DisplayName_SelectedBrush", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Índice de linha selecionada.
        /// </summary>
        public static string DisplayName_SelectedGridIndex => ResourceManager.GetString("DisplayName_SelectedGridIndex", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Índice selecionado.
        /// </summary>
        public static string DisplayName_SelectedIndex => ResourceManager.GetString("DisplayName_SelectedIndex", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Item selecionado.
        /// </summary>
        public static string DisplayName_SelectedItem => ResourceManager.GetString("DisplayName_SelectedItem", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Linha selecionada.
        /// </summary>
        public static string DisplayName_SelectedLine => ResourceManager.GetString("DisplayName_SelectedLine", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Cor do contorno da linha selecionada.
        /// </summary>
        public static string DisplayName_SelectedLineColor => ResourceManager.GetString("DisplayName_SelectedLineColor", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tipo do contorno da linha selecionada.
        /// </summary>
        public static string DisplayName_SelectedLineStyle => ResourceManager.GetString("DisplayName_SelectedLineStyle", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Membro selecionado.
        /// </summary>
        public static string DisplayName_SelectedMember => ResourceManager.GetString("DisplayName_SelectedMember", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Cor da linha selecionada.
        /// </summary>
        public static string DisplayName_SelectedrowColor => ResourceManager.GetString("DisplayName_SelectedrowColor", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fundo do cabeçalho do conjunto de guas selecionada.
        /// </summary>
        public static string DisplayName_SelectedTabHeaderBackground => ResourceManager.GetString("DisplayName_SelectedTabHeaderBackground", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Texto selecionado.
        /// </summary>
        public static string DisplayName_SelectedText => ResourceManager.GetString("DisplayName_SelectedText", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Valor selecionado.
        /// </summary>
        public static string DisplayName_SelectedValue => ResourceManager.GetString("DisplayName_SelectedValue", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Contorno de seleção.
        /// </summary>
        public static string DisplayName_SelectionBorder => ResourceManager.GetString("DisplayName_SelectionBorder", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ao alterar sel.
        /// </summary>
        public static string DisplayName_SelectionChanged => ResourceManager.GetString("DisplayName_SelectionChanged", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fechar.
        /// </summary>
        public static string DisplayName_SelfClose => ResourceManager.GetString("DisplayName_SelfClose", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alterar tags da tela.
        /// </summary>
        public static string DisplayName_SreenTagsPicker => ResourceManager.GetString("DisplayName_SreenTagsPicker", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Serviço:.
        /// </summary>
        public static string DisplayName_Service => ResourceManager.GetString("DisplayName_Service", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tags de configuração.
        /// </summary>
        public static string DisplayName_SetTags => ResourceManager.GetString("DisplayName_SetTags", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Apresentar linha de grade.
        /// </summary>
        public static string DisplayName_ShowGridLines => ResourceManager.GetString("DisplayName_ShowGridLines", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Apresentar cabeçalho.
        /// </summary>
        public static string DisplayName_ShowHeader => ResourceManager.GetString("DisplayName_ShowHeader", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Apresentar botões do cabeçalho.
        /// </summary>
        public static string DisplayName_ShowHeaderButtons => ResourceManager.GetString("DisplayName_ShowHeaderButtons", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Apresentar na barra de tarefas.
        /// </summary>
        public static string DisplayName_ShowInTaskBar => ResourceManager.GetString("DisplayName_ShowInTaskBar", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Simulação.
        /// </summary>
        public static string DisplayName_Simulation => ResourceManager.GetString("DisplayName_Simulation", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Janela única.
        /// </summary>
        public static string DisplayName_SingleWindow => ResourceManager.GetString("DisplayName_SingleWindow", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho.
        /// </summary>
        public static string DisplayName_Size => ResourceManager.GetString("DisplayName_Size", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho.
        /// </summary>
        public static string DisplayName_SizeValue => ResourceManager.GetString("DisplayName_SizeValue", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Configuração inteligente.
        /// </summary>
        public static string DisplayName_SmartConfig => ResourceManager.GetString("DisplayName_SmartConfig", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Espaçamento entre células.
        /// </summary>
        public static string DisplayName_SpaceBetweenCells => ResourceManager.GetString("DisplayName_SpaceBetweenCells", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Espaçamento.
        /// </summary>
        public static string DisplayName_Spacing => ResourceManager.GetString("DisplayName_Spacing", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fonte da caneta no nível 0.
        /// </summary>
        public static string DisplayName_SrcFile => ResourceManager.GetString("DisplayName_SrcFile", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Data de início.
        /// </summary>
        public static string DisplayName_StartDate => ResourceManager.GetString("DisplayName_StartDate", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Iniciar maximizado.
        /// </summary>
        public static string DisplayName_StartMaximized => ResourceManager.GetString("DisplayName_StartMaximized", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento na vertical do objeto.
        /// </summary>
        public static string Description_VerticalAlignment => ResourceManager.GetString("Description_VerticalAlignment", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento na horizontal do objeto.
        /// </summary>
        public static string Description_HorizontallAlignment => ResourceManager.GetString("Description_HorizontallAlignment", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento dos itens na vertical.
        /// </summary>
        public static string DisplayName_VerticalAlignment => ResourceManager.GetString("DisplayName_VerticalAlignment", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento dos itens na horizontal.
        /// </summary>
        public static string DisplayName_HorizontalAlignment => ResourceManager.GetString("DisplayName_HorizontalAlignment", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Estica símbolo para preencher o tamanho da janela.
        /// </summary>
        public static string DisplayName_Stretch => ResourceManager.GetString("DisplayName_Stretch", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Símbolo.
        /// </summary>
        public static string DisplayName_SymbolConfig => ResourceManager.GetString("DisplayName_SymbolConfig", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Baixo do objeto.
        /// </summary>
        public static string AlignBotton => ResourceManager.GetString("AlignBotton", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Topo do objeto.
        /// </summary>
        public static string AlignTop => ResourceManager.GetString("AlignTop", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Biblioteca de Símbolos.
        /// </summary>
        public static string DisplayName_SymbolLibraryDocument => ResourceManager.GetString("DisplayName_SymbolLibraryDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Configuração de abas.
        /// </summary>
        public static string DisplayName_TabConfig => ResourceManager.GetString("DisplayName_TabConfig", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento da tabela.
        /// </summary>
        public static string DisplayName_TableAlignment => ResourceManager.GetString("DisplayName_TableAlignment", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tag.
        /// </summary>
        public static string DisplayName_Tag => ResourceManager.GetString("DisplayName_Tag", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Configuração de tag.
        /// </summary>
        public static string DisplayName_TagConfig => ResourceManager.GetString("DisplayName_TagConfig", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string DisplayName_TagName => ResourceManager.GetString("DisplayName_TagName", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento de templates.
        /// </summary>
        public static string DisplayName_TDocument => ResourceManager.GetString("DisplayName_TDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Script de template.
        /// </summary>
        public static string DisplayName_TemplateScript => ResourceManager.GetString("DisplayName_TemplateScript", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Texto.
        /// </summary>
        public static string DisplayName_Text => ResourceManager.GetString("DisplayName_Text", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento do texto.
        /// </summary>
        public static string DisplayName_TextAlign => ResourceManager.GetString("DisplayName_TextAlign", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Quebra de linha.
        /// </summary>
        public static string DisplayName_TextWrapping => ResourceManager.GetString("DisplayName_TextWrapping", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Espessura.
        /// </summary>
        public static string DisplayName_Thickness => ResourceManager.GetString("DisplayName_Thickness", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Barra de rolagem horizontal.
        /// </summary>
        public static string DisplayName_THorizontalScroll => ResourceManager.GetString("DisplayName_THorizontalScroll", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Hora.
        /// </summary>
        public static string DisplayName_Time => ResourceManager.GetString("DisplayName_Time", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tempo para subir de nível.
        /// </summary>
        public static string DisplayName_TimeToLevelUp => ResourceManager.GetString("DisplayName_TimeToLevelUp", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Título.
        /// </summary>
        public static string DisplayName_Title => ResourceManager.GetString("DisplayName_Title", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Formato do título.
        /// </summary>
        public static string DisplayName_TitleFormat => ResourceManager.GetString("DisplayName_TitleFormat", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Alinhamento horizontal do título.
        /// </summary>
        public static string DisplayName_TitleHorizontalAlignment => ResourceManager.GetString("DisplayName_TitleHorizontalAlignment", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Botão de alternar.
        /// </summary>
        public static string DisplayName_ToggleButton => ResourceManager.GetString("DisplayName_ToggleButton", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tag para alterar.
        /// </summary>
        public static string DisplayName_ToogleTag => ResourceManager.GetString("DisplayName_ToogleTag", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fundo da barra de ferramentas.
        /// </summary>
        public static string DisplayName_ToolbarBrush => ResourceManager.GetString("DisplayName_ToolbarBrush", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tooltip.
        /// </summary>
        public static string DisplayName_Tooltip => ResourceManager.GetString("DisplayName_Tooltip", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Topo.
        /// </summary>
        public static string DisplayName_Top => ResourceManager.GetString("DisplayName_Top", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Definições do trend.
        /// </summary>
        public static string DisplayName_TrendDefinitions => ResourceManager.GetString("DisplayName_TrendDefinitions", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Configurações de viz. do Trend.
        /// </summary>
        public static string DisplayName_TrendShownSettings => ResourceManager.GetString("DisplayName_TrendShownSettings", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Disparador.
        /// </summary>
        public static string DisplayName_Trigger => ResourceManager.GetString("DisplayName_Trigger", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Verdadeiro.
        /// </summary>
        public static string DisplayName_True => ResourceManager.GetString("DisplayName_True", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento TUN.
        /// </summary>
        public static string DisplayName_TunDocument => ResourceManager.GetString("DisplayName_TunDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Barra de rolagem vertical.
        /// </summary>
        public static string DisplayName_TVerticalScroll => ResourceManager.GetString("DisplayName_TVerticalScroll", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tipo.
        /// </summary>
        public static string DisplayName_Type => ResourceManager.GetString("DisplayName_Type", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Endereço:.
        /// </summary>
        public static string DisplayName_Url => ResourceManager.GetString("DisplayName_Url", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Objeto do usuário que será apresentado ao mouse passar.
        /// </summary>
        public static string DisplayName_UserObject => ResourceManager.GetString("DisplayName_UserObject", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Valor.
        /// </summary>
        public static string DisplayName_Value => ResourceManager.GetString("DisplayName_Value", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Valor se selecionado.
        /// </summary>
        public static string DisplayName_ValueIfSelected => ResourceManager.GetString("DisplayName_ValueIfSelected", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Variáveis:.
        /// </summary>
        public static string DisplayName_Variables => ResourceManager.GetString("DisplayName_Variables", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Variação.
        /// </summary>
        public static string DisplayName_Variance => ResourceManager.GetString("DisplayName_Variance", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento VXL.
        /// </summary>
        public static string DisplayName_VXLDocument => ResourceManager.GetString("DisplayName_VXLDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Cão de guarda para execução:.
        /// </summary>
        public static string DisplayName_WatchDog => ResourceManager.GetString("DisplayName_WatchDog", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Largura.
        /// </summary>
        public static string DisplayName_Width => ResourceManager.GetString("DisplayName_Width", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Janela.
        /// </summary>
        public static string DisplayName_Window => ResourceManager.GetString("DisplayName_Window", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Localização da janela.
        /// </summary>
        public static string DisplayName_WindowLocation => ResourceManager.GetString("DisplayName_WindowLocation", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Configurações de localização.
        /// </summary>
        public static string DisplayName_WindowLocationSetting => ResourceManager.GetString("DisplayName_WindowLocationSetting", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tamanho da janela.
        /// </summary>
        public static string DisplayName_WindowSize => ResourceManager.GetString("DisplayName_WindowSize", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Estilo de janela.
        /// </summary>
        public static string DisplayName_WindowStyle => ResourceManager.GetString("DisplayName_WindowStyle", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Tipo de janela.
        /// </summary>
        public static string DisplayName_WindowType => ResourceManager.GetString("DisplayName_WindowType", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a x1:.
        /// </summary>
        public static string DisplayName_X1 => ResourceManager.GetString("DisplayName_X1", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a x2:.
        /// </summary>
        public static string DisplayName_X2 => ResourceManager.GetString("DisplayName_X2", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a y1:.
        /// </summary>
        public static string DisplayName_Y1 => ResourceManager.GetString("DisplayName_Y1", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a y2:.
        /// </summary>
        public static string DisplayName_Y2 => ResourceManager.GetString("DisplayName_Y2", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a ZIndex.
        /// </summary>
        public static string DisplayName_ZIndex => ResourceManager.GetString("DisplayName_ZIndex", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Índice do arranjo selecionado.
        /// </summary>
        public static string DisplayNome_SelectedArrayIndex => ResourceManager.GetString("DisplayNome_SelectedArrayIndex", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ângulo.
        /// </summary>
        public static string DisplayTag_Angle => ResourceManager.GetString("DisplayTag_Angle", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Divisão por 0.
        /// </summary>
        public static string DivideByZero => ResourceManager.GetString("DivideByZero", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Cores.
        /// </summary>
        public static string dlg_SelectBrush_Colors => ResourceManager.GetString("dlg_SelectBrush_Colors", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Personalizado.
        /// </summary>
        public static string dlg_SelectBrush_Custom => ResourceManager.GetString("dlg_SelectBrush_Custom", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Selecionar um pincel.
        /// </summary>
        public static string dlg_SelectBrush_Title => ResourceManager.GetString("dlg_SelectBrush_Title", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Sobre.
        /// </summary>
        public static string dlgAboutTitle => ResourceManager.GetString("dlgAboutTitle", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Classe que produz a exceção.
        /// </summary>
        public static string Do_Exception => ResourceManager.GetString("Do_Exception", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Abrir em uma janela flutuante e substituível.
        /// </summary>
        public static string DockableContentCommands_DockableFloatingWindow => ResourceManager.GetString("DockableContentCommands_DockableFloatingWindow", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Abrir em uma janela flutuante.
        /// </summary>
        public static string DockableContentCommands_FloatingWindow => ResourceManager.GetString("DockableContentCommands_FloatingWindow", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Exibir como um documento.
        /// </summary>
        public static string DockableContentCommands_ShowAsDocument => ResourceManager.GetString("DockableContentCommands_ShowAsDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ocultar automaticamente.
        /// </summary>
        public static string DockableContentCommands_ToggleAutoHide => ResourceManager.GetString("DockableContentCommands_ToggleAutoHide", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Exibir menu de opções.
        /// </summary>
        public static string DockablePane_ShowOptionsMenu => ResourceManager.GetString("DockablePane_ShowOptionsMenu", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fechar.
        /// </summary>
        public static string DockablePaneCommands_Close => ResourceManager.GetString("DockablePaneCommands_Close", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ocultar.
        /// </summary>
        public static string DockablePaneCommands_Hide => ResourceManager.GetString("DockablePaneCommands_Hide", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Ocultar automaticamente.
        /// </summary>
        public static string DockablePaneCommands_ToggleAutoHide => ResourceManager.GetString("DockablePaneCommands_ToggleAutoHide", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Criar.
        /// </summary>
        public static string DockableTitleBuildDock => ResourceManager.GetString("DockableTitleBuildDock", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Localizar.
        /// </summary>
        public static string DockableTitleFind => ResourceManager.GetString("DockableTitleFind", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Localizar.
        /// </summary>
        public static string DockableTitleFindDock {
            get {
                return ResourceManager.GetString("DockableTitleFindDock", resourceCulture);
            }
        }
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Log.
        /// </summary>
        public static string DockableTitleLog => ResourceManager.GetString("DockableTitleLog", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Log.
        /// </summary>
        public static string DockableTitleLogDock => ResourceManager.GetString("DockableTitleLogDock", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Saída.
        /// </summary>
        public static string DockableTitleOutput => ResourceManager.GetString("DockableTitleOutput", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Saída.
        /// </summary>
        public static string DockableTitleOutputDock => ResourceManager.GetString("DockableTitleOutputDock", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Salvar...
        /// </summary>
        public static string DockButtonSaveToFile => ResourceManager.GetString("DockButtonSaveToFile", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Pausar:.
        /// </summary>
        public static string DockCheckBoxPause => ResourceManager.GetString("DockCheckBoxPause", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a  [pausada].
        /// </summary>
        public static string DockPaused => ResourceManager.GetString("DockPaused", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Este documento não existe.
        /// </summary>
        public static string DocNotExist => ResourceManager.GetString("DocNotExist", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Nome inválido. Use somente letras.
        /// </summary>
        public static string Document_InvalidName => ResourceManager.GetString("Document_InvalidName", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Já existe um documento com este nome.Não foi salvo.
        /// </summary>
        public static string Document_SaveSameName => ResourceManager.GetString("Document_SaveSameName", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Abrir em uma janela flutuante.
        /// </summary>
        public static string DocumentContentCommands_FloatingDocument => ResourceManager.GetString("DocumentContentCommands_FloatingDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Abrir como uma guia de documento.
        /// </summary>
        public static string DocumentContentCommands_TabbedDocument => ResourceManager.GetString("DocumentContentCommands_TabbedDocument", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Nome.
        /// </summary>
        public static string DocumentName_Name => ResourceManager.GetString("DocumentName_Name", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Nome:.
        /// </summary>
        public static string DocumentName_NameField => ResourceManager.GetString("DocumentName_NameField", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Documento.
        /// </summary>
        public static string DocumentName_Title => ResourceManager.GetString("DocumentName_Title", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fechar tudo.
        /// </summary>
        public static string DocumentPaneCommands_CloseAll => ResourceManager.GetString("DocumentPaneCommands_CloseAll", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fechar todos, exceto este.
        /// </summary>
        public static string DocumentPaneCommands_CloseAllButThis => ResourceManager.GetString("DocumentPaneCommands_CloseAllButThis", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fechar este.
        /// </summary>
        public static string DocumentPaneCommands_CloseThis => ResourceManager.GetString("DocumentPaneCommands_CloseThis", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Novo grupo guia horizontal.
        /// </summary>
        public static string DocumentPaneCommands_NewHorizontalTabGroup => ResourceManager.GetString("DocumentPaneCommands_NewHorizontalTabGroup", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Novo grupo de guias vertical.
        /// </summary>
        public static string DocumentPaneCommands_NewVerticalTabGroup => ResourceManager.GetString("DocumentPaneCommands_NewVerticalTabGroup", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Fechar guia.
        /// </summary>
        public static string Documents_CloseTab => ResourceManager.GetString("Documents_CloseTab", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Métodos.
        /// </summary>
        public static string DotNet_MethodsDescription => ResourceManager.GetString("DotNet_MethodsDescription", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Propriedades.
        /// </summary>
        public static string DotNet_PropertiesDescription => ResourceManager.GetString("DotNet_PropertiesDescription", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Navegador.
        /// </summary>
        public static string DotNetBrowser => ResourceManager.GetString("DotNetBrowser", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Evento.
        /// </summary>
        public static string DotNetEvent => ResourceManager.GetString("DotNetEvent", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Script do evento.
        /// </summary>
        public static string DotNetEventScript => ResourceManager.GetString("DotNetEventScript", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Eventos.
        /// </summary>
        public static string DotNetEventsTab => ResourceManager.GetString("DotNetEventsTab", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Geral.
        /// </summary>
        public static string DotNetGeneralTab => ResourceManager.GetString("DotNetGeneralTab", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Método.
        /// </summary>
        public static string DotNetMethods => ResourceManager.GetString("DotNetMethods", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Métodos.
        /// </summary>
        public static string DotNetMethodsTab => ResourceManager.GetString("DotNetMethodsTab", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Propriedades.
        /// </summary>
        public static string DotNetPropertiesTab => ResourceManager.GetString("DotNetPropertiesTab", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a propriedade.
        /// </summary>
        public static string DotNetProperty => ResourceManager.GetString("DotNetProperty", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Retorno:.
        /// </summary>
        public static string DotNetReturn => ResourceManager.GetString("DotNetReturn", resourceCulture);
        
        /// <summary>
        /// Pesquisa uma cadeia de caracteres localizada semelhante a Selecionado:.
        /// </summary>
        public static string DotNetSelected => ResourceManager.GetString("DotNetSelected", resourceCulture);
    }
}
