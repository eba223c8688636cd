/*
 * Routes the button's property-change notifications to HandleSourcePropertyChanged: at runtime the
 * call is queued on the element's WPF dispatcher, otherwise it runs at once on the caller's
 * thread.
 */
using System;

using ConfigSuite.AttributeHelper;
using ConfigSuite.RuntimeConfiguration;

using Graphics.Objects.Properties;

using Kernel;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// Элемент отображения кнопки
    /// </summary>
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, Kernel.Helpers.IExpandProperty, IScriptSetText
    {
        /// <summary>
        /// Обрабатывает изменение свойств
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        protected override void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Program.IsRuntime)
            {
                var dispatcher = (System.Windows.Threading.Dispatcher)DispatcherObject;
                // With no dispatcher at runtime, the notification is dropped rather than handled
                // inline.
                if (dispatcher == null)
                    return;

                // BeginInvoke returns at once, so handling happens later on the dispatcher thread.
                dispatcher.BeginInvoke(new Action(() =>
                {
                    HandleSourcePropertyChanged(obj, e);
                }));
                return;
            }

            HandleSourcePropertyChanged(obj, e);
        }
    }
}
