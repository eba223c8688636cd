/*
 * Holds a snapshot of a GNetControl's method, property and event configuration lists and swaps it
 * into the control on Restore. Restore locates the control by list index, or by child name inside
 * a GGrouping. It records the control's current lists in a new memento, then replaces the lists'
 * contents with the snapshot. It returns the new memento as the inverse step.
 */
using System.Collections.Generic;
using Graphics.Dialogs.Controls;
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace ControlConfigUndo
{
  internal class ControlConfigMemento : GraphicsMemento
  {
    private List<MethodsConfiguration> producedMethods = new List<MethodsConfiguration>();
    private List<PropertiesConfiguration> producedProperties = new List<PropertiesConfiguration>();
    private List<EventsConfiguration> producedEvents = new List<EventsConfiguration>();

    private int ecoId;
    private object name;

    /// <summary>
    /// Copies each element into this memento's own lists, so later Clear or Add calls on the
    /// caller's lists leave the snapshot unchanged.
    /// </summary>
    public ControlConfigMemento(int id, List<MethodsConfiguration> methods,
      List<PropertiesConfiguration> properties, List<EventsConfiguration> events)
    {
      ecoId = id;

      foreach (var item in methods)
        producedMethods.Add(item);

      foreach (var item in properties)
        producedProperties.Add(item);

      foreach (var item in events)
        producedEvents.Add(item);
    }

    public ControlConfigMemento(int ecoId, string name, List<MethodsConfiguration> methods,
      List<PropertiesConfiguration> properties, List<EventsConfiguration> events) : this(ecoId, methods, properties, events)
    {
      this.name = name;
    }

    public override IMemento<List<object>> Restore(List<object> boardObjectsList)
    {
      var graphicObject = (IGraphicObject)boardObjectsList[ecoId];
      if (graphicObject is GGrouping && !string.IsNullOrEmpty(name as string))
        graphicObject = ((GGrouping)graphicObject).FindChildByName(name as string);
      var config = ((GNetControl)graphicObject).Config;

      IMemento<List<object>> memento;
      // The inverse memento is built before the Clear calls below, and its constructor copies the
      // current entries, so clearing the control's lists afterwards does not empty it.
      if (string.IsNullOrEmpty(name as string))
        memento = new ControlConfigMemento(ecoId, config.ControlMethods,
        config.ControlProperties, config.ControlEvents);
      else
        memento = new ControlConfigMemento(ecoId, (string)name, config.ControlMethods,
        config.ControlProperties, config.ControlEvents);

      ((GNetControl)graphicObject).Config.ControlMethods.Clear();
      ((GNetControl)graphicObject).Config.ControlProperties.Clear();
      ((GNetControl)graphicObject).Config.ControlEvents.Clear();

      // Entries are re-added in their stored order, leaving each control list equal to the
      // snapshot.
      foreach (var item in producedMethods)
        ((GNetControl)graphicObject).Config.ControlMethods.Add(item);

      foreach (var item in producedProperties)
        ((GNetControl)graphicObject).Config.ControlProperties.Add(item);

      foreach (var item in producedEvents)
        ((GNetControl)graphicObject).Config.ControlEvents.Add(item);

      return memento;
    }
  }
}
