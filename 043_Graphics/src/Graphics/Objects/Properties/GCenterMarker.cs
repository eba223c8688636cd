/*
 * Keeps a marker's position as fractions of a given width and height, plus a flag saying whether
 * it sits exactly at the middle, and turns those fractions into absolute coordinates on request.
 * Setters report changes through SetChanged, inherited from GLocation. Moving either fraction away
 * from 0.5 clears the middle flag. The marker's size is fixed at 8x8.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties
{
  [DataContract ( Name = "GCenterMarker", Namespace="Graphics.Objects.Properties")]
  public class GCenterMarker : GLocation
  {
    #region メンバ変数

    [DataMember(Name="PositionCenter")]
    private bool m_bPositionCenter;

    [DataMember (Name = "CenterX")]
    private double m_fCenterX;
    
    [DataMember(Name="CenterY")]
    private double m_fCenterY;

    [DataMember(Name="RotatedCenterCalculated")]
    private bool m_bRotatedCenterCalculated;

    bool m_bVisible = false;

    private bool m_bDisposed = false;

    #endregion

    #region コンストラクタ
    public GCenterMarker ()
    {
      // The flag is set before the fractions. Both fractions are 0.5, so their setters leave it
      // true.
      m_bPositionCenter = true;

      CenterX = 0.5;
      CenterY = 0.5;

      m_bVisible = false;
    }

    public GCenterMarker (double left, double top, double width, double height) : this ()
    {
      _Left = left;
      _Top = top;
      // Example: left 96 and width 200 give (96+4)/200 = 0.5, so the flag stays true only when the
      // result lands exactly on 0.5.
      CenterX = ( left + 4 ) / width;      // 8x8の半分(4pixel)ずらして表示する
      CenterY = ( top + 4 ) / height;
    }
    #endregion

    #region プロパティ

    public override bool InUndoRedo
    {
      get
      {
        return m_bInUndoRedo;
      }
      set
      {
        m_bInUndoRedo = value;
        // Passes the undo/redo state on to the Left and Top location parts, so their own changes
        // follow the same mode.
        Left.InUndoRedo = value;
        Top.InUndoRedo = value;
      }
    }

    public bool Visible
    {
      get
      {
        return m_bVisible;
      }
      set
      {
        m_bVisible = value;
        SetChanged("Visible");
      }
    }

    [Browsable(false)]
    public bool PositionCenter
    {
      get
      {
        return m_bPositionCenter;
      }
      set
      {
        if (m_bPositionCenter == value )
          return;

        m_bPositionCenter = value;
        SetChanged("PositionCenter");
      }

    }

    [Browsable(false)]
    public double CenterX
    {
      get
      {
        return m_fCenterX;
      }
      set
      {
        if (m_fCenterX == value)
          return;

        // Only a value other than 0.5 clears the flag. Setting a fraction back to 0.5 never sets
        // the flag true again.
        if (value != 0.5)
        {
          PositionCenter = false;
        }

        m_fCenterX = value;
        SetChanged("CenterX");
      }
    }

    [Browsable(false)]
    public double CenterY
    {
      get
      {
        return m_fCenterY;
      }
      set
      {
        if (m_fCenterY == value)
          return;

        if (value != 0.5)
        {
          PositionCenter = false;
        }

        m_fCenterY = value;
        SetChanged("CenterY");
      }
    }

    /// <summary>
    /// 絶対座標でのマーカーのX座標を測定
    /// </summary>
    public double GetAbsolutePositionX(double left, double width)
    {
      // Example: left 10, width 200 and CenterX 0.5 give 10 + 100 = 110.
      return left + m_fCenterX * width;
    }

    /// <summary>
    /// 絶対座標でのマーカーのY座標を測定
    /// </summary>
    public double GetAbsolutePositionY(double top, double height)
    {
      return top + m_fCenterY * height;
    }


    [Browsable(false)]
    public bool RotatedCenterCalculated
    {
      get
      {
        return m_bRotatedCenterCalculated;
      }
      set
      {
        m_bRotatedCenterCalculated = value;
        SetChanged("RotatedCenterCalculated");
      }
    }

    [Browsable(false)]
    public int Width
    {
      get { return 8; }
    }

    [Browsable(false)]
    public int Height
    {
      get { return 8; }
    }

    #endregion

    #region メソッド
    public object Clone()
    {
      GCenterMarker marker = new GCenterMarker();
      marker._Left = this._Left;
      marker._Top = this._Top;
      marker.CenterX = this.CenterX;
      marker.CenterY = this.CenterY;
      marker.RotatedCenterCalculated = this.RotatedCenterCalculated;
      // Copied last because the CenterX and CenterY setters above may have cleared the flag.
      // Copying it afterwards restores the source's value.
      marker.PositionCenter = this.PositionCenter;
      return marker;
    }

    // IDisposable
    protected override void Dispose(bool disposing)
    {
      // This guard means repeated Dispose calls run the base disposal only once.
      if (!m_bDisposed)
      {
        base.Dispose(disposing);
        m_bDisposed = true;
      }
    }

    #endregion
  }
}
