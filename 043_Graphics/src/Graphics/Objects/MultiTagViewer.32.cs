using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Windows;
using System.Xml.Serialization;
using ConfigSuite.AttributeHelper;
using DynamicExpresso;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using ServiceCommonTypes;

namespace Graphics.Objects;

public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
{
    /// <summary>
    /// Maps a change notification from an inner part back to the public property it belongs to, so
    /// listeners hear the property name rather than the internal object. Each check compares by
    /// reference, and a sender matching none of them falls through to the base class alone.
    /// </summary>
    protected override void ProcessPropertyChanging(object obj,PropertyChangingEventArgs e)
    {
        // Each brush is matched both as itself and through its Expression, so editing the binding
        // expression marks the same property as changing as replacing the brush does.
        if (obj == lineStyleBrush || obj == lineStyleBrush.Expression) SetChanging(nameof(LineStyle));
        if (obj == alternatedLineStyleBrush || obj == alternatedLineStyleBrush.Expression) SetChanging(nameof(AlternatedLineStyle));
        if (obj == selectedLineStyleBrush || obj == selectedLineStyleBrush.Expression) SetChanging(nameof(SelectedLineStyle));
        if (obj == backgroundBrush || obj == backgroundBrush.Expression) SetChanging(nameof(Background));
        if (obj == headerBackgroundBrush || obj == headerBackgroundBrush.Expression) SetChanging(nameof(HeaderBackground));
        if (obj == headerForegroundBrush || obj == headerForegroundBrush.Expression) SetChanging(nameof(HeaderForeground));
        if (obj == borderColorBrush || obj == borderColorBrush.Expression) SetChanging(nameof(BorderColor));
        // Both index expressions feed one combined property, so a change to either one reports
        // SelectedGridArrayIndex.
        if (obj == selectedGridIndexExpr || obj == selectedArrayIndexExpr) SetChanging(nameof(SelectedGridArrayIndex));
        if (obj == config) SetChanging(nameof(Config));
        if (obj == showGridLines || obj == showGridLines.Expression) SetChanging(nameof(ShowGridLines));
        if (obj == showHeader || obj == showHeader.Expression) SetChanging(nameof(ShowHeader));
        if (obj == font || obj == font.Expression) SetChanging(nameof(Font));
        if (obj == rowHeight || obj == rowHeight.Expression) SetChanging(nameof(RowHeight));
        if (obj == spaceBetweenCells || obj == spaceBetweenCells.Expression) SetChanging(nameof(SpaceBetweenCells));
        if (obj == numberOfDecimals || obj == numberOfDecimals.Expression) SetChanging(nameof(NumberOfDecimals));
        // Changing the signing id or the signing parameter counts as a change to the whole Esign
        // setting.
        if (obj == esignConfig || obj == esignConfig.EsignUuid || obj == esignConfig.ParameterWhenSigning)
            SetChanging(nameof(Esign));
        // The base call comes last, after the specific properties have been marked.
        base.ProcessPropertyChanging(obj, e);
    }
}
