/*
 * Turns a change notice from one of the viewer's inner objects into the name of the public
 * property that exposes it, so listeners see property names rather than inner objects. Each field
 * is matched by reference. A brush matches either itself or its Expression, since a change to
 * either one alters the property value. The base class then receives the same notice.
 */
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
    /// The tests are separate ifs, not else-ifs, so an object held by two fields raises both names.
    /// An object that matches none goes only to the base call.
    /// </summary>
    protected override void ProcessPropertyChanging(object obj,PropertyChangingEventArgs e)
    {
        // Reading Expression requires the brush field to be non-null whenever obj is not that
        // brush.
        if (obj == lineStyleBrush || obj == lineStyleBrush.Expression) SetChanging(nameof(LineStyle));
        if (obj == alternatedLineStyleBrush || obj == alternatedLineStyleBrush.Expression) SetChanging(nameof(AlternatedLineStyle));
        if (obj == selectedLineStyleBrush || obj == selectedLineStyleBrush.Expression) SetChanging(nameof(SelectedLineStyle));
        if (obj == backgroundBrush || obj == backgroundBrush.Expression) SetChanging(nameof(Background));
        if (obj == headerBackgroundBrush || obj == headerBackgroundBrush.Expression) SetChanging(nameof(HeaderBackground));
        if (obj == headerForegroundBrush || obj == headerForegroundBrush.Expression) SetChanging(nameof(HeaderForeground));
        if (obj == borderColorBrush || obj == borderColorBrush.Expression) SetChanging(nameof(BorderColor));
        // Each index expression reports its own property, as ProcessPropertyChanged does.
        if (obj == selectedGridIndexExpr) SetChanging(nameof(SelectedGridIndex));
        if (obj == selectedArrayIndexExpr) SetChanging(nameof(SelectedIndex));
        if (obj == config) SetChanging(nameof(Config));
        if (obj == showGridLines) SetChanging(nameof(ShowGridLines));
        if (obj == showHeader) SetChanging(nameof(ShowHeader));
        if (obj == font) SetChanging(nameof(Font));
        if (obj == rowHeight) SetChanging(nameof(RowHeight));
        if (obj == spaceBetweenCells) SetChanging(nameof(SpaceBetweenCells));
        if (obj == numberOfDecimals) SetChanging(nameof(NumberOfDecimals));
        if (obj == esignConfig)
            SetChanging(nameof(Esign));
        // This runs after the local checks, so the base class sees every notice, whether or not it
        // matched here.
        base.ProcessPropertyChanging(obj, e);
    }
}
