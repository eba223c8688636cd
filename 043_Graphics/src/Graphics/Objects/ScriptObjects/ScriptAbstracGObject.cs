using Graphics;
using System.Windows.Controls;
using System.Windows.Threading;
using ConfigSuite.Security;
using ConfigSuite;
using System.Windows;
using Kernel;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Classe che rappresenta un oggetto AbstracGObject per l'utilizzo in script c#.
    /// Fornisce diversi funzioni relative ad AbstracGObject.
    /// </summary>
    public class ScriptAbstracGObject
        : IAbstractGObject, System.IDisposable
    {
        /// <summary>
        /// AbstracGObject dell'oggetto.
        /// </summary>
        AbstractGObject GObject;
        /// <summary>
        /// Costruttore di default.
        /// </summary>
        /// <param name="gObject">AbstracGObject da incapsulare nello script.</param>
        public ScriptAbstracGObject(AbstractGObject gObject)
        {
            // The object is stored as given, with no null check. A null argument surfaces at the
            // first member that uses it.
            GObject = gObject;
        }

        /// <summary>
        /// Restitisce il componente dell'oggetto.
        /// </summary>
        /// <returns>Componente dell'oggetto.</returns>
        public FrameworkElement getComponent()
        {
            return GObject.Component;
        }

        /// <summary>
        /// Rilascia le risorse.
        /// </summary>
        public virtual void Dispose()
        {
            // A tab owns one runtime view per page, each inside a ScrollViewer and holding a
            // GDocument. These nested documents and views are released before the tab itself.
            // Pages whose content does not match this chain are skipped.
            GTab tab = GObject as GTab;

            if (tab != null)
            {
                TabControl control = tab.Component as TabControl;

                if (control != null)
                {
                    foreach (TabItem item in control.Items)
                    {
                        ScrollViewer v = item.Content as ScrollViewer;

                        if (v != null)
                        {
                            GTabRuntimeView view = v.Content as GTabRuntimeView;

                            if (view != null)
                            {
                                GDocument doc = view.Document as GDocument;

                                if (doc != null)
                                {
                                    if (doc.IsSubscribed)
                                    {
                                        // The document and its objects are detached from the
                                        // engine before the document is disposed. This is only
                                        // done when the document is subscribed.
                                        doc.Subscribe(GObject.Engine, false);
                                        doc.SubscribeObjects(GObject.Engine, false);
                                    }

                                    doc.Dispose();
                                }

                                view.Dispose();
                            }
                        }
                    }
                }
            }
            else
            {
                // A user object does not go through the tab chain; only its template document is
                // released here.
                GUserObject user = GObject as GUserObject;

                if (user != null)
                {
                    if (user.TemplateDocument != null)
                        user.TemplateDocument.Dispose();
                }
            }

            // The wrapped object is disposed last, after any nested documents and views it holds.
            if (GObject != null)
                GObject.Dispose();

            // After disposal, IsEnabled and IsVisible catch the failure and read as false. Every
            // other member fails on the null reference.
            GObject = null;
        }

        /// <summary>
        /// Restituisce o imposta se l'oggetto è abilitato o meno.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                try
                {
                    // Any failure here, such as a missing component, reads as not enabled.
                    return GObject.Component.IsEnabled;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                // Invoke runs the change synchronously on the component's dispatcher thread, so
                // the caller blocks until it finishes. If the profile lacks permission, nothing
                // changes. Any exception is swallowed, so a failed set gives no sign.
                GObject.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (Kernel.Security.PermissionHandler.CanEditDoAction(GObject))
                        {
                            GObject.Component.IsEnabled = value;
                            // The expression is kept in step with the component. It is stored as
                            // "True" or "False" by bool.ToString, while IsVisible writes "TRUE" or
                            // "FALSE".
                            GObject.IsEnabled.Expression = value.ToString();
                        }
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Restituisce o imposta se l'oggetto è visibile o meno.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                try
                {
                    // Visibility is read from the expression, not from the component, so it
                    // reflects the configured state.
                    return GObject.IsVisible.ExpressionBool;
                }
                catch
                {
                }
                return false;
            }
            set
            {
                try
                {
                    if (value)
                        // Se l'oggetto è impostato come visibile
                        GObject.IsVisible.Expression = "TRUE";
                    else
                        // Se l'oggetto è impostato come invisibile
                        GObject.IsVisible.Expression = "FALSE";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Restituisce o imposta la larghezza dell'oggetto.
        /// </summary>
        double IAbstractGObject.Width
        {
            get
            {
                // The cast to int drops the fraction toward zero: a width of 12.7 reads as 12, and
                // -3.5 reads as -3. The same applies to Height, Left and Top.
                return (int)GObject.Size._Width;
            }
            set
            {
                // The previous width is saved before it is overwritten, so it still holds the
                // value from before this set.
                GObject.Size.OldWidth = GObject.Size._Width;

                // The tag expression is rewritten only when the tag already has a logical
                // expression. Otherwise only the stored width changes.
                if (GObject.Size._WidthTag.LogicalExpr != null)
                    GObject.Size._WidthTag.Expression = value.ToString();

                GObject.Size._Width = value;
            }
        }

        /// <summary>
        /// Restituisce o imposta l'altezza dell'oggetto.
        /// </summary>
        double IAbstractGObject.Height
        {
            get
            {
                return (int)GObject.Size._Height;
            }
            set
            {
                // The previous height is saved before it is overwritten.
                GObject.Size.OldHeight = GObject.Size._Height;

                if (GObject.Size._HeightTag.LogicalExpr != null)
                    GObject.Size._HeightTag.Expression = value.ToString();

                GObject.Size._Height = value;
            }
        }

        /// <summary>
        /// Restituisce o imposta la posizione dell'oggetto lungo l'asse delle x.
        /// </summary>
        double IAbstractGObject.Left
        {
            get
            {
                // Se l'oggetto non è un GObjectWithPoints
                if ((GObject as AbstractGObjectWithPoints) is null)
                    return (int)Canvas.GetLeft(GObject.Component);
                else
                    return (int)GObject.Location._Left;
            }
            set
            {
                // Unlike Width and Height, the stored value is set before the tag expression, and
                // no previous position is kept.
                GObject.Location._Left = value;

                if (GObject.Location._LeftTag.LogicalExpr != null)
                    GObject.Location._LeftTag.Expression = value.ToString();
            }
        }

        /// <summary>
        /// Restituisce o imposta la posizione dell'oggetto lungo l'asse delle y.
        /// </summary>
        double IAbstractGObject.Top
        {
            get
            {
                // Se l'oggetto non è un GObjectWithPoints
                if ((GObject as AbstractGObjectWithPoints) is null)
                    return (int)Canvas.GetTop(GObject.Component);
                else
                    return (int)GObject.Location._Top;
            }
            set
            {
                // The stored value is set first; the tag expression follows only when a logical
                // expression exists.
                GObject.Location._Top = value;

                if (GObject.Location._TopTag.LogicalExpr != null)
                    GObject.Location._TopTag.Expression = value.ToString();
            }
        }

        #region Funzioni

        /// <summary>
        /// Restituisce se l'oggetto ha il permesso per eseguire l'azioni associate per il profilo selezionato.
        /// </summary>
        /// <param name="profileName">Profilo da valutare.</param>
        /// <returns>Restituisce true se il profilo ha i permessi per eseguire le azioni collegate all'oggetto, false se no.</returns>
        public bool GetCanDoAction(string profileName)
        {
            // The permission is evaluated by the wrapped object for the named profile.
            return GObject.GetCanDoAction(profileName);
        }

        /// <summary>
        /// Imposta se il profilo ha il permesso per eseguire i comandi impostati per l'oggetto.
        /// </summary>
        /// <param name="profileName">Profilo del quale stiamo impostando i permessi.</param>
        /// <param name="permission">Se true indica se il profilo ha i permessi per eseguite i comandi impostati per l'oggetto, false se no.</param>
        public void SetCanDoAction(string profileName, bool permission)
        {
            // The permission is stored on the wrapped object, not on the component.
            GObject.SetCanDoAction(profileName, permission);
        }

        /// <summary>
        /// Restituisce se l'oggetto ha il permesso per eseguire le funzioni di firma per il profilo selezionato.
        /// </summary>
        /// <param name="profileName">Profilo da valutare.</param>
        /// <returns>Restituisce true se il profilo ha i permessi per eseguire le azioni collegate all'oggetto, false se no.</returns>
        public bool GetCanESign(string profileName)
        {
            return GObject.GetCanESign(profileName);
        }

        /// <summary>
        /// Imposta se il profilo ha il permesso per eseguire le funzioni di firma impostate per l'oggetto.
        /// </summary>
        /// <param name="profileName">Profilo del quale stiamo impostando i permessi.</param>
        /// <param name="permission">Se true indica se il profilo ha i permessi per eseguite le funzioni di firma impostate per l'oggetto, false se no.</param>
        public void SetCanESign(string profileName, bool permission)
        {
            GObject.SetCanESign(profileName, permission);
        }
        #endregion
    }
}
