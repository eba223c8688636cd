using System;
using System.Collections.Generic;

namespace VXLEngine
{
    /// <summary>
    /// Bridges the configured groups to one TCP/IP server through a native client. The client calls
    /// back into the four Phi* methods for each item, and those methods return 0 on success or a
    /// nonzero code that says which check stopped them.
    /// </summary>
    public class VXLServer
    {
        /// <summary>
        /// Construtor de VXLServer
        /// </summary>
        /// <param name="doc">Documento que implementa os métodos de leitura das variáveis no servidor</param>
        public VXLServer(VXLEditor.VXLDocument doc)
        {

            //* Cria um Hashtable para guardar os grupos deste driver
            m_groups = new Dictionary<string, ItemGroup>();

            //* Pega o IP do Server do documento
            m_strServerIP = doc.ServerIP;

            //* Pega a porta do Server do documento
            m_nServerPort = doc.ServerPort;

            //* A principio nao tem indice de servidor
            m_nServerIndex = 0;

            //* Inicializa as funções de repassar os dados
            m_pfGetData = this.PhiGetData;

            //* Inicializa as funções de repassar os dados
            m_pfSetData = this.PhiSetData;

            //* Passa o ponteiro de função que irá informar a qualidade
            m_pfSetStatus = this.PhiSetStatus;

            //* Inicializa a função que identifica se o item está na lista de acordo com o CIP
            m_pfIncluiNaLista = this.PhiIncluiNaLista;

            //* A principio a conexao com o CLP deve estar como falsa
            m_bConnected = false;
        }

