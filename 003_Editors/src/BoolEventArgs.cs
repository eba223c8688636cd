/*
 * Event data with two flags: ViewChanged, fixed when constructed, and TabClicked, which defaults
 * to false and stays settable afterward.
 */
using System;

namespace Editors;

public class BoolEventArgs : EventArgs
{
	private bool _viewChanged;

	private bool _tabClicked;

	public bool ViewChanged => _viewChanged;

	public bool TabClicked
	{
		get
		{
			return _tabClicked;
		}
		set
		{
			_tabClicked = value;
		}
	}

	public BoolEventArgs(bool viewChanged, bool tabClicked = false)
	{
		_viewChanged = viewChanged;
		_tabClicked = tabClicked;
	}
}
