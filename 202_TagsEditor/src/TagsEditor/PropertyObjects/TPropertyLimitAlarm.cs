using Editors;
using Editors.PropertyObjects;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TagsEditor.PropertyObjects
{
    /// <summary>
    /// Define as propriedades de um alarme do tipo limite
    /// </summary>
    public class TPropertyLimitAlarm : INotifyPropertyChanged, INotifyPropertyChanging, IEnabledProperties, ICloneable, IComparable, ICommonTagProperty, IDisposable
    {
        #region Protected Variables
        /// <summary>
        /// TAG que contém o alarme
        /// </summary>
        private ITagNumeric g_oTag = null;
        /// <summary>
        /// Tipo do alarme
        /// </summary>
        private AlarmFields g_eAlarm;
        /// <summary>
        /// Variável que diz se o campo está habilitado
        /// </summary>
        protected PropBool m_bIsEnabled;
        /// <summary>
        /// Valor limite do alarme
        /// </summary>
        protected PropEditEnabled m_dLimit;
        /// <summary>
        /// Variável que armazena a mensagem do alarme
        /// </summary>
        protected PropEditEnabled m_sMessage;
        /// <summary>
        /// Variável que armazena o nível de proridade do alarme
        /// </summary>
        protected PropEditIntEnabled m_nPriority;
        #endregion

        #region Methods
        /// <summary>
        /// Construtor da classe sem parâmetros
        /// </summary>
        public TPropertyLimitAlarm()
        {
            //Cria o objeto que armazena o status do alarme
            m_bIsEnabled = new PropBool();

            //Define o valor inicial dos objetos
            InitializeObjects();

            //Cria o tratamento para realizar as alterações
            m_bIsEnabled.PropertyChanged += UpdateDataGrid;
        }

        /// <summary>
        /// Construtor da classe com parâmetros
        /// </summary>
        /// <param name="tag">Tag contendo o alarme</param>
        /// <param name="eAlarm">Tipo do alarme</param>
        public TPropertyLimitAlarm(ITagNumeric tag, AlarmFields eAlarm)
        {
            // Only the four limit kinds are accepted. Every switch in the class relies on g_eAlarm
            // being one of them when a tag is set.
            if (((eAlarm != AlarmFields.Lo) && (eAlarm != AlarmFields.LoLo) && (eAlarm != AlarmFields.Hi) && (eAlarm != AlarmFields.HiHi)))
                throw new ArgumentException("eAlarm");

            // The check runs before g_oTag is assigned, so a null tag never reaches the field
            // through this constructor.
            if (tag == null)
                throw new ArgumentException("tag");

            //Atualiza os valores
            g_oTag = tag;
            // g_eAlarm must be set before the Alarm property is read below, because Alarm switches
            // on it to choose which of the tag's alarms to return.
            g_eAlarm = eAlarm;


            //Cria o objeto que armazena o status do alarme
            m_bIsEnabled = new PropBool();

            //Verifica o tipo
            if ((eAlarm == AlarmFields.Hi) && g_oTag.IsLimitAlarmHiEnabled)
            {
                //Atualiza o status
                m_bIsEnabled.Value = Alarm.IsEnabled.ValueBool;
            }
            else if ((eAlarm == AlarmFields.HiHi) && g_oTag.IsLimitAlarmHiHiEnabled)
            {
                //Atualiza o status
                m_bIsEnabled.Value = Alarm.IsEnabled.ValueBool;
            }
            else if ((eAlarm == AlarmFields.Lo) && g_oTag.IsLimitAlarmLoEnabled)
            {
                //Atualiza o status
                m_bIsEnabled.Value = Alarm.IsEnabled.ValueBool;
            }
            else if ((eAlarm == AlarmFields.LoLo) && g_oTag.IsLimitAlarmLoLoEnabled)
            {
                //Atualiza o status
                m_bIsEnabled.Value = Alarm.IsEnabled.ValueBool;
            }

            //Define o valor inicial dos objetos
            InitializeObjects();

            //Cria o tratamento para realizar as alterações
            m_bIsEnabled.PropertyChanged += UpdateDataGrid;
        }

        /// <summary>
        /// Inicializa os objetos que definem as propriedades de um alarme
        /// </summary>
        private void InitializeObjects()
        {
            //Verifica se a tag foi definida
            if (g_oTag == null)
                //Termina a execução do método
                return;

            //Verifica se o objeto do limite já foi criado
            if (m_dLimit == null)
            {
                //Cria o objeto do limite
                m_dLimit = new PropEditEnabled() { Text = "0" };

                //Verifica se o alarme possui limite
                if ((Alarm != null) && (Alarm.Limit != null))
                    //Define o valor inicial do limite
                    m_dLimit.Text = Alarm.Limit.ValueString;
            }
            else if ((Alarm != null) && (Alarm.Limit != null))
            {
                //Atualiza o limite do alarme
                Alarm.Limit.Value = m_dLimit.Text;
            }

            //Verifica se o objeto da prioridade já foi criado
            if (m_nPriority == null)
            {
                //Cria o objeto da prioridade
                m_nPriority = new PropEditIntEnabled();

                //Verifica se existe prioridade associada ao alarme
                if ((Alarm != null) && (Alarm.Priority != null))
                    //Define o valor inicial da prioridade
                    m_nPriority.Value = Alarm.Priority.ValueInt;
            }
            else if ((Alarm != null) && (Alarm.Priority != null))
            {
                //Atualiza a prioridade do alarme
                Alarm.Priority.ValueInt = m_nPriority.Value;
            }

            //Verifica se o objeto da mensagem já foi criado
            if (m_sMessage == null)
            {
                //Cria o objeto da mensagem
                m_sMessage = new PropEditEnabled() { AcceptReservedWords = true };

                //Verifica se existe uma mensagem associada ao alarme
                if ((Alarm != null) && (Alarm.Message != null))
                    //Define o valor inicial da mensagem
                    m_sMessage.Text = Alarm.Message.ValueString;
            }
            else
            {
                //Permite o uso de palavras reservadas na mensagem
                m_sMessage.AcceptReservedWords = true;

                //Verifica se existe uma mensagem associada ao alarme
                if ((Alarm != null) && (Alarm.Message != null))
                    //Atualiza a mensagem do alarme
                    Alarm.Message.ValueString = m_sMessage.Text;
            }

            //Registra o tratamento das alterações dos campos
            ((INotifyPropertyChanged)m_dLimit).PropertyChanged += UpdateDataGrid;
            // Each call to InitializeObjects registers these handlers again. InitializeObjects
            // runs again on every re-enable, so these register calls are relied on to replace an
            // existing handler for the same method rather than add a duplicate.
            m_nPriority.RegisterOnPropertyChanged(UpdateDataGrid);
            // The message field uses the same register-then-replace pattern as the priority field
            // above, so repeated calls do not stack handlers.
            m_sMessage.RegisterOnPropertyChanged(UpdateDataGrid);

            //Verifica se o alarme está preenchido
            if (Alarm != null)
            {
                //Registra os eventos de modificação das propriedades do alarme
                Alarm.IsEnabled.RegisterOnChanging(OnPropertiesChangeTarget);
                // Alarm is re-read on every access, and each read checks the tag's enabled flag.
                // Limit, Priority and Message are dereferenced without null checks, so an enabled
                // alarm must always have all four properties.
                Alarm.Limit.RegisterOnChanging(OnPropertiesChangeTarget);
                Alarm.Priority.RegisterOnChanging(OnPropertiesChangeTarget);
                Alarm.Message.RegisterOnChanging(OnPropertiesChangeTarget);

                //Registra o evento de altereção do alarme
                Alarm.RegisterOnChanged(OnChange);
            }

            //Verifica se o alarme está habilitado
            if (m_bIsEnabled.Value)
            {
                //Habilita a edição
                m_dLimit.IsEnabled = true;
                // Editing of the three fields follows m_bIsEnabled. When the alarm is disabled,
                // the fields stay visible but read-only.
                m_nPriority.IsEnabled = true;
                m_sMessage.IsEnabled = true;
            }
            else
            {
                //Desabilita a edição
                m_dLimit.IsEnabled = false;
                // Disabled fields keep their text and value. Only editing is blocked, so the
                // previous settings come back when the alarm is enabled again.
                m_nPriority.IsEnabled = false;
                // The message field is made read-only along with the limit and priority fields.
                m_sMessage.IsEnabled = false;
            }

            //Verifica se o alarme está preenchido
            if (Alarm != null)
                //Impede que o alarme seja lançado durante a atualização
                Alarm.CanPush = false;

            //Sinaliza a alteração das propriedades de acordo com o tipo do alarme
            switch (g_eAlarm)
            {
                // Each alarm type reports its own grid column names, for example "LimitLoLo",
                // "LimitLoLoMessage" and "LimitLoLoPriority". The names must match the properties
                // the grid binds to, or the cells will not refresh.
                case AlarmFields.LoLo:
                    SetChanged("LimitLoLo");
                    SetChanged("LimitLoLoMessage");
                    SetChanged("LimitLoLoPriority");
                    break;

                case AlarmFields.Lo:
                    SetChanged("LimitLo");
                    SetChanged("LimitLoMessage");
                    SetChanged("LimitLoPriority");
                    break;

                case AlarmFields.Hi:
                    SetChanged("LimitHi");
                    SetChanged("LimitHiMessage");
                    SetChanged("LimitHiPriority");
                    break;

                case AlarmFields.HiHi:
                    SetChanged("LimitHiHi");
                    SetChanged("LimitHiHiMessage");
                    SetChanged("LimitHiHiPriority");
                    break;

                // The default branch is reached only when the parameterless constructor leaves
                // g_eAlarm at its default value. The parameterized constructor accepts only the
                // four limit types.
                default:
                    SetChanged("Limit");
                    SetChanged("Message");
                    SetChanged("Priority");
                    break;
            }

            //Verifica se o alarme está preenchido
            if (Alarm != null)
                //Permite novamente o lançamento do alarme
                Alarm.CanPush = true;
        }

        /// <summary>
        /// Desabilita os objetos que definem as propriedades de um alarme
        /// </summary>
        private void ReleaseObjects()
        {
            //Remove o tratamento das alterações dos campos
            ((INotifyPropertyChanged)m_dLimit).PropertyChanged -= UpdateDataGrid;
            // This unhooks only the grid handlers. The alarm-side handlers registered in
            // InitializeObjects remain until Dispose is called.
            m_nPriority.UnregisterOnPropertyChanged(UpdateDataGrid);
            m_sMessage.UnregisterOnPropertyChanged(UpdateDataGrid);

            //Desabilita a edição
            m_dLimit.IsEnabled = false;
            // All three fields are made read-only here, regardless of the current value of
            // m_bIsEnabled.
            m_nPriority.IsEnabled = false;
            // The message field is made read-only together with the other two fields.
            m_sMessage.IsEnabled = false;

            //Verifica se o alarme está preenchido
            if (Alarm != null)
                //Impede que o alarme seja lançado durante a atualização
                Alarm.CanPush = false;

            //Sinaliza a alteração das propriedades de acordo com o tipo do alarme
            switch (g_eAlarm)
            {
                // These names must stay identical to the ones raised in InitializeObjects, so that
                // the grid refreshes the same cells when the alarm is turned off.
                case AlarmFields.LoLo:
                    SetChanged("LimitLoLo");
                    SetChanged("LimitLoLoMessage");
                    SetChanged("LimitLoLoPriority");
                    break;

                case AlarmFields.Lo:
                    SetChanged("LimitLo");
                    SetChanged("LimitLoMessage");
                    SetChanged("LimitLoPriority");
                    break;

                case AlarmFields.Hi:
                    SetChanged("LimitHi");
                    SetChanged("LimitHiMessage");
                    SetChanged("LimitHiPriority");
                    break;

                case AlarmFields.HiHi:
                    SetChanged("LimitHiHi");
                    SetChanged("LimitHiHiMessage");
                    SetChanged("LimitHiHiPriority");
                    break;

                default:
                    SetChanged("Limit");
                    SetChanged("Message");
                    SetChanged("Priority");
                    break;
            }

            //Verifica se o alarme está preenchido
            if (Alarm != null)
                //Permite novamente o lançamento do alarme
                Alarm.CanPush = true;
        }

        /// <summary>
        /// Trata as alterações dos campos editados
        /// </summary>
        /// <param name="sender">Campo alterado</param>
        /// <param name="e">Dados da alteração</param>
        private void UpdateDataGrid(object sender, PropertyChangedEventArgs e)
        {
            //Ignora a alteração da propriedade de comparação
            if (e.PropertyName == "IsCommonPropertyEqual")
                //Termina a execução do método
                return;

            //Verifica se o status do alarme foi alterado
            if (sender == m_bIsEnabled)
            {
                //Sinaliza a alteração do status
                switch (g_eAlarm)
                {
                    // The enabled flag uses its own column name per type, for example
                    // "IsLimitLoLoEnabled". The limit, message and priority columns are raised
                    // separately.
                    case AlarmFields.LoLo:
                        SetChanged("IsLimitLoLoEnabled");
                        break;

                    case AlarmFields.Lo:
                        SetChanged("IsLimitLoEnabled");
                        break;

                    case AlarmFields.Hi:
                        SetChanged("IsLimitHiEnabled");
                        break;

                    case AlarmFields.HiHi:
                        SetChanged("IsLimitHiHiEnabled");
                        break;

                    default:
                        SetChanged("IsEnabled");
                        break;
                }

                //Verifica se o alarme foi habilitado
                if (m_bIsEnabled.Value)
                {
                    //Habilita o alarme na tag de acordo com o tipo
                    if ((g_eAlarm == AlarmFields.Hi) && (g_oTag != null) && (!g_oTag.IsLimitAlarmHiEnabled || m_bIsEnabled.ForceChanged))
                    {
                        // Toggling the tag flag off and back on when ForceChanged is set makes the
                        // tag re-run its enable logic even though the flag was already true;
                        // skipping the false step would make the assignment a no-op for a forced
                        // re-enable.
                        if (g_oTag.IsLimitAlarmHiEnabled)
                            g_oTag.IsLimitAlarmHiEnabled = false;

                        g_oTag.IsLimitAlarmHiEnabled = true;
                        // The tag-level flag must be set before this line, because LimitAlarmHi is
                        // only reached through the tag and the Alarm property returns null while
                        // the flag is false.
                        g_oTag.LimitAlarmHi.IsEnabled.ValueBool = true;
                    }
                    else if ((g_eAlarm == AlarmFields.Lo) && (g_oTag != null) && (!g_oTag.IsLimitAlarmLoEnabled || m_bIsEnabled.ForceChanged))
                    {
                        // Same off-then-on toggle as the high alarm: only a forced change on an
                        // already enabled alarm takes this branch, so the tag sees a real
                        // transition.
                        if (g_oTag.IsLimitAlarmLoEnabled)
                            g_oTag.IsLimitAlarmLoEnabled = false;

                        g_oTag.IsLimitAlarmLoEnabled = true;
                        g_oTag.LimitAlarmLo.IsEnabled.ValueBool = true;
                    }
                    else if ((g_eAlarm == AlarmFields.HiHi) && (g_oTag != null) && (!g_oTag.IsLimitAlarmHiHiEnabled || m_bIsEnabled.ForceChanged))
                    {
                        // Same off-then-on toggle for the high-high alarm, taken only when the
                        // alarm is already enabled and ForceChanged is set.
                        if (g_oTag.IsLimitAlarmHiHiEnabled)
                            g_oTag.IsLimitAlarmHiHiEnabled = false;

                        g_oTag.IsLimitAlarmHiHiEnabled = true;
                        g_oTag.LimitAlarmHiHi.IsEnabled.ValueBool = true;
                    }
                    else if ((g_eAlarm == AlarmFields.LoLo) && (g_oTag != null) && (!g_oTag.IsLimitAlarmLoLoEnabled || m_bIsEnabled.ForceChanged))
                    {
                        // Same off-then-on toggle for the low-low alarm, taken only when the alarm
                        // is already enabled and ForceChanged is set.
                        if (g_oTag.IsLimitAlarmLoLoEnabled)
                            g_oTag.IsLimitAlarmLoLoEnabled = false;

                        g_oTag.IsLimitAlarmLoLoEnabled = true;
                        g_oTag.LimitAlarmLoLo.IsEnabled.ValueBool = true;
                    }

                    //Atualiza os objetos
                    InitializeObjects();

                    //Termina a execução do método
                    return;
                }

                //Verifica se o alarme já está desabilitado na tag
                if (g_oTag != null)
                {
                    // If the tag already reports this alarm as disabled, ReleaseObjects and the
                    // tag updates below are skipped. Disabling twice therefore raises no second
                    // round of grid notifications.
                    if ((g_eAlarm == AlarmFields.Hi) && !g_oTag.IsLimitAlarmHiEnabled)
                        return;

                    if ((g_eAlarm == AlarmFields.Lo) && !g_oTag.IsLimitAlarmLoEnabled)
                        return;

                    if ((g_eAlarm == AlarmFields.LoLo) && !g_oTag.IsLimitAlarmLoLoEnabled)
                        return;

                    if ((g_eAlarm == AlarmFields.HiHi) && !g_oTag.IsLimitAlarmHiHiEnabled)
                        return;
                }

                //Desabilita os objetos
                ReleaseObjects();

                //Desabilita o alarme na tag de acordo com o tipo
                if ((g_eAlarm == AlarmFields.Hi) && (g_oTag != null) && g_oTag.LimitAlarmHi.IsEnabled.ValueBool)
                {
                    // The tag flag is cleared before the alarm's own IsEnabled field. From this
                    // point the Alarm property returns null for this type, so anything after it
                    // that reads Alarm sees no alarm.
                    g_oTag.IsLimitAlarmHiEnabled = false;

                    // The condition above has already dereferenced LimitAlarmHi, so this check can
                    // only ever be true when it is reached.
                    if (g_oTag.LimitAlarmHi != null)
                        g_oTag.LimitAlarmHi.IsEnabled.ValueBool = false;
                }
                else if ((g_eAlarm == AlarmFields.Lo) && (g_oTag != null) && g_oTag.LimitAlarmLo.IsEnabled.ValueBool)
                {
                    g_oTag.IsLimitAlarmLoEnabled = false;

                    if (g_oTag.LimitAlarmLo != null)
                        g_oTag.LimitAlarmLo.IsEnabled.ValueBool = false;
                }
                else if ((g_eAlarm == AlarmFields.HiHi) && (g_oTag != null) && g_oTag.LimitAlarmHiHi.IsEnabled.ValueBool)
                {
                    g_oTag.IsLimitAlarmHiHiEnabled = false;

                    if (g_oTag.LimitAlarmHiHi != null)
                        g_oTag.LimitAlarmHiHi.IsEnabled.ValueBool = false;
                }
                else if ((g_eAlarm == AlarmFields.LoLo) && (g_oTag != null) && g_oTag.LimitAlarmLoLo.IsEnabled.ValueBool)
                {
                    g_oTag.IsLimitAlarmLoLoEnabled = false;

                    if (g_oTag.LimitAlarmLoLo != null)
                        g_oTag.LimitAlarmLoLo.IsEnabled.ValueBool = false;
                }
            }
            //Verifica se o limite foi alterado
            else if (sender == m_dLimit)
            {
                //Sinaliza a alteração do limite
                switch (g_eAlarm)
                {
                    // This reports only the limit column. Reporting the message and priority
                    // columns as well would refresh cells that did not change.
                    case AlarmFields.LoLo:
                        SetChanged("LimitLoLo");
                        break;

                    case AlarmFields.Lo:
                        SetChanged("LimitLo");
                        break;

                    case AlarmFields.Hi:
                        SetChanged("LimitHi");
                        break;

                    case AlarmFields.HiHi:
                        SetChanged("LimitHiHi");
                        break;

                    default:
                        SetChanged("Limit");
                        break;
                }

                //Atualiza o limite do alarme
                if (Alarm != null)
                    Alarm.Limit.Value = m_dLimit.Text;
            }
            //Verifica se a prioridade foi alterada
            else if (sender == m_nPriority)
            {
                //Sinaliza a alteração da prioridade
                switch (g_eAlarm)
                {
                    // This reports only the priority column for the current alarm type.
                    case AlarmFields.LoLo:
                        SetChanged("LimitLoLoPriority");
                        break;

                    case AlarmFields.Lo:
                        SetChanged("LimitLoPriority");
                        break;

                    case AlarmFields.Hi:
                        SetChanged("LimitHiPriority");
                        break;

                    case AlarmFields.HiHi:
                        SetChanged("LimitHiHiPriority");
                        break;

                    default:
                        SetChanged("Priority");
                        break;
                }

                //Atualiza a prioridade do alarme
                if (Alarm != null)
                    Alarm.Priority.ValueInt = m_nPriority.Value;
            }
            //Verifica se a mensagem foi alterada
            else if (sender == m_sMessage)
            {
                //Sinaliza a alteração da mensagem
                switch (g_eAlarm)
                {
                    // This reports only the message column for the current alarm type.
                    case AlarmFields.LoLo:
                        SetChanged("LimitLoLoMessage");
                        break;

                    case AlarmFields.Lo:
                        SetChanged("LimitLoMessage");
                        break;

                    case AlarmFields.Hi:
                        SetChanged("LimitHiMessage");
                        break;

                    case AlarmFields.HiHi:
                        SetChanged("LimitHiHiMessage");
                        break;

                    default:
                        SetChanged("Message");
                        break;
                }

                //Atualiza a mensagem do alarme
                if (Alarm != null)
                    Alarm.Message.ValueString = m_sMessage.Text;
            }
        }

        /// <summary>
        /// Quando os dados dos alarmes são modificados
        /// </summary>
        /// <param name="oAlarm">Alarme modificado</param>
        /// <returns>Status da alteração</returns>
        private bool OnChange(AbstractAlarm oAlarm, string sPropertyName, object sValue)
        {
            //Faz a alteração de acordo com a propriedades
            switch (sPropertyName)
            {
                case "Priority":

                    // The priority arrives as an object, so Convert.ToInt32 is used. A null or
                    // non-numeric value throws here instead of being ignored.
                    m_nPriority.Value = Convert.ToInt32(sValue);

                    break;

                case "Message":

                    //Atualiza a mensagem da target
                    m_sMessage.Text = sValue.ToString();

                    //Termina a execução do método
                    break;

                // Property names other than Priority and Message, including Limit and IsEnabled,
                // are accepted without being mirrored. Those two are kept in step through
                // OnPropertiesChangeTarget instead.
                default:
                    //Termina a execução do método
                    return true;
            }

            //Termina a execução do método
            return true;
        }

        /// <summary>
        /// Faz as alterações quando as propriedades do alarme são atualizadas
        /// </summary>
        /// <param name="oProperty">Propriedade atualizada</param>
        /// <param name="nIndex">Indice da propriedade</param>
        /// <param name="oValue">Novo valor</param>
        /// <returns>Dados podem ser atualizados</returns>
        private bool OnPropertiesChangeTarget(ITagProperty oProperty, int nIndex, object oValue)
        {
            //Verifica se o novo valor está em branco
            if (oValue == null)
                //Termina a execução do método
                return true;

            //Verifica se o alarme está habilitado na tag
            if (Alarm == null)
                //Termina a execução do método
                return true;

            //Verifica se os dados mudaram
            if (oProperty == Alarm.IsEnabled)
            {
                //Atualiza os valores
                m_bIsEnabled.Value = Convert.ToBoolean(oValue);
            }

            else if (oProperty == Alarm.Limit)
            {
                //Ignora valores percentuais
                if (oValue.ToString().Contains("%"))
                {
                    //Termina a execução do método
                    return true;
                }

                //Atualiza os valores
                m_dLimit.Text = oValue.ToString();
            }

            else if (oProperty == Alarm.Message)
            {
                //Atualiza os valores
                this.m_sMessage.Text = oValue.ToString();
            }

            else if (oProperty == Alarm.Priority)
            {
                //Atualiza os valores
                this.m_nPriority.Value = Convert.ToInt32(oValue);
            }

            //Termina a execução do método
            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Obtém o alarme que esta sendo configurado
        /// </summary>
        protected ILimitAlarm Alarm
        {
            // This returns null whenever the tag's enabled flag for this type is false, even
            // though the tag may still hold the alarm object. Callers must check for null after
            // every toggle.
            get
            {
                //Verifica se o objeto que recebe o alarme foi criado
                if (g_oTag == null)
                    //Termina a execução do método
                    return null;

                //Verifica o tipo de alarme
                switch (g_eAlarm)
                {
                    case AlarmFields.Lo:

                        //Verifica se o alarme está habilitado
                        if (g_oTag.IsLimitAlarmLoEnabled)
                            //Retorna o resultado
                            return g_oTag.LimitAlarmLo;

                        //Termina a execução do método
                        return null;

                    case AlarmFields.LoLo:

                        //Verifica se o alarme está habilitado
                        if (g_oTag.IsLimitAlarmLoLoEnabled)
                            //Retorna o resultado
                            return g_oTag.LimitAlarmLoLo;

                        //Termina a execução do método
                        return null;

                    case AlarmFields.Hi:

                        //Verifica se o alarme está habilitado
                        if (g_oTag.IsLimitAlarmHiEnabled)
                            //Retorna o resultado
                            return g_oTag.LimitAlarmHi;

                        //Termina a execução do método
                        return null;

                    case AlarmFields.HiHi:

                        //Verifica se o alarme está habilitado
                        if (g_oTag.IsLimitAlarmHiHiEnabled)
                            //Retorna o resultado
                            return g_oTag.LimitAlarmHiHi;

                        //Termina a execução do método
                        return null;

                    // Any other AlarmFields value, including the default left by the parameterless
                    // constructor, yields no alarm.
                    default:

                        //Termina a execução do método
                        return null;
                }
            }
        }

        /// <summary>
        /// Obtém a tag que contém o alarme
        /// </summary>
        protected ITagNumeric Tag
        {
            get
            {
                //Retorna o resultado
                return g_oTag;
            }
        }

        /// <summary>
        /// Retorna o conteúdo da propriedade como texto
        /// Não faz nada.
        /// </summary>
        [Browsable(false)] // Esconde o item da tela
        public string LayoutValue
        {
            // This property always returns null, and any value assigned to it is discarded.
            get
            {
                //Retorna o resultado
                return null;
            }
            // The setter is intentionally empty, so assigning LayoutValue has no effect.
            set { }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Variável que armazena a função que modifica as propriedades
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sinaliza que a informação foi modificada
        /// </summary>
        /// <param name="strProp">Nome da propriedade que foi alterada</param>
        protected void SetChanged(string strProp)
        {
            //Verifica se a variável não está vazia
            if (PropertyChanged != null)
                //Dispara o evento
                PropertyChanged(this, new PropertyChangedEventArgs(strProp));
        }

        /// <summary>
        /// Registra um método para receber atualizações de mudança de propriedade.
        /// </summary>
        /// <param name="cHandler">Manipulador que executa as ações</param>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler cHandler)
        {
            //Verifica se o manipulador está vazio
            if (this.PropertyChanged == null)
                //Adiciona o evento ao manipulador
                PropertyChanged += cHandler;

            //Caso contrario
            else
            {
                //Cancela o evento
                UnregisterOnPropertyChanged(cHandler);

                //Adiciona o evento ao manipulador
                this.PropertyChanged += cHandler;
            }
        }

        /// <summary>
        /// Remove o registro do método especificado para receber atualizações de mudança de propriedade.
        /// </summary>
        /// <param name="cHandler">Manipulador que executa as ações</param>
        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler cHandler)
        {
            //Verifica se o manipulador é válido
            if (PropertyChanged == null)
                //Termina a execução do método
                return;

            //Percorrem os métodos do manipulador
            foreach (Delegate oInvoker in PropertyChanged.GetInvocationList())
            {
                //Verifica se o metodo é o solicitado
                if (oInvoker.Method == cHandler.Method)
                {
                    //Cancela o registro do metodo no manipulador
                    PropertyChanged -= (PropertyChangedEventHandler)oInvoker;
                }
            }
        }

        /// <summary>
        /// Variável que armazena o evento que indica o inicion da alteração das propriedades
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Sinaliza que a informação será modificada
        /// </summary>
        /// <param name="strProp">Nome da propriedade que foi alterada</param>
        protected void SetChanging(string strProp)
        {
            //Verifica se a variável não está vazia
            if (PropertyChanging != null)
                //Dispara o evento
                PropertyChanging(this, new PropertyChangingEventArgs(strProp));
        }

        /// <summary>
        /// Registra um método para receber atualizações de mudança de propriedade.
        /// </summary>
        /// <param name="cHandler">Manipulador que executa as ações</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler cHandler)
        {
            //Verifica se o manipulador possui métodos registrados
            if (PropertyChanging != null)
            {
                //Percorrem os métodos do manipulador
                foreach (Delegate oInvoker in PropertyChanging.GetInvocationList())
                {
                    //Verifica se o metodo é o mesmo
                    if (oInvoker.Method == cHandler.Method)
                    {
                        //Cancela o registro do metodo no manipulador
                        PropertyChanging -= (PropertyChangingEventHandler)oInvoker;
                    }
                }
            }

            //Adiciona o evento ao manipulador
            PropertyChanging += cHandler;
        }

        /// <summary>
        /// Remove o registro do método especificado para receber atualizações de mudança de propriedade.
        /// </summary>
        /// <param name="cHandler">Manipulador que executa as ações</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler cHandler)
        {
            //Verifica se o manipulador é válido
            if (PropertyChanging == null)
                //Termina a execução do método
                return;

            //Percorre todos os métodos do manipulador
            foreach (Delegate oInvoker in PropertyChanging.GetInvocationList())
            {
                //Verifica se o metodo é o solicitado
                if (oInvoker.Method == cHandler.Method)
                {
                    //Cancela o registro do metodo no manipulador
                    PropertyChanging -= (PropertyChangingEventHandler)oInvoker;
                }
            }
        }
        #endregion

        /// <summary>
        /// Clona o objeto atual
        /// </summary>
        /// <returns>Retorna uma cópia do objeto atual</returns>
        public object Clone()
        {
            //Cria um objeto para receber os valores
            //Chama o construtor da classe
            TPropertyLimitAlarm oResult = Activator.CreateInstance(this.GetType()) as TPropertyLimitAlarm;
            // g_oTag is not copied, so the clone has no tag. Its Alarm returns null, and it never
            // writes to a tag.
            oResult.g_eAlarm = this.g_eAlarm;
            // The clone receives new field objects, but the handlers wired by the constructor stay
            // attached to the fields it created, not to these replacements. The copied fields do
            // not notify the clone's grid.
            oResult.m_bIsEnabled = this.m_bIsEnabled.Clone() as PropBool;
            oResult.m_dLimit = this.m_dLimit.Clone() as PropEditEnabled;
            oResult.m_sMessage = this.m_sMessage.Clone() as PropEditEnabled;
            oResult.m_nPriority = this.m_nPriority.Clone() as PropEditIntEnabled;

            //Retorna o resultado
            return oResult;
        }

        /// <summary>
        /// Compara a intancia atual com outro objeto do mesmo tipo
        /// </summary>
        /// <param name="obj">Objeto a ser comparado</param>
        /// <returns>Se é igual ou diferente</returns>
        public int CompareTo(object obj)
        {
            //Variável que armazena o objeto a ser comparado
            TPropertyLimitAlarm oTmp = obj as TPropertyLimitAlarm;

            //Verifica o último elemento a ser comparado
            if (oTmp != null)
            {
                //Verifica se a instancia é igual
                if (oTmp.g_eAlarm.CompareTo(g_eAlarm) == 0)
                {
                    //Verifica se o primeiro valor é igual
                    if (oTmp.m_bIsEnabled.CompareTo(m_bIsEnabled) == 0)
                    {
                        //Verifica se o segundo valor é igual
                        if (oTmp.m_dLimit.CompareTo(m_dLimit) == 0)
                        {
                            //Verifica se o terceiro valor é igual
                            if (oTmp.m_sMessage.CompareTo(m_sMessage) == 0)
                            {
                                //Verifica se o quarto valor é igual
                                if (oTmp.m_nPriority.CompareTo(m_nPriority) == 0)
                                {
                                    //Termina a execução do método com sucesso
                                    return 0;
                                }
                            }
                        }
                    }
                }
            }

            //Termina a execução do método com falha
            return 1;
        }

        /// <summary>
        /// Modifica o valor limite
        /// Implementação nesta classe está vazia
        /// </summary>
        /// <param name="newValue">Novo valor</param>
        /// <param name="propertyName">Propriedade a ser modificada</param>
        public virtual void SetValue(object newValue, string propertyName)
        {
        }

        /// <summary>
        /// Variável que indica se a propriedade é comparável
        /// </summary>
        private bool g_bIsCommonPropertyEqual = true;

        /// <summary>
        /// Variável que indica se a propriedade é comparável
        /// </summary>
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            // This getter returns the stored comparison flag without further checks.
            get
            {
                //Retorna o resultado
                return g_bIsCommonPropertyEqual;
            }
            // An unchanged value returns early, so PropertyChanged fires only on a real change.
            // UpdateDataGrid ignores this property name.
            set
            {
                //Verifica se os valores são iguais
                if (value == g_bIsCommonPropertyEqual)
                    //Termina a execução do método
                    return;

                //Atualiza o valor
                g_bIsCommonPropertyEqual = value;

                //Sinaliza a alteração
                SetChanged("IsCommonPropertyEqual");
            }
        }

        /// <summary>
        /// Variável que armazena se a propriedade é um exemplo de propriedade comum
        /// </summary>
        private bool g_bIsSampleProperty;

        /// <summary>
        /// Variável que armazena se a propriedade é um exemplo de propriedade comum
        /// </summary>
        [Browsable(false)]
        public virtual bool IsSampleProperty
        {
            // This getter returns the stored flag as is.
            get
            {
                //Retorna o resultado
                return g_bIsSampleProperty;
            }
            // The setter raises no change notification, unlike IsCommonPropertyEqual.
            set
            {
                //Atualiza o valor
                g_bIsSampleProperty = value;
            }
        }

        /// <summary>
        /// Função a ser utilizada quando há mais de uma propriedade selecionada para exibição no datagrid
        /// </summary>
        /// <returns>Retorna os nomes das propriedades que podem ser habilitadas</returns>
        public virtual List<string> GetPropertiesNamesToEnabled()
        {
            //Obtém todas as propriedades do tipo IEnabledProperties ou que o implementam
            return GetType().GetProperties().Cast<System.Reflection.PropertyInfo>().Where(oProperty =>
                oProperty.PropertyType.Equals(typeof(Editors.PropertyObjects.IEnabledProperties))
                || oProperty.PropertyType.GetInterfaces().Contains(typeof(Editors.PropertyObjects.IEnabledProperties))
            ).Select(oProperty => oProperty.Name).ToList<string>();
        }

        /// <summary>
        /// Função a ser utilizada quando há mais de uma propriedade selecionada para exibição no datagrid
        /// </summary>
        /// <returns>Retorna o nome da propriedade booliana se somente uma propriedade booliana existir, vazio caso contrário</returns>
        public virtual string GetIsEnabledPropertyName()
        {
            //Obtém todas as propriedades boolianas
            List<String> listResult = GetType().GetProperties().Cast<System.Reflection.PropertyInfo>().Where(oProperty =>
                oProperty.PropertyType == typeof(PropBool)
            ).Select(oProperty => oProperty.Name).ToList<string>();

            //Verifica se somente uma propriedade booliana existe
            return listResult.Count == 1 ? listResult[0] : "";
        }

        /// <summary>
        /// Verifica se as propriedades do alarme estão habilitadas para edição
        /// </summary>
        [Browsable(false)]
        public bool IsEnabled
        {
            // This reads the editing state directly from m_bIsEnabled.
            get
            {
                //Retorna o resultado
                return m_bIsEnabled.Value;
            }
            // Assigning Value on m_bIsEnabled can fire UpdateDataGrid, which writes the change to
            // the tag. The editor states set below then mirror the same flag.
            set
            {
                //Atualiza o valor
                m_bIsEnabled.Value = value;

                //Verifica se a propriedade está ativada
                if (m_bIsEnabled.Value)
                {
                    //Habilita a edição
                    m_dLimit.IsEnabled = true;

                    //Habilita a edição
                    m_nPriority.IsEnabled = true;

                    //Habilita a edição
                    m_sMessage.IsEnabled = true;
                }

                //Caso contrario
                else
                {
                    //Desabilita a edição
                    m_dLimit.IsEnabled = false;

                    //Desabilita a edição
                    m_nPriority.IsEnabled = false;

                    //Desabilita a edição
                    m_sMessage.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Dispose implementation
        /// </summary>
        public virtual void Dispose()
        {
            //Destroi os objetos
            Dispose(true);

            //Retira o objeto da pilha de limpeze do objeto
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Variável que indica se os objetos foram limpos da memória do
        /// aplicativo
        /// </summary>
        private bool g_bDispose = false;

        /// <summary>
        /// Dispose implementation
        /// </summary>
        /// <param name="disposing">Identifica que é um destrutor</param>
        protected virtual void Dispose(bool disposing)
        {
            //Verifica se os objetos foram limpos
            if (g_bDispose)
                //Termina a execução do método
                return;

            //Verifica se o objeto não está vazio
            if (disposing)
            {
                //Remove a referência do objeto
                ((INotifyPropertyChanged)m_dLimit).PropertyChanged -= UpdateDataGrid;

                //Remove a referência do objeto
                m_nPriority.UnregisterOnPropertyChanged(UpdateDataGrid);

                //Remove a referência do objeto
                m_sMessage.UnregisterOnPropertyChanged(UpdateDataGrid);

                //Obtém o alarme da tag, mesmo que esteja desabilitado
                ILimitAlarm oAlarm = GetTagAlarm();

                //Verifica se o objeto É válido
                if (oAlarm != null)
                {
                    //Remove a configuração do objeto
                    oAlarm.IsEnabled.UnregisterOnChanging(OnPropertiesChangeTarget);

                    //Remove a configuração do objeto
                    oAlarm.Limit.UnregisterOnChanging(OnPropertiesChangeTarget);

                    //Remove a configuração do objeto
                    oAlarm.Priority.UnregisterOnChanging(OnPropertiesChangeTarget);

                    //Remove a configuração do objeto
                    oAlarm.Message.UnregisterOnChanging(OnPropertiesChangeTarget);

                    //Remove a configuração do objeto
                    oAlarm.UnregisterOnChanged(OnChange);
                }

                //Limpa os objetos
                m_bIsEnabled.Dispose();
                // After disposal the fields are null. Any later access to IsEnabled, Clone or
                // CompareTo throws; a second Dispose call returns early because of g_bDispose.
                m_bIsEnabled = null;

                //Limpa os objetos
                m_nPriority.Dispose();
                // The priority field is released and set to null after its handler has been
                // removed above.
                m_nPriority = null;

                //Limpa os objetos
                m_sMessage.Dispose();
                // The message field is released and set to null after its handler has been removed
                // above.
                m_sMessage = null;

                //Limpa os objetos
                m_dLimit.Dispose();
                // The limit field is released last. Its handler was removed at the start of this
                // block, so disposing it notifies nothing here.
                m_dLimit = null;
            }

            //Atualiza a variável
            g_bDispose = true;
        }

        /// <summary>
        /// Obtém o alarme da tag de acordo com o tipo, independente do status
        /// </summary>
        private ILimitAlarm GetTagAlarm()
        {
            if (g_oTag == null)
                return null;

            switch (g_eAlarm)
            {
                case AlarmFields.Lo:
                    return g_oTag.LimitAlarmLo;
                case AlarmFields.LoLo:
                    return g_oTag.LimitAlarmLoLo;
                case AlarmFields.Hi:
                    return g_oTag.LimitAlarmHi;
                case AlarmFields.HiHi:
                    return g_oTag.LimitAlarmHiHi;
                default:
                    return null;
            }
        }
        #endregion
    }
}