        /// <summary>
        /// Monta o retorno em CIP quando o pointname invocado para leitura for de um grupo existente no driver
        /// </summary>
        /// <param name="pDado"> Estrutura com os dados no formato CIP </param>
        /// <param name="pCallback"> Função que repassa os dados para o CIP </param>
        /// <returns>Dependendo do valor de retorno o leitor CIP informa se o PN é ok ou não</returns>
        public int PhiGetData(ref CBodyTCPIP pDado, PhiTCPIPSetValorDado pCallback)
        {
            VXLItem? item = null;
            bool bItemEncontrado = false;
            int nIdGrupo = 0;
            int nIdItem = 0;
            CValorDado cValorDado;
            ItemGroup? group;

            //* Checa a validade do Path do Item
            if (!pDado.m_bValidItem)
            {
                //* Se o item nao eh valido ignora ele
                return 1;
            }

            //* Pega os Ids do grupo do item e do proprio item
            ItemGroup.CantorPairingOut((int)pDado.m_nIndexBody, ref nIdGrupo, ref nIdItem);

            //* Pega os valores para leitura dos valores
            foreach (ItemGroup groupValues in m_groups.Values)
            {
                //* Checa o Id do item
                if (groupValues.Id == nIdGrupo)
                {
                    //* Pegou o grupo
                    group = groupValues;

                    //* Pega o item do grupo
                    item = group.getItem(nIdItem);

                    //* Checa se encontrou o item
                    if (item != null && item.Item.m_pszItem.Equals(pDado.m_pszItem))
                    {
                        // A group id can match while the item path differs. The item counts as
                        // found only when the id and the path string both match, and otherwise the
                        // search goes on through the other groups.
                        bItemEncontrado = true;
                        break;
                    }
                }
            }

            //* Checa se encontrou o item
            if (!bItemEncontrado)
            {
                // Code 2 means the index or path does not belong to any group of this driver.
                return 2;
            }

            //* Somente repassa dados que nao sao vetores
            if (pDado.m_nTamVetorValorDado > 1)
            {
                // Code 3 refuses arrays, because this path only fills one scalar value.
                return 3;
            }

            //* Insere os valores de erro na estrutura
            cValorDado = new CValorDado();
            cValorDado.m_bDadoComErro = false;
            cValorDado.m_nCodigoErro = 0;

            //* Identifica o tipo de dado no item
            switch (item.Tag.Value.Type)
            {
                // The numbers given to m_nTipoValor must follow the codes used in PhiSetData: 2
                // for int, 8 for double, 9 for bool and 10 for string.
                case Kernel.Tag.EnumTagType.Integer:
                    //* Inteiro
                    cValorDado.m_nTipoValor = 2;
                    cValorDado.m_nValor = item.ValueToWriteInt;
                    break;

                case Kernel.Tag.EnumTagType.String:
                    //* String
                    cValorDado.m_nTipoValor = 10;
                    cValorDado.m_szValor = item.ValueToWriteString;
                    break;

                case Kernel.Tag.EnumTagType.Float:
                    //* Double
                    cValorDado.m_nTipoValor = 8;
                    cValorDado.m_dValor = item.ValueToWriteReal;
                    break;

                case Kernel.Tag.EnumTagType.Boolean:
                    //* Booleano
                    cValorDado.m_nTipoValor = 9;
                    cValorDado.m_bValor = item.ValueToWriteBool;
                    break;

                // Tags without a type, and DateTime tags, have no value code here, so they are
                // rejected with the same code 3 used for arrays.
                case Kernel.Tag.EnumTagType.None:
                case Kernel.Tag.EnumTagType.DateTime:
                    return 3;
            }

            //* Adquire a qualidade
            cValorDado.m_nQualidade = (byte)item.Tag.Quality.ValueInt;

            //* Adquire o timestamp para escrita na memoria interna do CIP
            switch (item.Tag.Timestamp.Type)
            {
                // The timestamp is sent as whole seconds since 1970-01-01 with timestamp code 2,
                // which is the 32-bit form. For example, 1970-01-02 00:00:30 gives 86430. The
                // value is not converted between time zones. Convert.ToInt32 rounds to the nearest
                // second and throws OverflowException for times past the Int32 range.
                case Kernel.Tag.EnumTagType.DateTime:
                    cValorDado.m_nTipoTimestamp = 2;
                    var dEpochStamp = new DateTime(1970, 1, 1);
                    TimeSpan esSpan = item.TimestampToWrite - dEpochStamp;
                    cValorDado.m_nTimestamp = Convert.ToInt32(esSpan.TotalSeconds);
                    break;

                // Only a DateTime timestamp can be sent, so every other type ends the call with
                // code 4 and the callback is never made.
                case Kernel.Tag.EnumTagType.None:
                case Kernel.Tag.EnumTagType.Integer:
                case Kernel.Tag.EnumTagType.String:
                case Kernel.Tag.EnumTagType.Float:
                case Kernel.Tag.EnumTagType.Boolean:
                    return 4;
            }

            //* Repassa a estrutura para o CIP
            pCallback(ref pDado, ref cValorDado);

            // The write is logged only after the callback has received the filled structure.
            item.logWrittenValue();
            return 0;
        }

