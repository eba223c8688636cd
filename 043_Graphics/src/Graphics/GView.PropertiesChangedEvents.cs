/*
 * Groups property edits on the selected items into single undo/redo steps, refreshes multi-tag
 * viewer previews when tag dimensions change, and reloads containers on a language update. Each
 * begin handler opens a compound step on the undo history and, for multi-selections, on the common
 * properties, and stops temp mementos from being cleaned. The matching end handler closes them in
 * reverse order and allows cleaning again, so begin must come before end.
 */
#pragma warning disable 693
using Graphics.Objects;
using System;
using System.Collections.Generic;
using Editors;
using Kernel.Tag;

namespace Graphics
{
	public partial class GView :IView
	{
		public void ClearLastReference()
		{
			lastReference = null;
		}

		public bool IsPastingByKeyBoard
		{
			get => isPastingByKeyBoard;
			set => isPastingByKeyBoard = value;
		}

		void LanguageHelper_UpdateGraphicsOpenedEvent()
		{
			// Does nothing when no document is loaded.
			if (_document != null)
				_document.LoadAllContainers(false);
		}

		/// <summary> Update all the dimension changes to MultiTagViewer </summary>
		public void UpdateMTVTag(List<string> dimChanged)
		{
			foreach (IGraphicObject obj in _document.Items)
			{
				if (obj is MultiTagViewer mtv)
				{
					foreach (string tag in dimChanged)
					{
						string nomenclature = mtv.Config.DataSource;
						if (!string.IsNullOrEmpty(nomenclature))
						{
							// Every '@' is stripped and one is put back in front, so "@@Pump" and
							// "Pump" both become "@Pump".
							GeneralTagEnumerator g = new("@" + nomenclature.Replace("@", ""), _document.ScreenTags.Dic);
							// Only the first enumerated tag's MainTag is compared. The preview is
							// rebuilt for each matching entry in dimChanged.
							if (g.MoveNext() && g.Current.MainTag == tag)
							{
								mtv.ClearPreview();
								mtv.RefreshPreview();
							}
						}
					}

					// Runs for every viewer, whether or not a tag matched.
					mtv.Config.UpdateFromDataSource();
				}
			}
		}

		void GViewSelectedItems_BeginPropertiesChangedEvent()
		{
			if (m_oUndoRedoHistory != null)
			{
				m_oUndoRedoHistory.BeginCompoundDo();

				if (m_oCommonProperties != null &&
					m_oCommonProperties.SelectedItems != null)
				{
					// A compound on the common properties opens only for a multi-selection, and
					// the end handler repeats the same count check.
					if (m_oCommonProperties.SelectedItems.Count > 1)
					{
						m_oCommonProperties.BeginCompoundDo();
					}
				}

				m_oUndoRedoHistory.CanCleanTempMemento = false;
			}
		}

		void GViewSelectedItems_EndPropertiesChangedEvent()
		{
			if (m_oUndoRedoHistory != null)
			{
				// IsCompoundindDo keeps the end handler from closing a compound that was never
				// opened, for example when the selection count changed in between.
				if (m_oCommonProperties != null &&
					m_oCommonProperties.IsCompoundindDo &&
					m_oCommonProperties.SelectedItems != null)
				{
					if (m_oCommonProperties.SelectedItems.Count > 1)
					{
						m_oCommonProperties.EndCompoundDo();
					}
				}

				m_oUndoRedoHistory.CanCleanTempMemento = true;

				// The history compound is closed last, after the common-properties one.
				if (m_oUndoRedoHistory.IsCompoundindDo == true)
				{
					m_oUndoRedoHistory.EndCompoundDo();
				}
			}
		}

		void GViewSelectedItems_BeginPropertiesChangedEvent1(bool canStopCompoundDo)
		{
			if (m_oUndoRedoHistory != null)
			{
				m_oUndoRedoHistory.BeginCompoundDo();

				if (m_oCommonProperties != null &&
					m_oCommonProperties.SelectedItems != null)
				{
					if (m_oCommonProperties.SelectedItems.Count > 1)
					{
						m_oCommonProperties.BeginCompoundDo();
					}
				}

				m_oUndoRedoHistory.CanCleanTempMemento = false;
			}
		}

		void GViewSelectedItems_EndPropertiesChangedEvent1(bool canStopCompoundDo)
		{
			if (m_oUndoRedoHistory != null)
			{
				if (m_oCommonProperties != null &&
					m_oCommonProperties.IsCompoundindDo &&
					m_oCommonProperties.SelectedItems != null)
				{
					if (m_oCommonProperties.SelectedItems.Count > 1)
					{
						m_oCommonProperties.EndCompoundDo();
					}
				}

				m_oUndoRedoHistory.CanCleanTempMemento = true;

				if (m_oUndoRedoHistory.IsCompoundindDo == true)
				{
					m_oUndoRedoHistory.EndCompoundDo();
				}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// SuppressFinalize follows the full dispose, so the finalizer does not repeat it.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
