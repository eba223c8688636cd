/*
 * Each class is a reversible undo/redo record for one setting. It holds the index of the target
 * object in the state list and one saved value. Restore casts that list entry and reads its
 * current value. It builds a memento of its own type that carries the current value, writes the
 * saved value back while InUndoRedo is true, and returns the new memento. Restoring the returned
 * memento puts the earlier value back, so undo and redo alternate through the same classes. The
 * state list must keep its order, or parentIndex will point at a different object.
 */
using System.Collections.Generic;
using Graphics;
using Graphics.Mementos;
using Graphics.Objects.Properties;
using Memento;

namespace App.Mementos.Dialog
{
  class DialogMemento : GraphicsMemento
  {
    /// <summary>
    /// Position of the target GraphicsDocProperty in the list passed to Restore. An entry of
    /// another type makes the cast throw InvalidCastException.
    /// </summary>
    int parentIndex;
    /// <summary>
    /// The Dialog value that Restore writes back.
    /// </summary>
    bool state;

    public DialogMemento(int parentIndex, bool state)
    {
      this.parentIndex = parentIndex;
      this.state = state;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      // Read before any write, so the returned memento carries the value that was in effect before
      // this restore.
      bool restoreState = p.Dialog.Value;

      // The write below happens while InUndoRedo is true. The flag is set just before it and
      // cleared just after it, and every Restore in these files uses the same bracket.
      p.InUndoRedo = true;

      // Example: Dialog is true and this memento holds false. The new memento holds true and
      // Dialog becomes false. Restoring the returned memento sets Dialog back to true.
      IMemento<List<object>> m = new DialogMemento(parentIndex, restoreState);
      p.Dialog.Value = this.state;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.TaskBar
{
  class TaskBarMemento : GraphicsMemento
  {
    /// <summary>
    /// Same layout as DialogMemento. Here state is the ShowInTaskBar value.
    /// </summary>
    int parentIndex;
    bool state;

    public TaskBarMemento(int parentIndex, bool state)
    {
      this.parentIndex = parentIndex;
      this.state = state;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      bool restoreState = p.ShowInTaskBar.Value;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new TaskBarMemento(parentIndex, restoreState);
      p.ShowInTaskBar.Value = this.state;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.SingleWindow
{
  class SingleWindowMemento : GraphicsMemento
  {
    int parentIndex;
    bool state;

    public SingleWindowMemento(int parentIndex, bool state)
    {
      this.parentIndex = parentIndex;
      this.state = state;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      // Captured before the write so that the returned memento can reverse it.
      bool restoreState = p.SingleWindow.Value;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new SingleWindowMemento(parentIndex, restoreState);
      p.SingleWindow.Value = this.state;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.FullScreen
{
  class FullScreenMemento : GraphicsMemento
  {
    int parentIndex;
    bool state;

    public FullScreenMemento(int parentIndex, bool state)
    {
      this.parentIndex = parentIndex;
      this.state = state;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      // Same swap as the classes above, applied to FullScreen.
      bool restoreState = p.FullScreen.Value;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new FullScreenMemento(parentIndex, restoreState);
      p.FullScreen.Value = this.state;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.HeaderButtons
{
  class HeaderButtonsMemento : GraphicsMemento
  {
    int parentIndex;
    bool state;

    public HeaderButtonsMemento(int parentIndex, bool state)
    {
      this.parentIndex = parentIndex;
      this.state = state;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      // Same swap, applied to ShowHeaderButtons.
      bool restoreState = p.ShowHeaderButtons.Value;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new HeaderButtonsMemento(parentIndex, restoreState);
      p.ShowHeaderButtons.Value = this.state;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.Move
{
  class MoveMemento : GraphicsMemento
  {
    int parentIndex;
    bool state;

    public MoveMemento(int parentIndex, bool state)
    {
      this.parentIndex = parentIndex;
      this.state = state;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      // Same swap, applied to Move.
      bool restoreState = p.Move.Value;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new MoveMemento(parentIndex, restoreState);
      p.Move.Value = this.state;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.WindowSettings
{
  class WindowSettingsMemento : GraphicsMemento
  {
    int parentIndex;
    /// <summary>
    /// These are saved as enum values but applied through SelectedIndex, so each enum's numeric
    /// values must match the item order in its selector. For example, a stored mode with value 2
    /// selects index 2.
    /// </summary>
    GraphicsDocProperty.GraphicResizeMode mode;
    GraphicsDocProperty.GraphicWindowStartupLocation sLocation;
    GraphicsDocProperty.GraphicWindowStyle style;

    public WindowSettingsMemento(int parentIndex, GraphicsDocProperty.GraphicResizeMode mode, GraphicsDocProperty.GraphicWindowStartupLocation sLocation, GraphicsDocProperty.GraphicWindowStyle style)
    {
      this.parentIndex = parentIndex;
      this.mode = mode;
      this.sLocation = sLocation;
      this.style = style;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GraphicsDocProperty p = (GraphicsDocProperty)states[parentIndex];
      // The current selections are read by casting SelectedIndex to each enum. An index of -1 is
      // carried through as the integer -1 and is written back unchanged.
      GraphicsDocProperty.GraphicResizeMode rMode = (GraphicsDocProperty.GraphicResizeMode)p.ResizeMode.SelectedIndex;
      GraphicsDocProperty.GraphicWindowStartupLocation sLocation = (GraphicsDocProperty.GraphicWindowStartupLocation)p.WindowLocationSetting.SelectedIndex;
      GraphicsDocProperty.GraphicWindowStyle style = (GraphicsDocProperty.GraphicWindowStyle)p.WindowStyle.SelectedIndex;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new WindowSettingsMemento(parentIndex, rMode, sLocation, style);
      // All three selections are written inside one InUndoRedo bracket, so a single memento
      // restores them together.
      p.ResizeMode.SelectedIndex = (int)this.mode;
      p.WindowLocationSetting.SelectedIndex = (int)this.sLocation;
      p.WindowStyle.SelectedIndex = (int)this.style;

      p.InUndoRedo = false;
      return m;
    }
  }
}

namespace App.Mementos.Background
{
  class BackgroundMemento : GraphicsMemento
  {
    int parentIndex;
    /// <summary>
    /// Kept as object and cast back to Brush and string in Restore.
    /// </summary>
    object background;
    object backgroundPicture;

    public BackgroundMemento(int parentIndex, System.Windows.Media.Brush bg, string pic)
    {
      this.parentIndex = parentIndex;
      this.background = bg;
      this.backgroundPicture = pic;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      // Unlike the classes above, the target here is a GDocument.
      GDocument p = (GDocument)states[parentIndex];
      System.Windows.Media.Brush background = p.Background;
      string backgroundPicture = p.BackgroundPictureUri;
      // Background must be non-null, because Clone is called on it. Cloning keeps the saved brush
      // separate from the instance the document goes on using, so changes to that brush do not
      // alter this snapshot.
      GraphicsMemento s = new BackgroundMemento(parentIndex, background.Clone(), backgroundPicture);

      var gView = WPFHelpers.WPFHelper.GetVisualParent<GView>(p.ViewElement.Component);

      p.InUndoRedo = true;
      // The picture URI is assigned before the brush, and both assignments sit inside the
      // InUndoRedo bracket.
      p.BackgroundPictureUri = (string)this.backgroundPicture;
      p.Background = (System.Windows.Media.Brush)this.background;
      p.InUndoRedo = false;
      return s;
    }
  }
}

namespace App.Mementos.WindowLocation
{
  class WindowLocationMemento : GraphicsMemento
  {
    int parentIndex;
    /// <summary>
    /// Holds the GLocation reference given to the constructor. No copy is taken here, unlike
    /// LayoutMemento, which clones.
    /// </summary>
    object location;

    public WindowLocationMemento(int parentIndex, GLocation location)
    {
      this.parentIndex = parentIndex;
      this.location = location;
    }

    public override IMemento<List<object>> Restore(List<object> states)
    {
      GDocument p = (GDocument)states[parentIndex];
      // The current WindowLocation reference goes to the inverse memento as it is, and then the
      // saved reference is assigned in its place.
      GLocation restoreLocation = p.WindowLocation;

      p.InUndoRedo = true;

      IMemento<List<object>> m = new WindowLocationMemento(parentIndex, restoreLocation);
      p.WindowLocation = (GLocation)this.location;

      p.InUndoRedo = false;
      return m;
    }
  }
}
