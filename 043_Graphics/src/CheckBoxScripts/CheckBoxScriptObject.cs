/*
 * Exposes a GCheckBox to scripts through text, checked-state, tri-state integer and font-color
 * properties. Every accessor does its work inside Dispatcher.Invoke on the component's dispatcher,
 * so a script on another thread reads or writes the WPF control synchronously on the thread that
 * owns it. The WPF CheckBox is reached as the first child of the component when that component is
 * a Grid. Writes depend on subscription: a subscribed object changes the live value, and any other
 * stores an open value on its expression or tag. Most accessors swallow exceptions and return a
 * default.
 */
using Editors;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System;
using System.Windows.Threading;
using System.ComponentModel;

namespace CheckBoxScripts
{
	class CheckBoxScriptObject : RotatableScripts.ScriptRotatableObject, ICheckBox, IAbstractGObjectRotatable, IAbstractGObject
	{
				/// <summary>
				/// Holds the checkbox as object, so every accessor casts it back to GCheckBox or
				/// AbstractPropertyContainer.
				/// </summary>
				object gObject;
				public  CheckBoxScriptObject  (GCheckBox checkBox):base(checkBox)
				{
gObject = checkBox;
				}
				
				public string Text
				{
get
{
// Stays empty if the dispatched call throws, and becomes null when there is no expression.
String result = "";
CheckBoxScriptObject self = this;
((GCheckBox)gObject).Component.Dispatcher.Invoke(new Action(() =>
{
try
{
result = ((GCheckBox)self.gObject).Expression != null ? ((GCheckBox)self.gObject).Expression.Expression : null;
}

catch(Exception e)
{

}
}));
return result;
}set
{
CheckBoxScriptObject self = this;
string text = value;
((GCheckBox)gObject).Component.Dispatcher.Invoke(new Action(() => 
{
try
{
// Language expressions are left untouched; otherwise the expression text is set, or, for a Grid
// component, the checkbox caption is set directly.
if (((GCheckBox)self.gObject).Expression != null && !((GCheckBox)self.gObject).Expression.IsLanguage)
{
if(((AbstractPropertyContainer)self.gObject).IsSubscribed)
((GCheckBox)self.gObject).Expression.Expression = text;
else
((GCheckBox)self.gObject).Expression.OnOpenValue = text;
}

else if (((GCheckBox)self.gObject).Component is System.Windows.Controls.Grid)
{
if (((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children.Count > 0)
{
((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).Content = text;
}
}

}

catch(Exception e)
{

}
}));
}
				}
				
				public bool IsChecked
				{
get
{
bool result = false;
CheckBoxScriptObject self = this;
((GCheckBox)gObject).Component.Dispatcher.Invoke(new Action(() =>
{
try
{
if (((GCheckBox)self.gObject).Component is System.Windows.Controls.Grid)
{
if (((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children.Count > 0)
{
// An indeterminate (null) state reads as false.
result = ((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).IsChecked ?? false;
}
}
}

catch(Exception e)
{

}
}));
return result;
}set
{
CheckBoxScriptObject self = this;
bool isChecked = value;
((GCheckBox)gObject).Component.Dispatcher.Invoke(new Action(() =>
{
try
{
if (((GCheckBox)self.gObject).Component is System.Windows.Controls.Grid)
{
if (((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children.Count > 0)
{
// With auditing on and an e-signature required, a declined signature window ends the write with
// nothing changed.
if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled && ((GCheckBox)self.gObject).HasEsign() && !Graphics.Helpers.EsignHelper.ShowEsignWindow((ConfigSuite.Security.IObjectSecurity)self.gObject, ""))
{
return;
}

// An unsubscribed object stores the value as text in its tag's open value, e.g. true becomes
// "True", instead of changing the control.
if (((AbstractPropertyContainer)self.gObject).IsSubscribed)
{
((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).IsChecked = isChecked;
}

else
{
((GCheckBox)self.gObject).Tag.OnOpenValue = isChecked.ToString();
}
}
}
}

catch(Exception e)
{

}
}));
}
				}
				
				public int IsCheckedInt
				{
get
{
return ((GCheckBox)gObject).Component.Dispatcher.Invoke(() =>
{
int result = 0;

try{
// Like the other accessors, this getter marshals to the UI thread; any exception yields 0.
if (((GCheckBox)gObject).Component is System.Windows.Controls.Grid && ((System.Windows.Controls.Grid)((GCheckBox)gObject).Component).Children.Count > 0)
{
bool? isChecked = ((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)gObject).Component).Children[0]).IsChecked;
// Checked gives 1 and unchecked gives 0; indeterminate gives -1 only on a three-state box, and 0
// otherwise.
if (isChecked.HasValue)
{
result = isChecked.Value ? 1 : 0;
}
else if (!((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)gObject).Component).Children[0]).IsThreeState)
{
result = 0;
}
else
{
result = -1;
}
}
else
{
// A component that is not a Grid, or a Grid with no children, reports -1, the same as
// indeterminate.
result = -1;
}
}

catch(Exception e)
{
return 0;
}
return result;
});
}set
{
CheckBoxScriptObject self = this;
int state = value;
((GCheckBox)gObject).Component.Dispatcher.Invoke(new Action(() =>
{
if (((GCheckBox)self.gObject).Component is System.Windows.Controls.Grid && ((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children.Count > 0)
{
if (((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).IsThreeState)
{
// On a three-state box -1 sets indeterminate; elsewhere any nonzero value checks and 0 unchecks,
// so 5 checks, and -1 also checks a two-state box.
if (state == -1)
{
((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).IsChecked = null;
}
else
{
((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).IsChecked = state != 0;
}
}
else
{
((System.Windows.Controls.CheckBox)((System.Windows.Controls.Grid)((GCheckBox)self.gObject).Component).Children[0]).IsChecked = state != 0;
}
}
}));
}
				}
				
				public string FontColor
				{
get
{
return ((GCheckBox)gObject).Component.Dispatcher.Invoke(() =>
{
string result = "";

try
{
// Reads the color from the formatted control, while the setter writes through the object's
// Foreground selection.
string colorText = new System.Windows.Media.BrushConverter().ConvertToString(((System.Windows.Controls.Control)((GCheckBox)this.gObject).Format.Control).Foreground);

// Drops the alpha pair from the converter's #AARRGGBB text, e.g. "#FFFF0000" becomes "#FF0000".
if (colorText.Length > 3) colorText = "#" + colorText.Substring(3);

return result = colorText;
}

catch (Exception e)
{

}
return result;
});
}set
{
CheckBoxScriptObject self = this;
string colorText = value;
((GCheckBox)gObject).Component.Dispatcher.Invoke(new Action(() =>
{
try
{
// Text the converter cannot parse throws and is ignored; a result that is not a SolidColorBrush is
// assigned as null through the as cast.
var brushConverter = new System.Windows.Media.BrushConverter();

((GCheckBox)self.gObject).Foreground.SelectedBrush = brushConverter.ConvertFromString(colorText) as System.Windows.Media.SolidColorBrush;
}

catch(Exception e)
{

}
}));
}
				}
			}
}
