/*
 * Lets the user drag the rotation center of a rotatable graphic object held in the Tag of a
 * ContentControl. Once loaded, the thumb places itself at the marker's normalized CenterX/CenterY
 * times the object size, and it listens for marker, size and zoom changes. A drag takes a snapshot
 * of the marker and starts a 100 ms timer that scrolls the view and moves the center while the
 * pointer sits at a scroll edge; otherwise each drag delta moves the center. On completion it
 * records undo data, restores the state from before the drag and reapplies the whole drag as one
 * delta inside a compound undo step.
 */
using Graphics.Controls;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

using WPFHelpers.Utils;


namespace Graphics.Objects.Thumbs;

public class CenterThumb:Thumb
{
 /// <summary>
 /// Rotation angle of the ContentControl in radians, read at drag start and used to turn scroll
 /// amounts into the object's unrotated frame.
 /// </summary>
 private double ma;
 private Adorner adr;
 private ContentControl contentControl;
 private Canvas canvas;
 private GView gui;
 private AbstractGObjectWithActionRotatable Component;
 private AbstractGObjectWithActionRotatable CaTmp;
 private TranslateTransform trans=new ();
 /// <summary>
 /// Current center position in object units, before the zoom is divided out.
 /// </summary>
 private double X,Y;
 /// <summary>
 /// Translate offsets from before the drag, handed to the undo record on completion.
 /// </summary>
 private double TmpOffX, TmpOffY;
 /// <summary>
 /// Copy of the center marker taken at drag start, so undo can return to the old marker.
 /// </summary>
 private GCenterMarker cenTmp;
 private GCenterMarker centerMarker;
 private Shape center;
 private Point begPoint, endPoint;
 /// <summary>
 /// Fires MouseMove through the dispatcher while a drag is in progress, and is disposed on
 /// completion.
 /// </summary>
 private Timer myTime;

 protected delegate void OnMouseWhile();
 protected OnMouseWhile MouseWhile;

 /// <summary>
 /// True while the timer is scrolling, so that DragDelta ignores ordinary deltas and the two paths
 /// do not both move the center.
 /// </summary>
 private bool  InTimer;

 public CenterThumb()
  {
   DragDelta+=centerThumb_DragDelta;
   DragStarted+=centerThumb_DragStarted;
   DragCompleted+=centerThumb_DragCompleted;
   Loaded+=CenterThumb_Loaded;
  }

 private void CenterThumb_Loaded(object sender,RoutedEventArgs e)
  {
   // The thumb only works when its DataContext is a ContentControl whose Tag is a rotatable
   // object; otherwise it stays hidden.
   if(!(DataContext is ContentControl) || !(((ContentControl)DataContext).Tag is AbstractGObjectWithActionRotatable))
    {
     Visibility=Visibility.Hidden;
     e.Handled=true;
     return;
    }

   Component=((ContentControl)DataContext).Tag as AbstractGObjectWithActionRotatable;

   centerMarker=Component.CenterMarker;

   if(centerMarker!=null)
    centerMarker.RegisterOnPropertyChanged(ProcessPropertyChanged);
   Component.Size.RegisterOnPropertyChanged(ProcessPropertyChanged);

   // The Ellipse named CenterMarker in the parent Grid is the visible dot that UpdatePosition
   // moves along with the thumb.
   if(((Grid)VisualParent).FindName("CenterMarker")!=null)
    center=(Ellipse)((Grid)VisualParent).FindName("CenterMarker");

   UpdatePosition();
   UpdateVisible();

   ((ResizeRotateChrome)TemplatedParent)!.RegisterOnPropertyChanged(ProcessPropertyChanged);

   e.Handled=true;
  }