        /// <summary>
        /// Receives a value from the server into the item. It asks the callback for every element
        /// of the vector, but only element 0 supplies the value, the timestamp and the quality.
        /// </summary>
        public int PhiSetData(ref CBodyTCPIP pDado, PhiTCPIPGetValorDado pCallback)
        {
            VXLItem? item = null;
            bool bItemEncontrado = false;
            int nIdGrupo = 0;
            int nIdItem = 0;
            CValorDado[] cValorDado;
            CValorDado valorDado;
            ItemGroup? group;

            //* Checa a validade do Path do Item
            if (!pDado.m_bValidItem)
            {
                //* Se o item nao eh valido ignora ele
                return 1;
            }

            //* Pega os Ids do grupo do item e do proprio item
            ItemGroup.CantorPairingOut((int)pDado.m_nIndexBody, ref nIdGrupo, ref nIdItem);

            //* Pega os valores para leitura dos valores
            foreach (ItemGroup groupValues in m_groups.Values)
            {
                //* Checa o Id do item
                if (groupValues.Id == nIdGrupo)
                {
                    //* Pegou o grupo
                    group = groupValues;

                    //* Pega o item do grupo
                    item = group.getItem(nIdItem);

                    //* Checa se encontrou o item
                    if (item != null && item.Item.m_pszItem.Equals(pDado.m_pszItem))
                    {
                        bItemEncontrado = true;
                        break;
                    }
                }
            }

            //* Checa se encontrou o item
            if (!bItemEncontrado)
            {
                return 2;
            }

            //* Checa a escrita do valor de dados
            cValorDado = new CValorDado[pDado.m_nTamVetorValorDado];

            //* Somente checa se o vetor eh maior que zero
            if (cValorDado.Length <= 0)
            {
                // A zero length means there is nothing to read, and element 0 is needed below, so
                // the call stops with code 3.
                return 3;
            }

            //* Passa o valor de cada elemento do vetor de dados a ser atualizado
            ulong qElementosLeitura = 0;
            while (qElementosLeitura < pDado.m_nTamVetorValorDado)
            {
                //* Passa o valor do dado pelo callback
                pCallback(ref pDado, (uint)qElementosLeitura, ref cValorDado[qElementosLeitura]);
                ++qElementosLeitura;
            }

            //* Checa se o valor de dado recebido contem erro
            valorDado = cValorDado[0];
            if (valorDado.m_bDadoComErro)
            {
                // When the server flags an error, the item's quality is set to 0 and the value and
                // timestamp are left as they were. The call still returns 0 because the item
                // itself was handled.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_DataItemError, item.ItemName, valorDado.m_nCodigoErro));
                item.Tag.Quality.Value = (int)Kernel.Tag.EnumQuality.Bad;
                return 0;
            }

            //* Identifica o tipo de dado a ser escrito no item (escalar ou vetor)
            ushort nTipoValor = valorDado.m_nTipoValor;
            // Each code from 1 to 11 has a matching code 100 higher, and both read the same field.
            // For example, 2 and 102 both take m_nValor. Codes 10, 110 and any unknown code are
            // read as a string.
            switch (nTipoValor)
            {
                case 1:
                case 101:
                    item.setValueRead(valorDado.m_snValor);
                    break;

                case 2:
                case 102:
                    item.setValueRead(valorDado.m_nValor);
                    break;

                case 3:
                case 103:
                    item.setValueRead(valorDado.m_llValor);
                    break;

                case 4:
                case 104:
                    item.setValueRead(valorDado.m_usnValor);
                    break;

                case 5:
                case 105:
                    item.setValueRead(valorDado.m_unValor);
                    break;

                case 6:
                case 106:
                    item.setValueRead(valorDado.m_ullValor);
                    break;

                case 7:
                case 107:
                    item.setValueRead(valorDado.m_fValor);
                    break;

                case 8:
                case 108:
                    item.setValueRead(valorDado.m_dValor);
                    break;

                case 9:
                case 109:
                    item.setValueRead(valorDado.m_bValor);
                    break;

                case 11:
                case 111:
                    item.setValueRead(valorDado.m_szValor);
                    break;

                case 10:
                case 110:
                default:
                    item.setValueRead(valorDado.m_szValor);
                    break;
            }

            //* Identifica o tipo do timestamp para escrita no item
            DateTime dEpochStamp = new DateTime(1970, 1, 1);
            ushort nTipoTimestamp = valorDado.m_nTipoTimestamp;

            switch (nTipoTimestamp)
            {
                // Code 1 carries the timestamp as 64-bit seconds and code 2 as 32-bit seconds,
                // both counted from 1970-01-01. Any code other than 1 to 4 leaves the item's
                // timestamp unchanged.
                case 1:
                    dEpochStamp = dEpochStamp.AddSeconds(Convert.ToDouble(cValorDado[0].m_llTimestamp));
                    item.setTimestamp(dEpochStamp);
                    break;

                case 2:
                    dEpochStamp = dEpochStamp.AddSeconds(Convert.ToDouble(cValorDado[0].m_nTimestamp));
                    item.setTimestamp(dEpochStamp);
                    break;

                // Codes 3 and 4 return before the quality is written. In that case the value has
                // already been stored but the quality is not updated.
                case 3:
                case 4:
                    return 4;
            }

            //* Escreve a qualidade no item
            item.Tag.Quality.Value = valorDado.m_nQualidade;

            item.logReadValue();

            return 0;
        }

