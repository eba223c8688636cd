/*
 * Collects C# source from .NET control objects into the script compiler's source dictionary,
 * rewrites bare service-name statements in script text into service-client calls, links a
 * document-logic object back to this document, and maintains the document's object list.
 * AddObjectToList is the way objects join the document: it names or validates each object, hooks
 * its name and property-change callbacks, and keeps the ordered list and the name lookup in step.
 * Items exposes that list read-only, and ClearItems empties it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Graphics.Objects;
using ConfigSuite.Security;
using System.Runtime.Serialization.Json;
using System.ComponentModel.Design;
using System.Windows;
using System.Xml.Serialization;
using ConfigSuite;
using Editors;
using System.Windows.Documents;
using Kernel;
using Alarms;
using TagsGroupEditor;
using Editors.Dialogs;
using Graphics.Objects.ScriptObjects;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, Kernel.Tag.IEventHandler
	{
        /// <summary>
        /// Added as a source code for .net object (puro c#).
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool addSourceNetControl(IGraphicObject obj, Kernel.Logic.LogicalCompilerScript _compiler)
        {
            bool added = false;

            try
            {
                // Work happens only while the document is not subscribed and the object is a
                // GNetControl; otherwise the method returns false. If it passes this check and
                // nothing throws, it returns true even when both sources are empty.
                if (!IsSubscribed && obj is GNetControl)
                {
                    string interfaceName = String.Format("I{0}", ((GNetControl)obj).Name.Text);
                    string className = null;
                    string interfaceContent = null;
                    string classContent = null;

                    if (((GNetControl)obj).InterfaceSourceCode != null)
                    {
                        interfaceContent = ((GNetControl)obj).InterfaceSourceCode;
                    }

                    if (((GNetControl)obj).ClassSourceCode != null)
                    {
                        classContent = ((GNetControl)obj).ClassSourceCode;
                    }

                    // Keys are derived from the control name: a control named Pump stores its
                    // interface under IPump and its class under ScriptPump. An existing entry with
                    // the same key is overwritten, so re-adding a control replaces its earlier
                    // source.
                    if (!String.IsNullOrEmpty(((GNetControl)obj).InterfaceSourceCode))
                    {
                        if (_compiler.NetControlsSourceCode.ContainsKey(interfaceName))
                        {
                            _compiler.NetControlsSourceCode[interfaceName] = interfaceContent;
                        }
                        else
                        {
                            _compiler.NetControlsSourceCode.Add(interfaceName, interfaceContent);
                        }
                    }

                    if (!String.IsNullOrEmpty(((GNetControl)obj).ClassSourceCode))
                    {
                        className = String.Format("Script{0}", ((GNetControl)obj).Name.Text);

                        if (_compiler.NetControlsSourceCode.ContainsKey(className))
                        {
                            _compiler.NetControlsSourceCode[className] = classContent;
                        }
                        else
                        {
                            _compiler.NetControlsSourceCode.Add(className, classContent);
                        }
                    }

                    added = true;
                }
            }
            catch (Exception)
            {
                added = false;
            }   

            return added;
        }

		private string ReplaceServiceCalls(string a)
		{
			if (serviceNames == null)
				return a;

			if (string.IsNullOrEmpty(a))
				return a;

			// Only the first case-insensitive occurrence of each service name is examined. For "x
			// = svc(1);" with name svc: the match at index 4 follows a space and is not followed
			// by '.', the scan stops at ';' at index 10, giving x =
			// Kernel.AppClient.RunServiceClientHelper.RunServiceClient("svc");.
			foreach (string s in serviceNames)
			{
				int pos = a.IndexOf(s, StringComparison.InvariantCultureIgnoreCase);

				if (pos < 0)
					continue;

				if (pos > 0) if ((a[pos - 1] != '\t') && (a[pos - 1] != ';') && (a[pos - 1] != ' '))
						continue;

				if (a[pos + s.Length] == '.')
					continue;

				int pos2 = pos + s.Length;

				while ((a[pos2] != ';') && (a[pos2] != '{'))
				{
					pos2++;
				}

				// Reaching '{' before ';' means the match is the start of a block, so it is left
				// unchanged.
				if (a[pos2] == '{')
					continue;

				a = a.Substring(0, pos) + "Kernel.AppClient.RunServiceClientHelper.RunServiceClient(\"" + s + "\")" + a.Substring(pos2);
			}

			return a;
		}

		private void AttachDocLogic(object a)
		{
			// Objects that do not implement IDocumentLogic are ignored; otherwise the logic gets a
			// back-reference to this document.
			if ((a is IDocumentLogic))
			{
				this.DocLogic = (IDocumentLogic)a;
				this.DocLogic.Document = this;
			}
		}

		#region Items

		public void ClearItems()
		{
			// Only the ordered list is cleared; objectsByName and viewElement keep their entries.
			graphicObjects.Clear();
		}

		public ReadOnlyCollection<IGraphicObject> Items
		{
			// Wraps the live list rather than a snapshot, and falls back to an empty list when
			// none exists.
			get { return (graphicObjects != null ? graphicObjects : new List<IGraphicObject>()).AsReadOnly(); }
		}

		public void AddObjectToList(IGraphicObject graphicObject)
		{
			if (graphicObject == null) return;

			if (graphicObjects.Contains(graphicObject)) return;

			// The handler and ParentSecurity are set before naming, so they are already in place
			// if the name check below throws.
			graphicObject.RegisterAcceptGraphicObjectNameHandler(new AcceptGraphicObjectNameHandler(AcceptGraphicObjectName));

			graphicObject.ParentSecurity = this;

            if (string.IsNullOrEmpty(graphicObject.Name.Text))
            {
                if (graphicObject is GGrouping)
                {
                    graphicObject.Name.Text = getNewNameForGraphicObject(
                        graphicObject.NamePrefix,
                        (GGrouping)graphicObject);
                }
                else
                {
                    graphicObject.Name.Text = getNewNameForGraphicObject(
                        graphicObject.NamePrefix,
                        (string)null);
                }
            }
            else if ((AcceptGraphicObjectName(graphicObject.Name, graphicObject)) == false)
				throw new InvalidGraphicObjectNameException();

            graphicObject.RegisterOnPropertyChanged(new PropertyChangedEventHandler(OnSubordinatePropertyChanged));

            // The view element is kept at index 0 ahead of all other objects and is also
            // remembered in viewElement.
            if (graphicObject is GViewElement)
            {
                graphicObjects.Insert(0, graphicObject);

                viewElement = (GViewElement)graphicObject;
            }
            else
            {
                graphicObjects.Add(graphicObject);
            }

			// When the name is already a key, the earlier object stays in the lookup.
			if (objectsByName.ContainsKey(graphicObject.Name.Text) == false)
			{
				objectsByName.Add(graphicObject.Name.Text, graphicObject);
			}
        }
		#endregion

	}
}
