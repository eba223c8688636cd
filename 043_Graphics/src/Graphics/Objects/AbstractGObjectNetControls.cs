using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Forms.Integration;

namespace Graphics.Objects
{
    /// <summary>
    /// Scene object whose visual is a WindowsFormsHost; the host is created lazily once and
    /// released with the object.
    /// </summary>
    [DataContract(Namespace = "Graphics.Objects")]
    public abstract class AbstractGObjectNetControls : AbstractGObjectWithoutAction
    {
        /// <summary>
        /// Хост для Net-элемента управления.
        /// </summary>
        public WindowsFormsHost host;

        /// <summary>
        /// Создаёт компонент WindowsFormsHost.
        /// </summary>
        /// <returns>WindowsFormsHost.</returns>
        protected override FrameworkElement CreateComponent() => disposed ? null : Host ?? (Host = new ());

        /// <summary>
        /// Хост для Net-элемента управления.
        /// </summary>
        [Browsable(false)]
        public virtual WindowsFormsHost Host 
        { 
            get => host; 
            set => host = value; 
        }
        
        /// <summary>
        /// Освобождает ресурсы, занятые компонентом.
        /// </summary>
        /// <param name="disposing">Признак освобождения компонента.</param>
        protected override void Dispose(bool disposing)
        {
            // Makes a repeated Dispose a no-op, so the host and base cleanup run only once.
            if (disposed) return;

            if (disposing)
            {
                // Host is freed before base cleanup; nulling it makes CreateComponent build no
                // stale host, and it returns null after disposal anyway.
                if (host != null)
                {
                    host.Dispose();
                    host = null;
                }
            }

            base.Dispose(disposing);
            // Set after base cleanup so the base call still sees an undisposed object.
            disposed = true;
        }
    }
}