        /// <summary>
        /// Updates only the item's quality. A single element is requested from the callback,
        /// whatever the vector length is.
        /// </summary>
        public int PhiSetStatus(ref CBodyTCPIP pDado, PhiTCPIPGetValorDado pCallback)
        {
            VXLItem? item = null;
            bool bItemEncontrado = false;
            int nIdGrupo = 0;
            int nIdItem = 0;
            CValorDado valorDado;
            ItemGroup? group;

            //* Checa a validade do Path do Item
            if (!pDado.m_bValidItem)
            {
                //* Se o item nao eh valido ignora ele
                return 1;
            }

            //* Pega os Ids do grupo do item e do proprio item
            ItemGroup.CantorPairingOut((int)pDado.m_nIndexBody, ref nIdGrupo, ref nIdItem);

            //* Pega os valores para leitura dos valores
            foreach (ItemGroup groupValues in m_groups.Values)
            {
                //* Checa o Id do item
                if (groupValues.Id == nIdGrupo)
                {
                    //* Pegou o grupo
                    group = groupValues;

                    //* Pega o item do grupo
                    item = group.getItem(nIdItem);

                    //* Checa se encontrou o item
                    if (item != null && item.Item.m_pszItem.Equals(pDado.m_pszItem))
                    {
                        bItemEncontrado = true;
                        break;
                    }
                }
            }

            //* Checa se encontrou o item
            if (!bItemEncontrado)
            {
                return 2;
            }

            //* Somente checa se o vetor eh maior que zero
            if (pDado.m_nTamVetorValorDado <= 0)
            {
                return 3;
            }

            //* Passa o valor do dado pelo callback
            valorDado = new CValorDado();
            pCallback(ref pDado, 0, ref valorDado);

            //* Checa se o valor de dado recebido contem erro
            if (valorDado.m_bDadoComErro)
            {
                // A reported error sets the quality to 0 and still returns 0, as PhiSetData does.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_DataItemError, item.ItemName, valorDado.m_nCodigoErro));
                item.Tag.Quality.Value = (int)Kernel.Tag.EnumQuality.Bad;
                return 0;
            }

            //* Escreve a qualidade no item
            item.Tag.Quality.Value = valorDado.m_nQualidade;

            return 0;
        }

        /// <summary>
        /// Tells the client whether an item goes into the current read list (bRead true) or write
        /// list. It returns false for any index or path that is not registered here.
        /// </summary>
        public bool PhiIncluiNaLista(ref CBodyTCPIP pDado, bool bRead)
        {
            int nIdGrupo = 0;
            int nIdItem = 0;
            bool bItemEncontrado = false;
            VXLItem? item = null;
            ItemGroup? group;

            //* Pega os Ids do grupo do item e do proprio item
            ItemGroup.CantorPairingOut((int)pDado.m_nIndexBody, ref nIdGrupo, ref nIdItem);

            //* Pega os valores para leitura dos valores
            foreach (ItemGroup groupValues in m_groups.Values)
            {
                //* Checa o Id do item
                if (groupValues.Id == nIdGrupo)
                {
                    //* Pegou o grupo
                    group = groupValues;

                    //* Pega o item do grupo
                    item = group.getItem(nIdItem);

                    //* Checa se encontrou o item
                    if (item != null && item.Item.m_pszItem.Equals(pDado.m_pszItem))
                    {
                        //* Achou o grupo e o item
                        bItemEncontrado = true;
                        break;
                    }
                }
            }

            //* Checa se item nao foi encontrado
            if (!bItemEncontrado)
            {
                return false;
            }

            //* Checa se o dado deve ser lido
            if (bRead)
            {
                // For a read, every item that is not write-only is included.
                return item.Action != Kernel.Helpers.Actions.Write;
            }

            if (item.Action == Kernel.Helpers.Actions.Read)
            {
                return false;
            }

            //* Checa se houve modificação no dado
            if (!item.Modified)
            {
                return false;
            }

            // Clearing the flag here means a changed value is queued for writing only once.
            // Calling this method has that side effect, so a second call for the same change
            // returns false.
            item.resetModified();
            return true;
        }

