/*
 * Keeps the view's list of selected graphic objects in step with each object's stroke marker, the
 * Selector selected state of its component, and the ScriptView flags. Adding either replaces the
 * selection or appends to it, and the newest object is always marked blue. Removing re-marks the
 * last remaining object black when it is alone, or blue otherwise. Both paths notify listeners
 * through GView_OnSelectedGraphicObject and ObjectMouseDown with the single object, the view, or a
 * property set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Objects;
using Editors;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using DynamicExpresso;
using System.Text.Json;

namespace Graphics
{
    public partial class GView : Grid
    {
        private void RemoveObjectFromSelection(IGraphicObject oGraphicObject)
		{
			m_oSelectedObjects.Remove(oGraphicObject);
			UpdateGViewSelectedItems();
			Selector.SetIsSelected(oGraphicObject.Component, false);

			// The list is in selection order, so its last entry is the most recently added object
			// still selected.
			IGraphicObject graphicObject = null;
			if (m_oSelectedObjects.Count > 0)
			{
				graphicObject = m_oSelectedObjects[m_oSelectedObjects.Count - 1];
			}
			if (graphicObject != null)
			{
				if (m_oSelectedObjects.Count == 1)
				{
					graphicObject.SetStrokeMarker(Brushes.Black);
				}
				else
				{
					graphicObject.SetStrokeMarker(Brushes.Blue);
				}
			}
			// Kept off while the notifications below run and turned back on at the end of the
			// method.
			ScriptView.CanFireSelectionChanged = false;

			if (m_oSelectedObjects.Count >= 1)
			{
				if (this.ObjectMouseDown != null)
				{
					if (ScriptView.CanChangeSelectedLogics == true)
					{
						if (m_oSelectedObjects.Count == 1)
						{
							GView_OnSelectedGraphicObject(this.SelectedObjects[0], true);
						}
						else
						{
							// With several objects left, the view itself is reported rather than
							// any one object.
							GView_OnSelectedGraphicObject(this, true);
						}
					}
					this.ObjectMouseDown(m_oCommonProperties, null);
				}
			}
			else if (this.ObjectMouseDown != null)
			{
				if (ScriptView.CanChangeSelectedLogics == true)
				{
					GView_OnSelectedGraphicObject(this, true);
				}
				// With nothing selected, listeners get the document's properties, or the user
				// object's when _document.IsUserObject is set.
				this.ObjectMouseDown(_document.IsUserObject ? getPropertyForUserObject() : getPropertyForDoc(), null);
			}
			ScriptView.CanFireSelectionChanged = true;
		}

        public List<Graphics.Objects.IGraphicObject> SelectedObjects
        {
            get
            {
                return this.m_oSelectedObjects;
            }
        }

        /// <summary>
        /// False when the list is null or holds zero or one object.
        /// </summary>
        public bool HasMultipleObjectsSelected
        {
            get
            {
                if (this.m_oSelectedObjects != null)
                {
                    return this.m_oSelectedObjects.Count > 1;
                }
                return false;
            }
        }

        public void AddObjectToSelection(IGraphicObject oGraphicObject, bool moreObjToSelect)
        {
            // Duplicates are ignored, so this method never adds the same object twice.
            if (this.m_oSelectedObjects.Contains(oGraphicObject))
                return;
            if (moreObjToSelect == false)
            {
                // Each previous object loses its marker and Selector state before the list is
                // emptied.
                for (int i = 0; i < this.m_oSelectedObjects.Count; i++)
                {
                    this.m_oSelectedObjects[i].SetStrokeMarker(Brushes.Transparent);
                    Selector.SetIsSelected(this.m_oSelectedObjects[i].Component, false);
                }
                this.m_oSelectedObjects.Clear();
                UpdateGViewSelectedItems();
            }

            if (moreObjToSelect)
            {
                Selector.SetIsSelected(oGraphicObject.Component, true);
                ScriptView.CanFireSelectionChanged = false;
            }
            else
            {
                ScriptView.CanFireSelectionChanged = true;
            }
            if (m_oGraphicsArray.Contains(oGraphicObject) == true)
            {
                // The blue marker identifies the newest selected object, compared by reference to
                // Brushes.Blue; it is reported and then re-marked black.
                var lastSelectedObj = this.m_oSelectedObjects.FirstOrDefault(o => o.GetStrokeMarker() == Brushes.Blue);
                if(lastSelectedObj != null)
                {
                    if (m_oSelectedObjects.Count > 1)
                    {
                        this.GView_OnSelectedGraphicObject(lastSelectedObj, true);

                    }
                    else
                    {
                        this.GView_OnSelectedGraphicObject(this, true);
                        if (ObjectMouseDown != null)
                        {
                            ObjectMouseDown(lastSelectedObj, null);
                        }

                    }
                    lastSelectedObj.SetStrokeMarker(Brushes.Black);
                    
                }
            }



            // Only true when the selection held exactly one object before this add. That object
            // is marked green, and the new object is still added below.
            if (this.m_oSelectedObjects.Count == 1)
            {
                this.m_oSelectedObjects[0].SetStrokeMarker(Brushes.Green);
                this.GView_OnSelectedGraphicObject(this.m_oSelectedObjects[0], true);
                ScriptView.CanFireSelectionChanged = false;

                if (this.ObjectMouseDown != null)
                {
                    ObjectMouseDown(this.m_oSelectedObjects[0], null);
                }
            }
            else if (this.m_oSelectedObjects.Count > 1 && moreObjToSelect)
            {
                ScriptView.CanFireSelectionChanged = true;
            }
            // Held false while the multi-selection is reported below, then set true once the new
            // object is appended.
            ScriptView.CanChangeSelectedLogics = false;
            if (this.m_oSelectedObjects.Count > 1)
            {
                this.GView_OnSelectedGraphicObject(this, true);
                if (ScriptView.CanChangeSelectedLogics == true && ObjectMouseDown != null)
                {
                    ObjectMouseDown(m_oCommonProperties, null);
                }
                ScriptView.CanFireSelectionChanged = true;
            }
            // The new object is appended after the existing ones, which keeps it last in selection
            // order.
            this.m_oSelectedObjects.Add(oGraphicObject);
            if (this.m_oSelectedObjects.Count > 0)
            {
                // After the append the list is never empty, so the new object always gets the blue
                // marker.
                this.m_oSelectedObjects[this.m_oSelectedObjects.Count - 1].SetStrokeMarker(Brushes.Blue);
                ScriptView.CanChangeSelectedLogics = true;
            }
            
            UpdateGViewSelectedItems();
        }

    }
}
