using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers.Converters;

namespace Graphics.Objects.ChartObjects
{
    [DataContract(Name = "GBarGraph", Namespace = "Graphics.Objects.ChartObjects")]
    [AttributeDisplayName("DisplayName_GBarGraph")]
    public partial class GBarGraph : GAbstractGraph
    {
        #region State
        /// <summary>
        /// Dispatcher da thread que esta atualizando o grafico
        /// e todas as suas propriedades
        /// </summary>
        private Dispatcher dispatcher = null;

        /// <summary>
        /// Source do token de cancelamento
        /// </summary>
        private CancellationTokenSource cancellationSource = null;

        /// <summary>
        /// Token de cancelamento do processo
        /// </summary>
        private CancellationToken cancellationToken = default(CancellationToken);

        /// <summary>
        /// Indica se o processo de reload foi iniciado
        /// </summary>
        private bool isReloadStarted = false;

        /// <summary>
        /// Lista temporaria das series
        /// </summary>
        private List<DataPointSeries> seriesList = null;
        #endregion

        #region Converters

        /// <summary>
        /// Converter padrao
        /// </summary>
        private ExponentialToDoubleConverter exponentialConverter = null;

        #endregion

        [BrowsableAttribute(false)]
        public override string NamePrefix
        {
            get { return StringTable.GBarGraph_NamePrefix; }
        }

        #region Graph theme
        static private GBarGraph instance = null;
        #endregion Graph theme

        /// <summary>
        /// Carrega os dados para a edicao do objeto grafico
        /// </summary>
        protected override void LoadComponentData()
        {
            if (CheckViability())
            {
                base.LoadComponentData();

                // The chart type index is fixed to 3 each time the data loads, whatever the saved
                // value was.
                Config.ChartType.SelectedIndex = 3;

                // At runtime a subscribed chart starts the background reload, and an unsubscribed
                // one stops any reload still running.
                if (RuntimeConfiguration.Program.IsRuntime)
                {
                    if (base.IsSubscribed)
                    {
                        #region InitChart
                        InitReloadChart();
                        #endregion
                    }
                    else
                    {
                        FinalizeReloadChart();
                    }
                }
                else if (LogicalCompiler.ValidatingApplication == false)
                {
                    #region Update Preview
                    UpdatePreview();
                    #endregion

                    SetLegendItemStyle();

                    /// Ativando a notificacao de mudanca para todas as 
                    /// propriedades do grafico
                    SetNotificationChanges();
                }

                // The series style is refreshed both at runtime and in the designer, but never
                // while the application is being validated.
                if (LogicalCompiler.ValidatingApplication == false)
                {
                    updateSeriesStyle();
                }
            }
        }

        /// <summary>
        /// Inicializa as variaveis de estado para
        /// processo de reload...
        /// </summary>
        protected override void InitReloadChart()
        {
            // A new background process starts only when none is running or the previous one was
            // cancelled, so repeated calls never launch a second loop.
            if ((cancellationSource == null) || (cancellationSource.IsCancellationRequested))
            {
                isReloadStarted = true;

                // The series are prepared here, off the final rendering step, and consumed later
                // by AddSeriesToChart, which sets the list back to null.
                seriesList = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);

                /// Thread atual do object dispatcher para que o 
                /// o bloco de finalizacao possa detectar a chamada externa de 
                /// cancelamento incondicional do processo...
                dispatcher = Dispatcher.CurrentDispatcher;

                cancellationSource = new CancellationTokenSource();

                cancellationToken = cancellationSource.Token;

                /// Lancando o processo em uma nova thread...
                Task.Run(() => ReleaseResources(), cancellationToken);
            }
        }

        /// <summary>
        /// Finaliza o processo de reload...
        /// </summary>
        protected override void FinalizeReloadChart()
        {
            if (cancellationSource != null)
            {
                // Cancelling does not clear the source here; the background loop clears it when it
                // sees the cancellation.
                cancellationSource.Cancel();

                // With the dispatcher cleared, the loop stops queuing work on the interface thread
                // even before it notices the cancellation.
                dispatcher = null;
            }
        }

        /// <summary>
        /// Retorna o tipo do wrapper associado ao grafico
        /// </summary>
        /// <returns>Tipo do wrapper</returns>
        public override Type getScriptWrapper()
        {
            return typeof(IGridChart);
        }

        /// <summary>
        /// Cria a instancia do wrapper para ser retornada como parte
        /// do closure da classe pai em tempo de execucao
        /// </summary>
        /// <returns>Instancia do wrapper associada ao grafico</returns>
        public override IAbstractGObject getScriptWrapperObject()
        {
            return new ScriptGridChart(this);
        }

