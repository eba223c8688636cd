/*
 * Reads and writes the border thickness of the button's element in two states, normal and pressed.
 * Reads look in the BasedOn style of the current Style: normal values come from its
 * BorderThickness setter, and pressed values come from BorderThickness setters inside its
 * IsPressed trigger. Writes rebuild the whole Style through BuildButtonStyle, passing the
 * thickness as the first argument for the normal state or the second for the pressed state.
 * Changing one edge therefore first reads the other three back.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Graphics.Objects
{
  public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
  {
    public void ChangeBorderThicknessPressed(int left, int top, int right, int bottom) {

      // The pressed thickness goes in the second argument with the others null; unlike
      // ChangeBorderThickness, no ButtonBase property is set here.
      buttonElement.Style = BuildButtonStyle(null, new Thickness(left, top, right, bottom), null, null);
    }
    public void ChangeBorderThickness(int left, int top, int right, int bottom)
    {
      Thickness t = new Thickness(left, top, right, bottom);

      buttonElement.Style = BuildButtonStyle(t, null, null, null);

      // Elements that are not a ButtonBase keep only the style; buttons also get the value set
      // directly on their BorderThickness.
      if (!(buttonElement is ButtonBase b)) return;
      b.BorderThickness = t;
    }

    public Thickness GetBorderThickness(bool pressed) {

      // Fallback of 1 on every edge, returned when there is no style or no matching setter.
      Thickness result = new Thickness(1);

      Style s = buttonElement?.Style;
      if (s == null) return result;

      if (!pressed)
      {
        // If several setters match, the last one wins, because each match overwrites result.
        foreach (var item in s.BasedOn.Setters)
        {
          Setter st = item as Setter;
          if (st.Property.Name != "BorderThickness") continue;
          result = (Thickness)(st.Value);
        }
        return result;
      }

      foreach (var item in s.BasedOn.Triggers)
      {
        Trigger t = item as Trigger;
        if (t.Property.Name == "IsPressed") foreach (var item2 in t.Setters)
          {
            Setter st = item2 as Setter;
            if (st.Property.Name != "BorderThickness") continue;
            result = (Thickness)(st.Value);
          }
      }

      return result;
    }

    public double GetBorderThickness(string border,bool pressed)
    {
      Thickness t = GetBorderThickness(pressed);

      // Unknown edge names yield 1, the same as the default thickness; both "Rigth" and "Right"
      // return the right edge.
      switch (border)
      {
        case "Left":
          return t.Left;
        case "Rigth":
        case "Right":
          return t.Right;
        case "Top":
          return t.Top;
        case "Bottom":
          return t.Bottom;
        default:
          return 1;
      }
    }

    public void SetBorderThickness(string border,double value,bool pressed)
    {

      Style s = buttonElement.Style;

      // Same lookup as GetBorderThickness(bool), starting from 1 on each edge.
      Thickness t = new Thickness(1);
      if (s != null)
      {
        if (!pressed)
        {
          foreach (var item in s.BasedOn.Setters)
          {
            Setter st = item as Setter;
            if (st.Property.Name != "BorderThickness") continue;
            t = (Thickness)(st.Value);
          }
        }
        else
        {
          foreach (var item in s.BasedOn.Triggers)
          {
            Trigger t_0 = item as Trigger;
            if (t_0.Property.Name == "IsPressed") foreach (var item2 in t_0.Setters)
              {
                Setter st = item2 as Setter;
                if (st.Property.Name != "BorderThickness") continue;
                t = (Thickness)(st.Value);
              }
          }
        }
      }

      // Only the named edge takes the new value, and every edge is cast to int. With a current
      // thickness of 2,2,2,2, SetBorderThickness("Top", 3.7, false) calls ChangeBorderThickness(2,
      // 3, 2, 2). A border name that matches no branch changes nothing.
      if ( border == "Top")
      {
        if (!pressed)
        {
          ChangeBorderThickness((int)t.Left, (int)value, (int)t.Right, (int)t.Bottom);
          return;
        }
        else
        {
          ChangeBorderThicknessPressed((int)t.Left, (int)value, (int)t.Right, (int)t.Bottom);
          return;
        }
      }

      if (border == "Bottom") {
        if (!pressed)
        {
          ChangeBorderThickness((int)t.Left, (int)t.Top, (int)t.Right, (int)value);
          return;
        }
        else
        {
          ChangeBorderThicknessPressed((int)t.Left, (int)t.Top, (int)t.Right, (int)value);
          return;
        }
      }
      if(border == "Left")
      {
        if (!pressed)
        {
          ChangeBorderThickness((int)value, (int)t.Top, (int)t.Right, (int)t.Bottom);
          return;
        }
        else
        {
          ChangeBorderThicknessPressed((int)value, (int)t.Top, (int)t.Right, (int)t.Bottom);
          return;
        }


      }
      if(border == "Right")
      {
        if (!pressed)
        {
          ChangeBorderThickness((int)t.Left, (int)t.Top, (int)value, (int)t.Bottom);
          return;
        }
        else
        {
          ChangeBorderThicknessPressed((int)t.Left, (int)t.Top, (int)value, (int)t.Bottom);
          return;
        }
        
      }
    }
  }
}
