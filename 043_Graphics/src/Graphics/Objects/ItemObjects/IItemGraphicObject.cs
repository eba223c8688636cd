/*
 * Declares the contract for item objects that sit inside a parent graphic object and document,
 * covering HTML body and logic generation, validation, quality subscription and language updates.
 * GetItemParametersHandler returns an ItemParameterStruct that pairs an int index with an untyped
 * value.
 */
using Editors;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using WPFHelpers.Compilers;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// A struct with public fields is copied by value, so changing a returned copy leaves the
    /// source unchanged.
    /// </summary>
    public struct ItemParameterStruct
    {
        public int index;
        public object val;
    }

    public delegate ItemParameterStruct GetItemParametersHandler(Object sender);

    public interface IItemGraphicObject : IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, ICloneable, IComparable, IMtvItem
    {
        FrameworkElement Component { get; }
        void LoadContainer();
        void CleanContainer();
        GDocument ParentDocument { get; set; }
        IGraphicObject ParentObject { get; set; }
        void InitializeFunctionCode();
        string ObjectType { get; }
        object Clone(Type t);
        /// <summary>
        /// isMTVModel is the only optional parameter and defaults to false.
        /// </summary>
        string GetHTMLBody(string lineIndex, string columnIndex, string path, string mtvName, bool inputEnabled, double width, double height, string defaultStyle, string fontStyle, bool isMTVModel = false);
        string GetHTMLLogics(string columnIndex, ITagProperty property, bool input, GPropBrush textBackground, string mtvName);
        /// <summary>
        /// Errors is passed by ref; the three name parameters default to empty strings.
        /// </summary>
        bool Validate(ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "");
        IEngine Engine { get; }
        bool HasError { get; }
        IList<CsToJsObject> CsToJsObjectsList { get; }
        string GenerateCsToJsFunctionName(string sFunctionName);
        void SubscribeQuality(IEngine e, bool activate, ITagProperty propValue);
        void UpdateLanguageDictionary();
        string GetMtvItemLanguage();
    }
}