 private void centerThumb_DragStarted(object sender, DragStartedEventArgs e)
  {
   begPoint=Mouse.GetPosition(Parent as Window);

   contentControl=DataContext as ContentControl;

   Component=contentControl.Tag as AbstractGObjectWithActionRotatable;

   canvas=contentControl.Parent as Canvas;

   gui=UIHelper.FindVisualAncestorByType<GView>(canvas);

   cenTmp=Component.CenterMarker.Clone() as GCenterMarker;

   TmpOffX=Component.GAngle.TranslateOffsetX;
   TmpOffY=Component.GAngle.TranslateOffsetY;

   MouseWhile=MouseMove;
   myTime=new Timer(OnTimer);
   // Due time 0 and period 100 make the first tick fire at once and later ticks every 100 ms.
   myTime.Change(0,100);

   // Holds the canvas size fixed during the drag; DragCompleted sets CanShrink back to true.
   DynamicCanvas.CanShrink=false;

   if(contentControl==null)
    return;

   // A compound step is opened only if none is already open, so the drag becomes one undo step
   // that is closed on completion.
   if(((FrameworkElement)contentControl).DataContext is GView && !((GView)((FrameworkElement)contentControl).DataContext).IsCompoundindDo)
    ((GView)contentControl.DataContext).BeginCompoundDo();

   // Full clone of the object from before the drag, which DragCompleted uses to restore the state
   // before it replays the drag.
   CaTmp=Component.Clone() as AbstractGObjectWithActionRotatable;

   // Replaces the logical parent found earlier with the visual parent; without a Canvas the angle
   // is not read.
   if ((canvas=VisualTreeHelper.GetParent(contentControl) as Canvas)==null)
    return;

   RotateTransform?rotateTransform;
   // The rotation is either the first child of a TransformGroup or the RenderTransform itself;
   // degrees are turned into radians, so 30° gives about 0.5236.
   if(contentControl.RenderTransform is TransformGroup)
    rotateTransform=((TransformGroup)contentControl.RenderTransform).Children[0] as RotateTransform;
   else
    rotateTransform=contentControl.RenderTransform as RotateTransform;

   if(rotateTransform!=null)
    ma=rotateTransform!.Angle*Math.PI/180.0;
   else
    ma=0;
  }


 /// <summary>
 /// Runs on a timer thread, so Dispatcher.Invoke hands the work to the UI thread and waits for it
 /// to finish.
 /// </summary>
 private void OnTimer(object? state)
  {
   Dispatcher.Invoke(MouseWhile);
  }


 private void MouseMove()
  {
   bool dx,rx,dy,uy; //Flags for end of screen, right, left, down and up

   if(gui==null)
    return;

   ViewEdge ve=gui.GetCurrentScrollViewerEdge(true);

   dx=(ve&ViewEdge.Right)!=0;
   rx=(ve&ViewEdge.Left)!=0;
   dy=(ve&ViewEdge.Bottom)!=0;
   uy=(ve&ViewEdge.Top)!=0;

   double ScrollHorizontal=0d;
   double ScrollVertical =0d;

   // The later checks win: if both Right and Left are set, dx overrides rx, and uy overrides dy.
   if(rx)
    ScrollHorizontal=-gui.ScrollMovementLimit*gui.ResizeMultiplier;

   if(dx)
    ScrollHorizontal=gui.ScrollMovementLimit*gui.ResizeMultiplier;

   if(dy)
    ScrollVertical=gui.ScrollMovementLimit*gui.ResizeMultiplier;

   if(uy)
    ScrollVertical = -gui.ScrollMovementLimit*gui.ResizeMultiplier;

   InTimer=ScrollHorizontal!= 0 || ScrollVertical!=0;

   if(!InTimer)
    return;

   double scale=((ResizeRotateChrome)TemplatedParent)!.ZoomLevel;

   // Below a zoom of 1 the step is multiplied by the scale, otherwise divided by it; at zoom 2 a
   // step of 20 becomes 10.
   if(scale<1)
    {
     ScrollHorizontal*=scale;
     ScrollVertical*=scale;
    }
   else
    {
     ScrollHorizontal/=scale;
     ScrollVertical/=scale;
    }

   double cos = Math.Cos(ma);
   double sin = Math.Sin(ma);

   // Rotates the screen-space scroll into the object's own axes; at ma = 90° cos is 0 and sin is
   // 1, so OffX = vertical and OffY = -horizontal.
   double OffX = cos*ScrollHorizontal+sin*ScrollVertical;
   double OffY =-sin*ScrollHorizontal+cos*ScrollVertical;

   UpdatePosition(OffX,OffY);

   Component.CenterMarker._Left=X;
   Component.CenterMarker._Top =Y;

   // Clamping the size to at least 1 keeps the division away from zero while the normalized center
   // is computed.
   double width =(Component.Size._Width<1d)?1d:Component.Size._Width;
   double height=(Component.Size._Height<1d)?1d:Component.Size._Height;

   Component.CenterMarker.CenterX=X/width;
   Component.CenterMarker.CenterY=Y/height;

   Component.CenterMarker.PositionCenter=false;

   InvalidateMeasure();

   InvalidateArrange();

   Component.UpdateRotatedCenter(contentControl!.RenderTransformOrigin.X,contentControl!.RenderTransformOrigin.Y);

   Component.UpdateObjectCenter();

   gui.AdjustPanel();

   // Scrolls the view by the scaled amounts, truncated to whole numbers.
   gui.UpdateScrollViewerOffset((int)ScrollHorizontal,(int)ScrollVertical,ViewEdge.None);
  }

