/*
 * Wires a graphics editor view to its document. InitObjects seeds the undo/redo list with the
 * document and its view element, hooks property, size, location and script-view events, and fills
 * the graphic-name autocomplete. It then queues further work on the dispatcher.
 * RegisterGetObjectStyle and UnregisterGetObjectStyle walk a group or user-object tree depth
 * first, handling children before their parent, so every nested object is attached to or detached
 * from the view's style handler. LoadComponent handles one loaded object: it flags the view
 * element, records a compilation error on objects whose script link has no source, and adds names
 * to the autocomplete.
 */
using ConfigSuite.Configuration;
using Editors;
using Graphics.Dialogs;
using Graphics.Mementos;
using Graphics.Objects;
using Kernel;
using Kernel.Exceptions;
using Kernel.Helpers;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using DragDropEffects = System.Windows.DragDropEffects;
using Graphics.Objects.Properties;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Events
        #region Document

        /// <summary>
        /// Gestion des évènements sur les objets, commencer par lenfant pour revenir au parent
        /// </summary>
        /// <param name="obj"></param>
        private void RegisterGetObjectStyle(IGraphicObject obj)
        {
            // A null object ends the walk at once, so null children of a group or user object are
            // skipped rather than failing.
            if (obj == null)
            {
                return;
            }

            GGrouping? _Group = obj as GGrouping;
            GUserObject? _user = obj as GUserObject;

            // A grouping is tested first, so an object that matched both casts is walked as a
            // group only; the parent's own handler is attached only after all its descendants.
            if (_Group != null)
            {
                foreach (var item in _Group.Children)
                {
                    RegisterGetObjectStyle(item);
                }
            }
            else if (_user != null)
            {
                foreach (var item in _user.Children)
                {
                    RegisterGetObjectStyle(item);
                }
            }

            // Each call builds a new delegate to Gobj_GetObjectStyleEvent on this view and hands
            // it to the object.
            obj.RegisterGetObjectStyle(new GetObjectStyleHandler(Gobj_GetObjectStyleEvent));
        }

        /// <summary>
        /// Gestion de suppresion des évènements sur les objets, commencer par lenfant pour revenir au parent
        /// </summary>
        /// <param name="obj"></param>
        private void UnregisterGetObjectStyle(IGraphicObject obj)
        {
            // Unlike registration, there is no early return on null: both casts yield null,
            // neither branch runs, and the final null check skips the detach.
            GGrouping _Group = obj as GGrouping;
            GUserObject _user = obj as GUserObject;

            if (_Group != null)
            {
                // Children may be null here, so each collection is checked before it is walked.
                if (_Group.Children != null)
                {
                    foreach (var item in _Group.Children)
                    {
                        UnregisterGetObjectStyle(item);
                    }
                }
            }
            else if (_user != null)
            {
                if (_user.Children != null)
                {
                    foreach (var item in _user.Children)
                    {
                        UnregisterGetObjectStyle(item);
                    }
                }
            }

            if (obj != null)
            {
                obj.UnregisterGetObjectStyle(new GetObjectStyleHandler(Gobj_GetObjectStyleEvent));
            }
        }

        public void InitObjects()
        {
            //Liste qui contiendra chaque objet graphique du document
            m_oGraphicsArray = new List<object>();

            //On ajoute le document
            m_oGraphicsArray.Add(_document);

            // The property wrapper is chosen by document kind; either way GView_PropertyChanging
            // is hooked, so property edits reach the undo/redo and modification logic.
            if (_document.IsUserObject)
            {
                UserObjectDocProperty userProperty = new UserObjectDocProperty((GDocument)Document);
                userProperty.RegisterOnPropertyChanging(GView_PropertyChanging);
            }
            else
            {
                new GraphicsDocProperty((GDocument)Document).RegisterOnPropertyChanging(GView_PropertyChanging);
            }

            rotateCursor = Objects.Thumbs.RotateThumb.rotationCursorIcon;

            _document.RegisterOnPropertyChanged(DocPropertyChangedEventHandler);

            // Window height and width get value-acceptance callbacks, and the change permission
            // for size and location is routed through Size_CanChanging and Location_CanChanging.
            _document.WindowSize.Height.RegisterOnAcceptValueDouble(AcceptWindowHeight);
            _document.WindowSize.Width.RegisterOnAcceptValueDouble(AcceptWindowWidth);

            _document.WindowLocation.Top.RegisterCanChanging(Location_CanChanging);
            _document.WindowLocation.Left.RegisterCanChanging(Location_CanChanging);
            _document.WindowSize.Height.RegisterCanChanging(Size_CanChanging);
            _document.WindowSize.Width.RegisterCanChanging(Size_CanChanging);

            _document.RegisterOnPropertyChanging(GView_PropertyChanging); //Event Undo/Redo et modif

            ScriptView.RegisterOnKeyPressed(ScriptView_KeyPressedEvent);
            ScriptView.RegisterOnSelectGraphicObjectFromScriptView(ScriptView_SelectGraphicObject);

            m_IgnoreEventTime = new TimeSpan(0, 0, 0, 0, 10);//Ignore si c'est inférieur à 10 ms

            //Instance du gestionnaire Undo/Redo
            m_oUndoRedoHistory = new GraphicsUndoRedoHistory<List<object>>(m_oGraphicsArray);

            // The autocomplete list is shared through ConfigHelper, so it is emptied before this
            // document's names are added; a user-object document contributes no name of its own.
            ConfigHelper.AutoCompleteGraphicName.Clear();

            if (!_document.IsUserObject)
            {
                ConfigHelper.AutoCompleteGraphicName.Add(_document.Name);
            }

            // An empty document receives a new view element, which is also inserted into
            // autocomplete. Otherwise the first existing GViewElement is reused, and
            // m_oViewElement stays null if there is none.
            if (_document.Items.Count == 0)
            {
                m_oViewElement = new GViewElement();
                _document.AddObjectToList(m_oViewElement);

                ObjectsType.Sort(SortByNameAscending);
                InsertObjectToAutoComplete(m_oViewElement);
            }
            else
            {
                //Instance sur le viewelement
                m_oViewElement = _document.Items.FirstOrDefault(obj => obj is GViewElement) as GViewElement;
            }

            //On ajoute le viewelement
            m_oGraphicsArray.Add(m_oViewElement);

            //Initialisation des propriétés et chargement des objets graphics de l'affichage
            _document.LoadContainer();

            // Notification on size and location is enabled only after LoadContainer has loaded the
            // objects.
            _document.WindowSize.SetNotificationChange();
            _document.WindowLocation.SetNotificationChange();

            HorizontalScrollBarVisibility.AddValueChanged(scroll, HorizontalScrollBarIsChanged);
            VerticalScrollBarVisibility.AddValueChanged(scroll, VerticalScrollBarIsChanged);

            // Both flags are raised before ns is queued, and DoEvents then pumps the dispatcher
            // queue before InitObjects returns.
            _document.IsInitializingObjects = true;
            ThreadHelper.IsOpeningGraphics = true;

            Dispatcher.BeginInvoke(new Action(ns));

            WPFHelpers.WPFHelper.DoEvents();
        }
        #endregion Document 
        #endregion Events

        #region Chargement d'un composant de presentation depuis le XAML
        private void LoadComponent(IGraphicObject obj, ref List<IGraphicObject> toBeRemoved)
        {
            bool needRemove = false;

            // The checks are queued with Dispatcher.BeginInvoke, so they run on the view's
            // dispatcher thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The view element is only flagged, and it returns before its name would be added
                // to autocomplete.
                if (obj as GViewElement != null)
                {
                    needRemove = true;
                    return;
                }

                //Ajout à la liste des elements à ajouter dans le document
                if (obj.LinkGraphicToCodeError.LinkScriptToGraphicObject.SourceObjectToScriptIsNull)
                {
                    obj.LinkGraphicToCodeError.RuleCompileGraphic.ClearCompilationError();

                    string str = string.Format("Graphic object ID = {0} is not link to scriptview", obj.Id);
                    if (m_oDocItem.IsUserObject)
                    {
                        str += " if code error message is ok. Update your Grapad object !";
                    }
                    else
                    {
                        str += " if code error message is ok. Update your script link !";
                    }

                    obj.LinkGraphicToCodeError.RuleCompileGraphic.AddCompilationError(str);
                }

                // Every other object's name text is appended to the shared autocomplete list.
                ConfigHelper.AutoCompleteGraphicName.Add(obj.Name.Text);
            }));

            // The caller owns toBeRemoved; this method only appends to it and performs no removal
            // itself.
            if (needRemove)
            {
                toBeRemoved.Add(obj);
            }
        }
        #endregion Chargement d'un composant de presentation depuis le XAML
    }
}