        /// <summary>
        /// Adiciona o grupo no servidor
        /// </summary>
        /// <param name="doc"> O grupo gerado sera associado a este documento </param>
        /// <returns> Retorna um booleano que informa se o grupo foi adicionado com sucesso no servidor! </returns>
        public bool AddGroup(VXLEditor.VXLDocument doc)
        {
            ItemGroup group;
            String strNome;
            int nIdGrupo = 0, nRetorno;

            //* Cria um grupo
            group = new ItemGroup(doc);
            // The group is registered with the native client first, because the id the client
            // returns is what the callbacks later unpack from the item index.
            nRetorno = PhiTCPIPClientHandler.AddGroupSuite(m_nServerIndex, ref nIdGrupo, this.m_pfGetData, this.m_pfSetData, this.m_pfSetStatus, this.m_pfIncluiNaLista);

            //* Checa se o Add do Grupo foi realizado com sucesso
            if (nRetorno != 0)
            {
                // On failure the group is not stored here, so Process and GetGroup will not find
                // it.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_AddGroupError, nRetorno));
                return false;
            }

            //* Passa o Id retornado para o grupo
            group.Id = nIdGrupo;

            //* Pega o nome do grupo
            strNome = Kernel.Helpers.Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);

            //* Insere o grupo na hash table
            m_groups.Add(strNome, group);
            // The dictionary key is the compiled group name, which Process derives again from the
            // document. Dictionary.Add throws if that name is already present, and at that point
            // the native registration has already been made.
            return true;
        }

