/*
 * Provides a minimal presentation source that just stores and returns whatever root visual it is
 * given.
 */
using System.Windows;
using System.Windows.Media;

#nullable enable
namespace WPFHelpers;

public class FakePresentationSource : PresentationSource
{
    private Visual rootVisual;
    /// <summary>
    /// It has no composition target, so this always returns null.
    /// </summary>
    protected override CompositionTarget GetCompositionTargetCore() => null;

    public override System.Windows.Media.Visual RootVisual
    {
        get => this.rootVisual;
        set => this.rootVisual = value;
    }

    /// <summary>
    /// It never reports itself disposed.
    /// </summary>
    public override bool IsDisposed => false;

    public FakePresentationSource()
    {
    }
}