 private void centerThumb_DragDelta(object sender,DragDeltaEventArgs e)
  {
   double scale;
   double width, height;

   if(Component==null)
    return;

   if(gui ==null)
    return;

   if(InTimer)
    {
     e.Handled=true;
     return;
    }

   if(contentControl==null)
    {
     e.Handled=true;
     return;
    }

   scale=((ResizeRotateChrome)TemplatedParent)!.ZoomLevel;

   // The drag delta is multiplied by the zoom level, the opposite of the division done when the
   // thumb is placed.
   double offW=e.HorizontalChange*scale;
   double offH=e.VerticalChange*scale;

   UpdatePosition(offW,offH);

   Component.CenterMarker._Left=X;
   Component.CenterMarker._Top =Y;

   if(Component.Size._Width<1d)
    width=1d;
   else
    width=Component.Size._Width;

   if(Component.Size._Height<1d)
    height=1d;
   else
    height=Component.Size._Height;

   // The normalized center is left/width, so a marker at 50 on a width of 200 gives CenterX 0.25.
   Component.CenterMarker.CenterX=Component.CenterMarker._Left/width;
   Component.CenterMarker.CenterY=Component.CenterMarker._Top/height;

   Component.CenterMarker.PositionCenter=false;

   InvalidateMeasure();

   InvalidateArrange();

   Component.UpdateRotatedCenter(contentControl.RenderTransformOrigin.X,contentControl.RenderTransformOrigin.Y);

   Component.UpdateObjectCenter();

   gui.AdjustPanel();

   e.Handled=true;
  }

 private void centerThumb_DragCompleted(object sender,DragCompletedEventArgs e)
  {
   if(Component==null)
    return;

   if(myTime!=null)
    {
     InTimer=false;
     myTime.Dispose();
     myTime=null;
    }

   endPoint=Mouse.GetPosition(Parent as Window);

   centerMarker.PositionCenter=false;

   if(contentControl!=null)
    {
     if(contentControl.DataContext is GView)
      {
       GView view=(GView)contentControl.DataContext;

       List<object> ls=new ();
       ls.Add(cenTmp);
       ls.Add(TmpOffX);
       ls.Add(TmpOffY);

       // The list holds, in this order, the marker copy and both translate offsets from before the
       // drag.
       view.CreateThumbUndoRedo(Component,ls,this);

       // The whole drag as one delta: a start of (100,50) and an end of (130,40) give (30,-10).
       DragDeltaEventArgs de2=new (endPoint.X-begPoint.X,endPoint.Y-begPoint.Y);

       double angle=Component.GAngle.DoubleAngle;

       // Returns the translate offsets and the marker to their pre-drag values, then reapplies the
       // total delta, with the angle held at zero while the replay runs and put back afterwards.
       Component.GAngle.TranslateOffsetX=CaTmp.GAngle.TranslateOffsetX;
       Component.GAngle.TranslateOffsetY=CaTmp.GAngle.TranslateOffsetY;

       Component.CenterMarker._Left=CaTmp.CenterMarker._Left;
       Component.CenterMarker._Top =CaTmp.CenterMarker._Top;
       Component.CenterMarker.CenterX=CaTmp.CenterMarker.CenterX;
       Component.CenterMarker.CenterY=CaTmp.CenterMarker.CenterY;
       Component.CenterMarker.PositionCenter=CaTmp.CenterMarker.PositionCenter;

       Component.UpdateObjectCenter();
       Component.UpdateObjectTranslateTransform();

       Component.GAngle.DoubleAngle=0d;

       UpdatePosition();

       centerThumb_DragDelta(sender,de2);

       Component.GAngle.DoubleAngle=angle;

       if(view.IsCompoundindDo)
        view.EndCompoundDo();

       // Input priority queues the panel adjustment behind the dispatcher work already pending.
       Dispatcher.BeginInvoke(DispatcherPriority.Input,new Action(AdjustPanel));
      }

     if(adr!=null)
      {
       AdornerLayer al=AdornerLayer.GetAdornerLayer(canvas);

       if(al!=null)
        al.Remove(adr);

       adr=null;
      }
    }

   DynamicCanvas.CanShrink=true;
   DynamicCanvas.AdjustScroll=true;
  }