        /// <summary>
        /// Adiciona o item no grupo
        /// </summary>
        /// <param name="group"> Grupo que soh irá incluir o item </param>
        /// <param name="item"> Item a ser incluído </param>
        /// <returns> Retorna True se a inserção do item no grupo for realizado com sucesso </returns>
        public bool AddItemGroup(ItemGroup group, VXLItem item)
        {
            CBodyTCPIP cBodyTCPIP;
            int nRetorno;

            //* Adiciona o item no grupo interno
            group.Add(item);

            //* Complementa com a inclusão do item na dll de comunicação
            cBodyTCPIP = item.Item;
            // The item is in the local group before the native client learns of it, so a callback
            // that comes in straight away can already find it.
            nRetorno = PhiTCPIPClientHandler.AddItemGroupSuite(m_nServerIndex, group.Id, ref cBodyTCPIP);

            //* Checa se a adicao do item foi bem sucedida
            if (nRetorno != 0)
            {
                //* Remove o item do grupo
                group.Remove(item);

                // The local entry has already been removed, so a failed native add leaves the
                // local group as it was before.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_AddItemError, nRetorno));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Remove o item do grupo
        /// </summary>
        /// <param name="group"> Grupo que soh irá remover o item </param>
        /// <param name="item"> Item a ser removido </param>
        /// <returns> Retorna True se a remoção do item no grupo for realizado com sucesso </returns>
        public bool RemoveItemGroup(ItemGroup group, VXLItem item)
        {
            int nRetorno;
            CBodyTCPIP pBodyTCPIP;

            //* Remove o item do grupo interno
            group.Remove(item);

            //* Complementa com a remoção do item na dll de comunicação
            pBodyTCPIP = item.Item;
            // The item has already left the local group, so even if this call fails, callbacks for
            // it return code 2 from then on.
            nRetorno = PhiTCPIPClientHandler.RemoveItemGroupSuite(m_nServerIndex, group.Id, ref pBodyTCPIP);

            //* Checa se houve erro na remoção
            if (nRetorno != 0)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_RemoveItemError, nRetorno));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retorna o grupo a partir do nome
        /// </summary>
        /// <param name="groupName">Nome do grupo</param>
        /// <returns>Retorna nulo caso nao exista o grupo que o usuario invocou</returns>
        public ItemGroup? GetGroup(String groupName)
        {
            if (m_groups.ContainsKey(groupName) == false)
            {
                return null;
            }

            // A missing name returns null here instead of throwing.
            return m_groups[groupName];
        }

        /// <summary>
        /// Subscribe os grupos no servidor
        /// </summary>
        /// <param name="eng">Engine VXLEngine</param>
        /// <param name="activate">Flag que indica se o subscribe deve ser enviado para servidor</param>
        public void Subscribe(Kernel.Engine.IEngine eng, bool activate)
        {
            foreach (ItemGroup groupValues in m_groups.Values)
            {
                // Groups subscribe before the connection is opened or after it is closed, so their
                // state is set before any traffic in either direction.
                groupValues.Subscribe(eng, activate);
            }

            if (activate)
            {
                Connect();
            }
            else
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Conecta o servidor ao servidor TCPIP
        /// </summary>
        /// <returns>Booleano que indica se a conexao foi um sucesso</returns>
        public bool Connect()
        {
            int nRetorno;

            //* Se ja esta conectado nao conecta novamente
            if (IsConnected)
            {
                return true;
            }

            // m_nServerIndex is filled by the client here, and every later call uses it to address
            // this server. A repeated Connect while connected returns early and keeps the same
            // index.
            nRetorno = PhiTCPIPClientHandler.Connect(m_strServerIP, m_nServerPort, 500, ref m_nServerIndex);

            //* Checa o sucesso da conexao
            if (nRetorno != 0)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_ConnectError, nRetorno));
                return false;
            }

