/*
 * Defines a two-state visibility value; Hidden is first, so it is zero and the default.
 */
using System.Windows;
using System.Windows.Controls;


namespace DataTreeViewer
{
  public enum visibility
  {
    Hidden,
    Visible
  }
}
