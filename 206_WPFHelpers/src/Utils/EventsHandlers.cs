namespace WPFHelpers.Utils;

// The handler types of the events that Events (Events.cs) keeps per document.

public delegate void GViewBeginCompoundDoHandler(bool canStopCompoundDo);

public delegate void GViewEndCompoundDoHandler(bool canStopCompoundDo);

public delegate void SetAnchorColors(bool isClean);

public delegate void SetAnchorValue(ref object item);

public delegate void AnchorItem(int selectedIndex, ref object item);

public delegate void RemoveItem(object item, int parentLine);

public delegate object SelectedPGInstance();