            //* Insere a conexao positiva
            m_bConnected = true;
            return true;
        }

        /// <summary>
        /// Desconecta do servidor TCPIP
        /// </summary>
        /// <returns>Booleano que indica se a desconexao foi um sucesso</returns>
        public bool Disconnect()
        {
            int nRetorno;

            //* Se nao esta conectado nao ha o que desconectar
            if (!IsConnected)
            {
                // Returns false when there was no connection, so false does not always mean the
                // client reported an error.
                return false;
            }

            nRetorno = PhiTCPIPClientHandler.Disconnect(m_nServerIndex);

            //* Checa o sucesso da desconexao
            if (nRetorno != 0)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_DisconnectError, nRetorno));
                return false;
            }

            //* Insere a desconexão no estado da conexao
            m_bConnected = false;
            return true;
        }

        /// <summary>
        /// Informa se a conexao esta ativada entre o servidor TCPIP Redundante e o driver!
        /// </summary>
        /// <returns>Booleano informando se ha comunicacao entre o servidor TCPIP redundante e o driver</returns>
        public bool IsConnected
        {
            get
            {
                return m_bConnected;
            }
        }

        /// <summary>
        /// Atualiza e informa se a conexao esta ativada entre o servidor TCPIP redundante e o driver
        /// </summary>
        /// <returns>Booleano informando se ha comunicacao entre o servidor TCPIP redundante e o driver</returns>
        public bool checkConnection()
        {
            //* Pega o valor do servidor ativo do lado do driver
            if (PhiTCPIPClientHandler.isServerOnline(m_nServerIndex) == 0)
            {
                // The client reports 0 when the server is online. This call also refreshes the
                // flag that IsConnected reads.
                m_bConnected = true;
            }
            else
            {
                m_bConnected = false;
            }

            return m_bConnected;
        }

        /// <summary>
        /// Método que lê um grupo inteiro do dispositivo para a memoria do driver
        /// </summary>
        /// <param name="group">Grupo a ser atualizado e posteriormente lido</param>
        /// <returns> true em caso de sucesso false em caso de erro </returns>
        public bool ReadGroup(ItemGroup group)
        {
            int nRetorno;

            //* Pega o valor do grupo
            nRetorno = PhiTCPIPClientHandler.ReadGroupValue(m_nServerIndex, group.Id);
            if (nRetorno != 0)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_ReadGroupError, nRetorno));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Escreve um grupo de variaveis na origem a partir da memoria do driver
        /// </summary>
        /// <param name="group">Grupo a ser escrito</param>
        /// <returns>true em caso de sucesso false em caso de erro</returns>
        public bool WriteGroup(ItemGroup group)
        {
            int nRetorno;

            nRetorno = PhiTCPIPClientHandler.WriteGroupValue(m_nServerIndex, group.Id);
            if (nRetorno != 0)
            {
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, String.Format(ConfigSuite.Internationalization.StringTable.VXLEngine_WriteGroupError, nRetorno));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Método que processa os dados
        /// </summary>
        /// <param name="doc">Documento com os dados que serao processados</param>
        public void Process(VXLEditor.VXLDocument doc)
        {
            ItemGroup group;
            Kernel.Helpers.Actions action;

            //* Checa a conexao e tenta reconectar
            if (!checkConnection())
            {
                // After a lost connection, the flag is already false, so Connect will try a fresh
                // connection. If that attempt fails, this cycle is skipped.
                if (!Connect())
                {
                    return;
                }
            }

            //* Checa se existe dados neste grupo
            group = m_groups[Kernel.Helpers.Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory)];

            if (!group.Enabled)
            {
                return;
            }

            //* Pega a acao a ser tomada para este documento
            action = doc.Action;
            switch (action)
            {
                // ReadWrite reads before it writes, and WriteRead does the reverse. The individual
                // return values are ignored because errors are already logged inside each call.
                // Any other action does nothing.
                case Kernel.Helpers.Actions.Read: ReadGroup(group); break;
                case Kernel.Helpers.Actions.Write: WriteGroup(group); break;
                case Kernel.Helpers.Actions.ReadWrite: ReadGroup(group); WriteGroup(group); break;
                case Kernel.Helpers.Actions.WriteRead: WriteGroup(group); ReadGroup(group); break;
            }
        }

        private Dictionary<String, ItemGroup> m_groups;   //* HashTable que associa o nome do grupo com o grupo de variaveis
        private String m_strServerIP;      //* Endereço IP do Device
        private UInt16 m_nServerPort;      //* Porta do Device
        private int m_nServerIndex;        //* Número do servidor na lista de servidores no servidor que o subscribeu. Identifica o servidor em que o subscribe foi realizado
        private bool m_bConnected;       //* Flag que indica a comunicação com o device (indica se ela esta ativa ou não)
        /// <summary>
        /// These delegates stay in fields so they remain referenced for as long as the native
        /// client may call them. Delegates passed to native code are not kept alive by the runtime,
        /// so a delegate that is no longer referenced can be collected while the client still holds
        /// it.
        /// </summary>
        public PhiTCPIPGetData m_pfGetData;    //* Função de repasse de dados
        public PhiTCPIPSetData m_pfSetData;    //* Função para pegar os dados que serão repassados
        public PhiTCPIPSetStatus m_pfSetStatus; //* Função para definir a qualidade do dado
        public PhiTCPIPIncluiNaLista m_pfIncluiNaLista; //* Função que identifica se o item esta na lista de acordo com o CIP
    }
}
