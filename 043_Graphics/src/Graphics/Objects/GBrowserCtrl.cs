using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.AttributeHelper;
using Kernel.Logic;
using Kernel.Messages;

namespace Graphics.Objects
{
    /// <summary>
    /// A web page on a screen: Url is the address (text or tag); at run time the page is
    /// loaded, with a waiting sign until it has arrived.
    /// </summary>
    [DataContract(Name = "GBrowserCtrl", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GBrowser")]
    public class GBrowserCtrl : AbstractGObjectWithoutAction, ICloneable
    {
        private AdornedControl _host;
        private WebBrowser _browser;

        [DataMember(Name = "Url")]
        private GExpr _url = new GExpr();

        public GBrowserCtrl()
        {
            Size._Width = 400;
            Size._Height = 300;
            _url.PropertyName = "Url";
        }

        [Browsable(false)]
        public override string NamePrefix => ConfigSuite.Internationalization.StringTable.GBrowser_NamePrefix;

        [OnDeserialized]
        private void OnBrowserDeserialized(StreamingContext context)
        {
            _url ??= new GExpr();
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Browser_url")]
        [AttributeDescription("Description_Browser_url")]
        [OrderCategory(1)]
        public GExpr Url
        {
            get => _url;
            set => _url = value;
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (_host == null)
            {
                _browser = new WebBrowser();
                _browser.LoadCompleted += (s, e) => _host.IsAdornerVisible = false;
                _host = new AdornedControl { Content = _browser, AdornerContent = new LoadingWait() };
            }
            return _host;
        }

        /// <summary>
        /// The browser frame drawn while the user places it.
        /// </summary>
        public FrameworkElement GetPreviewObject()
        {
            return base.Component;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(8);
            Navigate();
        }

        /// <summary>
        /// Loads the page of the address, at run time only (the editor shows an empty frame).
        /// </summary>
        private void Navigate()
        {
            if (_browser == null || !IsSubscribed)
                return;
            if (Uri.TryCreate(_url.Expression, UriKind.Absolute, out Uri uri))
                _browser.Navigate(uri);
        }

        /// <summary>
        /// Shows the waiting sign until the page has loaded.
        /// </summary>
        public void ShowProgressBar()
        {
            if (_host != null)
                _host.IsAdornerVisible = true;
        }

        /// <summary>
        /// Loads the page again.
        /// </summary>
        public void Reload()
        {
            if (_browser == null)
                return;
            Component.Dispatcher.Invoke(() =>
            {
                if (_browser.Source != null)
                    _browser.Refresh();
                else
                    Navigate();
            });
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IBrowser);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new ScriptObjects.ScriptBrowser(this);

        public override object Clone()
        {
            GBrowserCtrl clone = (GBrowserCtrl)base.Clone();
            clone._host = null;
            clone._browser = null;
            clone.Url = _url.Clone() as GExpr;
            return clone;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (obj == _url)
            {
                if (e.PropertyName != "IsCommonPropertyEqual")
                {
                    Navigate();
                    SetChanged("Url");
                }
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == _url)
                SetChanging("PUrl");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;
            _url.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                _url.RegisterOnPropertyChanging(ProcessPropertyChanging);
            return true;
        }

        public override string getIndex()
        {
            return "browser";
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || _url.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= _url.Validate(_url.Expression, ref errors, "Url", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                _browser?.Dispose();
                _host?.Dispose();
                _url?.Dispose();
                _browser = null;
                _host = null;
            }
            base.Dispose(disposing);
        }
    }
}
