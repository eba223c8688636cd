/*
 * Holds a marker style and a zoom level as dependency properties, and offers margins named for
 * rotate and resize handles, each scaled from the zoom. The margins are computed on every read
 * rather than stored, so the ZoomLevel setter announces each of them through
 * INotifyPropertyChanged to make bound views re-read them. Both events have registration helpers
 * that drop earlier subscriptions of the same method before adding, which keeps one subscription
 * per method.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Adorners
{
    public class ResizeRotateChrome : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Identifies the MarkerStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkerStyleProperty =
            DependencyProperty.Register
            (
                "MarkerStyle",
                typeof(System.Int32),
                typeof(ResizeRotateChrome),
                new FrameworkPropertyMetadata(0, OnMarkerStyleChanged)
            );

        public int MarkerStyle
        {
            get { return (int)GetValue(MarkerStyleProperty); }
            set { SetValue(MarkerStyleProperty, value); }
        }

        /// <summary>
        /// ZoomLevel defaults to 1.0, so the margins start at their base sizes of -8 and -4.
        /// </summary>
        public static readonly DependencyProperty ZoomLevelProperty =
            DependencyProperty.Register
            (
                "ZoomLevel",
                typeof(System.Double),
                typeof(ResizeRotateChrome),
                new FrameworkPropertyMetadata(1.0, OnMarkerStyleChanged)
            );

        public double ZoomLevel
        {
            get 
            { 
                return (double)GetValue(ZoomLevelProperty); 
            }
            // Only this setter raises PropertyChanged; a value set directly through SetValue or by
            // a binding changes the dependency property without notifying listeners of the derived
            // margins.
            set 
            { 
                SetValue(ZoomLevelProperty, value);

                RaisePropertyChanged("ZoomLevel");
                RaisePropertyChanged("RotateMargin");
                RaisePropertyChanged("ResizeDefaultMargin");
                RaisePropertyChanged("ResizeLeftMargin");
                RaisePropertyChanged("ResizeTopMargin");
                RaisePropertyChanged("ResizeRightMargin");
                RaisePropertyChanged("ResizeBottomMargin");
            }
        }

        /// <summary>
        /// Margins bit of a cheat for the position of the rotate knob
        /// </summary>
        public Thickness RotateMargin
        {
            // Scaled by zoom: at ZoomLevel 2 this is -16 on every side, and at 0.5 it is -4.
            get { return new Thickness(ZoomLevel * -8); }
        }

        public Thickness ResizeDefaultMargin
        {
            get { return new Thickness(ZoomLevel * -4); }
        }

        /// <summary>
        /// Each side-specific margin offsets one edge only, e.g. ZoomLevel 2 gives a left margin of
        /// -8 with the other three sides 0.
        /// </summary>
        public Thickness ResizeLeftMargin
        {
            get { return new Thickness(ZoomLevel * -4, 0, 0, 0); }
        }

        public Thickness ResizeTopMargin
        {
            get { return new Thickness(0, ZoomLevel * -4, 0, 0); }
        }

        public Thickness ResizeRightMargin
        {
            get { return new Thickness(0, 0, ZoomLevel * -4, 0); }
        }

        public Thickness ResizeBottomMargin
        {
            get { return new Thickness(0, 0, 0, ZoomLevel * -4); }
        }

        /// <summary>
        /// Registered as the change callback for both MarkerStyle and ZoomLevel; its empty body
        /// means those changes cause no extra work here.
        /// </summary>
        private static void OnMarkerStyleChanged(object o, DependencyPropertyChangedEventArgs e)
        {
        }
        public event OnStyleChangeHandler OnStyleChangeEvent;

        /// <summary>
        /// Removes any handler with the same method before adding, so calling this twice with one
        /// handler leaves a single subscription.
        /// </summary>
        public void RegisterOnStyleChangeEvent(OnStyleChangeHandler handler)
        {
            if (OnStyleChangeEvent != null)
            {
                UnregisterOnStyleChangeEvent(handler);
            }
            OnStyleChangeEvent += handler;
        }

        public void UnregisterOnStyleChangeEvent(OnStyleChangeHandler handler)
        {
            if (OnStyleChangeEvent != null)
            {
                // Matching is by method only, so a handler bound to a different object but sharing
                // the method is removed too; the invocation list is a copied array, so
                // unsubscribing inside the loop doesn't disturb the enumeration.
                foreach (System.Delegate del in OnStyleChangeEvent.GetInvocationList())
                {
                    if (del.Method == handler.Method)
                    {
                        OnStyleChangeEvent -= (OnStyleChangeHandler)del;
                    }
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Returns without subscribing while LogicalCompiler.ValidatingApplication is true;
        /// otherwise it works like RegisterOnStyleChangeEvent.
        /// </summary>
        public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // Means IDE is trying to add this AdornerChrome
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanged != null)
            {
                UnregisterOnPropertyChanged(handler); 
            }
            PropertyChanged += handler;
        }

        public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                foreach (System.Delegate del in PropertyChanged.GetInvocationList())
                {
                    if (del.Method == handler.Method)
                    {
                        PropertyChanged -= (PropertyChangedEventHandler)del;
                    }
                }
            }
        }
    }
}
