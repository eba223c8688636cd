/*
 * Exposes two string properties on GExpr that read and write backing fields directly, and hides
 * both from property browsers.
 */
using DynamicExpresso;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Windows;

namespace Graphics
{
    public partial class GExpr : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, Objects.Properties.IGraphicProperty, ICommonProperty, IDataErrorInfo, IDisposable, IEventHandler
    {
        /// <summary>
        /// Shares cachedText as its backing field and stores any value, null included, as given.
        /// </summary>
        [Browsable(false)]
        public string PropertyName { get => cachedText; set { cachedText = value; } }
        /// <summary>
        /// Backed by m_sFunctionName and set as given.
        /// </summary>
        [Browsable(false)]
        public string FunctionName { get => m_sFunctionName; set { m_sFunctionName = value; } }
    }
}