        /// <summary>
        /// Atualiza as series do grafico
        /// </summary>
        public override void UpdateSeries()
        {
            seriesList = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);
        }

        /// <summary>
        /// Monitora o processo em segundo plano e encaminha
        /// periodicamente o trabalho ao thread de renderizacao
        /// ate que o processo seja cancelado
        /// </summary>
        private void MonitorDispatcherThread()
        {
            while (true)
            {
                try
                {
                    /// Aborta o processo de rendering pendente, como no caso de
                    /// fechar a janela no designer
                    if (RuntimeConfiguration.Program.AbortAllGraphicsThreads == true)
                    {
                        return;
                    }

                    // Cancellation is checked before the sleep, so after FinalizeReloadChart at
                    // most one more request may still be queued before the loop ends.
                    cancellationToken.ThrowIfCancellationRequested();

                    // The loop has no other delay, so this sleep sets the pace: one
                    // AcquireReloadMutex request is queued on the interface thread every half
                    // second until cancellation.
                    Thread.Sleep(500);

                    // The field is read once into a local because FinalizeReloadChart may set it
                    // to null from another thread between the check and the call.
                    Dispatcher currentDispatcher = dispatcher;

                    if (currentDispatcher != null)
                    {
                        currentDispatcher.BeginInvoke(new Action(AcquireReloadMutex));
                    }
                }
                catch (OperationCanceledException)
                {
                    // Clearing the source lets the next InitReloadChart start a new reload, since
                    // it only starts when the source is null or already cancelled.
                    cancellationSource = null;
                    break;
                }
            }
        }

        /// <summary>
        /// Adiciona as series ao grafico
        /// </summary>
        private void AddSeriesToChart()
        {
            #region Series
            // The list is null after a previous AddSeriesToChart call, so the series are rebuilt
            // from the configuration in that case.
            if (seriesList == null)
            {
                seriesList = Config.GetSeries(Config.SubType.SelectedIndex, NumberOfDecimals.Value);
            }

            // Clearing first keeps a reload from stacking a second copy of each series on the
            // chart.
            _chart.Series.Clear();

            foreach (DataPointSingleSeriesWithAxes item in seriesList)
            {
                // The handler is attached before the series joins the chart, so its Loaded event
                // can still adjust the axes.
                item.Loaded += OnSeriesLoaded;

                AddSeries(item);
            }
            #endregion

            #region Title
            /// Eh necessario atualizar o titulo do gráfico porque como se trata de uma thread 
            /// diferente o binding do titulo com o componente nao funciona
            UpdateTitle();
            #endregion

            // For a black axis the legend style is applied at once; any other colour is applied
            // after a short delay through OnAxisColorUpdated.
            if (Config.AxisColor.SelectedBrush.Equals(Brushes.Black))
            {
                SetLegendItemStyle();
            }
            else
            {
                Task.Delay(100).ContinueWith(OnAxisColorUpdated);
            }

            SetNotificationChanges();

            // Clearing the list makes the next call fetch the current series again instead of
            // reusing these already-attached objects.
            seriesList = null;
        }

        #region Thread Control
        /// <summary>
        /// Chamado quando uma serie do grafico e carregada,
        /// para revisar toda a escala de visibilidade dos valores...
        /// </summary>
        /// <param name="sender"> Serie de origem </param>
        /// <param name="e"> Neste caso, esse paramento não tem nenhuma utilidade</param>
        private void OnSeriesLoaded(object sender, RoutedEventArgs e)
        {
            UpdateLanguageChanged();

            updateRoundValues();

            updateGridLinesVisibility();

            #region Range label
            // Only bar-type series on a linear axis get their range adjusted; other senders leave
            // the axes as they are.
            if ((sender is BarSeries) && ((sender as BarSeries).ActualDependentRangeAxis is LinearAxis))
            {
                // Subtype 0 uses the bar range update, and every other subtype rescales the axes.
                if (Config.SubType.SelectedIndex == 0)
                {
                    (((sender as BarSeries).ActualDependentRangeAxis) as NumericAxis).ExtendRangeToOrigin = true;

                    UpdateBarAxisRange();
                }
                else
                {
                    (((sender as BarSeries).ActualDependentRangeAxis) as NumericAxis).ExtendRangeToOrigin = true;

                    ScaleChartAxes();
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Ativa a mudanca de notificacao de propriedades do grafico
        /// </summary>
        public void SetNotificationChanges()
        {
            // Changing notifications, which are used for editing, are registered only in the
            // designer and only when the chart is not subscribed.
            if ((base.IsSubscribed == false) && (RuntimeConfiguration.Program.IsRuntime == false))
            {
                Config.ChartType.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Size.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Name.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Config.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Config.Series.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // Changed notifications are always registered, in both the designer and the runtime.
            Config.ChartType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Size.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Name.RegisterOnPropertyChanged(ProcessPropertyChanged);
            Config.RegisterOnPropertyChanged(ProcessPropertyChanged);

            #region Config Series
            Config.Series.RegisterOnCollectionChanged(Series_CollectionChanged);
            #endregion
        }

        /// <summary>
        /// Tratador do evento causado apos mudanca na 
        /// colecao de series
        /// </summary>
        /// <param name="sender"> Origem </param>
        /// <param name="e"> Parametros do evento </param>
        public void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the series collection marks the Series property as changed so it can
            // be saved.
            SetChanged("Series");
        }

        private void AddSeries(DataPointSingleSeriesWithAxes series)
        {
            _chart.Series.Add(series);
        }

        /// <summary>
        /// Nova implementacao da copia de graficos
        /// </summary>
        public override object Clone()
        {
            return base.Clone();
        }
    }
}