 /// <summary>
 /// X = CenterX times width; with CenterX 0.5, width 200 and zoom 2, X is 100, the thumb goes to
 /// 49.5 and the ellipse to 50.5. An InvalidOperationException thrown during the update is
 /// swallowed.
 /// </summary>
 public void UpdatePosition()
  {
   try
    {
     if(Component==null)
      return;

     if(Component.Component.DataContext==null)
      return;

     if(Component.CenterMarker!=null)
      {
       double scale;

       scale=((ResizeRotateChrome)TemplatedParent)!.ZoomLevel;

       X=Component.CenterMarker.CenterX*Component.Size._Width;
       Y=Component.CenterMarker.CenterY*Component.Size._Height;

       trans.X=(X-1)/scale;
       trans.Y=(Y-1)/scale;

       ((TransformGroup)RenderTransform).Children[0]=trans;

       ((TransformGroup)center!.RenderTransform).Children[0]=new TranslateTransform((X+1)/scale,(Y+1)/scale);
      }
    }
   catch(InvalidOperationException)
    {
    }
  }


 /// <summary>
 /// The parameters are offsets added to the X and Y fields, but only while the pointer is within
 /// one canvas size outside each side of topCanvas; the transforms are rewritten in every case.
 /// </summary>
 public void UpdatePosition(double X,double Y)
  {
  double scale;

  if(Component==null)
   return;

  scale=((ResizeRotateChrome)TemplatedParent)!.ZoomLevel;

  Canvas cv=(Component.Component.DataContext as GView)!.topCanvas!;
  Point pos=Mouse.GetPosition(cv);
  double ydown=-cv.ActualHeight;
  double yup=cv.ActualHeight*2;
  double xleft=-cv.ActualWidth;
  double xright=cv.ActualWidth*2;

  if(pos.X>=xleft && pos.X<=xright && pos.Y>=ydown && pos.Y <=yup)
   {
    this.X+=X;
    this.Y+=Y;

    trans.X=(this.X-1)/scale;
    trans.Y=(this.Y-1)/scale;
   }

  ((TransformGroup)RenderTransform).Children[0]=trans;

  ((TransformGroup)center.RenderTransform).Children[0]=new TranslateTransform((this.X+1)/scale,(this.Y+1)/scale);
  }

 protected void ProcessPropertyChanged(object obj, System.ComponentModel.PropertyChangedEventArgs e)
  {
   // Changes are ignored during a drag, because the drag handlers place the thumb themselves.
   if(IsDragging)
    return;

   if (obj==centerMarker)
    {
     if(e.PropertyName == "CenterX"
      || e.PropertyName == "CenterY"
      || e.PropertyName == "LocationValue")
      UpdatePosition();
     else if(e.PropertyName=="Visible")
      UpdateVisible();
    }
   else
    {
     // A ZoomLevel change from any other source also moves the thumb.
     if (obj == Component.Size || e.PropertyName == "ZoomLevel")
      UpdatePosition();
    }
  }


 private void UpdateVisible()
  {
   if(Component==null)
    return;

   // A missing or hidden marker hides the thumb and makes the ellipse fully transparent.
   Visibility=(centerMarker!=null && centerMarker.Visible)?Visibility.Visible:Visibility.Hidden;
   center.Opacity=(centerMarker!=null && centerMarker.Visible)?1:0;
  }


 private void AdjustPanel()
  {
   gui.AdjustPanel();
  }
 }
