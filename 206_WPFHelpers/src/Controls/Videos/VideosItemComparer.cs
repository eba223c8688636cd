/*
 * Lets hash-based collections compare VideosItem values by handing both equality and hashing to
 * the item's own Equals and GetHashCode.
 */
namespace WPFHelpers.Controls.Videos {
  using Kernel;
  using System;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;

  public class VideosItemComparer : IEqualityComparer<VideosItem> {
    public bool Equals(VideosItem imageA, VideosItem imageB) {
      // A null imageA throws here.
      if (imageA.Equals(imageB)) {
        return true;
      }
      return false;
    }

    public int GetHashCode(VideosItem obj) {
      return obj.GetHashCode();
    }
  }
}
