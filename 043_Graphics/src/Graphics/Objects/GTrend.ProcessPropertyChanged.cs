    /*
     * Wires a trend object to change notifications from its trend definitions, brushes, brush
     * expressions, decimal setting and shown settings, and passes each change on to
     * OnChildPropertyChanged. SetNotificationChange registers ProcessPropertyChanged on these
     * sources, adds PropertyChanging handlers only at design time when the object is not
     * subscribed, and turns the AcceptExpression hook on or off. ProcessPropertyChanged forwards
     * changes directly outside runtime and through a dispatcher at runtime.
     */
    #region Using Directives

    using System.ComponentModel;
    using ConfigSuite.RuntimeConfiguration;
    using Kernel.Logic;

    #endregion
    namespace Graphics.Objects {
      using Graphics.Objects.Properties;

      /// <summary>
    /// Class that hosts all trend objects
    /// </summary>
    public partial class GTrend : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals {
				#region Public Methods

				public override bool SetNotificationChange() {
					base.SetNotificationChange();

					// While the application is being validated no handlers are attached, but the
					// brush notification and AcceptExpression steps below still run.
					if ( !LogicalCompiler.ValidatingApplication )
					{
						trendDefinitions.RegisterOnPropertyChanged( ProcessPropertyChanged );
						// PropertyChanging handlers are added only when neither subscribed nor at
						// runtime, and the same test guards the brush group below.
						if ( !IsSubscribed && !Program.IsRuntime )
						{
							trendDefinitions.RegisterOnPropertyChanging( ProcessPropertyChanging );
						}

						suiteTrend.trendObject.RegisterOnPropertyChanged( ProcessPropertyChanged );

						backgroundBrush.RegisterOnPropertyChanged( ProcessPropertyChanged );
						backgroundBrush.Expression.RegisterOnPropertyChanged( ProcessPropertyChanged );

						plotAreaBrush.RegisterOnPropertyChanged( ProcessPropertyChanged );
						plotAreaBrush.Expression.RegisterOnPropertyChanged( ProcessPropertyChanged );

						numberOfDecimals.RegisterOnPropertyChanged( ProcessPropertyChanged );

						trendShownSettings.SetNotificationChanges( true );
						trendShownSettings.RegisterOnPropertyChanged( ProcessPropertyChanged );

						if ( !IsSubscribed && !Program.IsRuntime )
						{
							backgroundBrush.RegisterOnPropertyChanging( ProcessPropertyChanging );
							backgroundBrush.Expression.RegisterOnPropertyChanging( ProcessPropertyChanging );

							plotAreaBrush.RegisterOnPropertyChanging( ProcessPropertyChanging );
							plotAreaBrush.Expression.RegisterOnPropertyChanging( ProcessPropertyChanging );

							numberOfDecimals.RegisterOnPropertyChanging( ProcessPropertyChanging );

							trendShownSettings.RegisterOnPropertyChanging( ProcessPropertyChanging );
						}
					}

					// Brush notifications follow IsSubscribed, so they are on for a subscribed
					// trend and off otherwise.
					backgroundBrush.SetNotificationChanges( IsSubscribed );
					plotAreaBrush.SetNotificationChanges( IsSubscribed );

					// The AcceptExpression hook stays attached only when the object is neither
					// subscribed nor at runtime.
					if ( IsSubscribed || Program.IsRuntime )
					{
						backgroundBrush.Expression.UnregisterOnAcceptExpressionValueEvent( AcceptExpression );
						plotAreaBrush.Expression.UnregisterOnAcceptExpressionValueEvent( AcceptExpression );
					}
					else
					{
						backgroundBrush.Expression.RegisterOnAcceptExpressionValueEvent( AcceptExpression );
						plotAreaBrush.Expression.RegisterOnAcceptExpressionValueEvent( AcceptExpression );
					}

					return true;
				}
				
				protected override void ProcessPropertyChanged( object obj, PropertyChangedEventArgs e ) {
					if ( !Program.IsRuntime )
					{
						OnChildPropertyChanged( obj, e );
						return;
					}
					// At runtime the change is queued with BeginInvoke, so it runs later on the
					// dispatcher's thread rather than on the thread that raised it.
					var dispatcher = (System.Windows.Threading.Dispatcher)DispatcherObject;
					if ( dispatcher != null )
						dispatcher.BeginInvoke( new System.Action( () => OnChildPropertyChanged( obj, e ) ) );
				}

				#endregion
			}
    }
