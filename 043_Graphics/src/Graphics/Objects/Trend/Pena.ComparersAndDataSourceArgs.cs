/*
 * Part of the Pena class covering disposal, a reflection-based colour match, a property-name
 * comparer, and the delegate and argument type for data source change notifications. Dispose(bool)
 * disposes PenColor2, scaleRestriction and plotValue, empties the Values and Keys lists, and drops
 * references, guarded by IsDisposed.
 */
namespace Graphics.Objects.Trend {
  using Kernel.Tag;
  using Microsoft.Research.DynamicDataDisplay;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Reflection;

  public partial class Pena : IPena, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDisposable, IEventHandler {
   public delegate void DataSourceChangedDelegate(DataSourceChangedArgs args);

   /// <summary>
   /// Matches on string form, so two distinct objects whose ToString output is equal count as a
   /// match.
   /// </summary>
   private bool MatchesPenColor(PropertyInfo a) {
    return a.GetValue(this, null).ToString().Equals(PenColor2.ToString());
   }

   #region IDisposable Members

   /// <summary>
   /// When disposing is false, only IsDisposed is set; after the first call, later calls do
   /// nothing.
   /// </summary>
   protected virtual void Dispose(bool disposing) {
    if (!this.IsDisposed) {
     if (disposing) {
      if (PenColor2 != null) {
       PenColor2.Dispose();
       PenColor2 = null;
      }
      if (scaleRestriction != null) {
       scaleRestriction.Dispose();
       scaleRestriction = null;
      }
      if (DataSource != null)
       DataSource = null;
      if (Values != null) {
       for (int i = 0; i < Values.Count; i++)
        Values[i] = null;
       Values.Clear();
       Values = null;
      }
      if (Keys != null) {
       for (int i = 0; i < Keys.Count; i++)
        Keys[i] = null;
       Keys.Clear();
       Keys = null;
      }
      if (tagEvent != null)
       tagEvent = null;
      if (plotValue != null) {
       plotValue.Dispose();
       plotValue = null;
      }
      Title = null;
      Label = null;
      tagValue = null;
      descriptionValue = null;
      Thickness2 = null;
      scaleMaximum = null;
      Offset = null;
      compiledDocument = null;
     }
     this.IsDisposed = true;
    }
   }
   #endregion

   #region IComparable Members

   public static readonly IComparer<PropertyInfo> CompareByName = new NameComparer();

   #endregion

   private class NameComparer : IComparer<PropertyInfo> {
    #region IComparer<PropertyInfo> Members

    /// <summary>
    /// A null on either side yields 0; otherwise names use culture-sensitive string.CompareTo, so
    /// "Color" sorts before "Title".
    /// </summary>
    public int Compare(PropertyInfo a, PropertyInfo b) {
     if (a == null)
      return 0;

     if (a == b)
      return 0;

     if (b == null)
      return 0;

     return a.Name.CompareTo(b.Name);
    }
    #endregion
   }
  }

  /// <summary>
  /// Payload passed to DataSourceChangedDelegate handlers.
  /// </summary>
  public class DataSourceChangedArgs {
   public IPena pen;
   public LineGraph graph;
   public bool isStarting;
  }
}
