/*
 * Wraps a FunctionLibraryDocument as a GenericDocProperty, adding only a display-name attribute
 * key and a constructor that passes the document to the base.
 */
using System.Windows;
using Microsoft.Win32;
using WPFHelpers;
using Editors;
using ConfigSuite;
using Kernel;
using FunctionLibrary;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using AvalonDock;
namespace ZentaDex.Objects.Properties;

[ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_FunctionLibDocument")]
public class FunctionLibDocProperty : GenericDocProperty
{
public FunctionLibDocProperty(FunctionLibraryDocument doc)
    : base(doc)
{
}
}
