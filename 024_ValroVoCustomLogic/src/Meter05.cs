/*
 * Positions a marker image and label along a rectangle to show where the "fValue" screen tag sits
 * between its MinValue and MaxValue members. The Document setter must run first: it stores the
 * window and the three graphic objects that the other members read. Tag binding goes through
 * setScreenTag/getScreenTag, which raise the ScreenTagChanging and ScreenTagChanged events around
 * each real change. The script handlers then read fValue, and Dispose releases the graphic
 * objects.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AppClient;
namespace ValroVo.CustomLogic
{
   public class Meter05 : IDocumentLogic, IDisposable
   {
      #region Private Members
      /// <summary>
      /// This field is static, so every instance shares one window. The most recent Document
      /// assignment sets it, and Dispose on any instance clears it for all of them.
      /// </summary>
      private static IGWindow m_oWindow = null;
      IRectangle m_Rectangle2 = null;
      IBitmap m_Image2 = null;
      ILabel m_Label1 = null;
      #endregion
      #region Public Methods
      /// <summary>
      /// Looks up the window and the three graphic objects by name and casts them. An object with a
      /// different type makes its cast throw InvalidCastException.
      /// </summary>
      public IGDocumentWrapper Document
      {
          set
          {
             m_oWindow = value.getWindow();
             m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
             m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
             m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
          }
      }
      static IGWindow Window
      {
         get { return m_oWindow; }
      }
      /// <summary>
      /// These static wrappers forward to the shared window. They throw NullReferenceException if
      /// used before Document is set or after Dispose.
      /// </summary>
      static double Width
      {
         get { return m_oWindow.Width; }
         set { m_oWindow.Width = value; }
      }
      static double Height
      {
         get { return m_oWindow.Height; }
         set { m_oWindow.Height = value; }
      }
      static double Left
      {
         get { return m_oWindow.Left; }
         set { m_oWindow.Left = value; }
      }
      static double Top
      {
         get { return m_oWindow.Top; }
         set { m_oWindow.Top = value; }
      }
      static string Title
      {
         get { return m_oWindow.Title; }
         set { m_oWindow.Title = value; }
      }
      static void Maximize()
      {
         m_oWindow.Maximize();
      }
      static void Minimize()
      {
         m_oWindow.Minimize();
      }
      static void Restore()
      {
         m_oWindow.Restore();
      }
      static void Close()
      {
         m_oWindow.Close();
      }
      static void Print(string title)
      {
          m_oWindow.Print(title);
      }                          

      IRectangle Rectangle2 
      {
         get {return this.m_Rectangle2;} 
      }
      IBitmap Image2 
      {
         get {return this.m_Image2;} 
      }
      ILabel Label1 
      {
         get {return this.m_Label1;} 
      }            
      #endregion
      
      #region Web service
      static bool IsRunningWeb = false;
      #endregion

      #region Public SET/GET
      ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
      /// <summary>
      /// The tag is replaced only when its _Name differs, so assigning a tag with the same name is
      /// ignored and raises no events. The Changing event fires before the assignment and the
      /// Changed event fires after it.
      /// </summary>
      private ScriptTagWrapper fValue
      {
         get
         { return m_fValue; }
         set
         {
            if (m_fValue._Name != value._Name)
            {
               OnScreenTagChanging("fValue");
               m_fValue = value;
               OnScreenTagChanged("fValue");
            }
         }
      }
      /// <summary>
      /// The name match is case-insensitive through ToUpper, so "fvalue" and "FVALUE" both bind.
      /// Unknown names are silently ignored.
      /// </summary>
      public void setScreenTag(string varName, ScriptTagWrapper tag)
      {
         switch (varName.ToUpper())
         {
            case "FVALUE":
               this.fValue = tag;
               break;
         }
      }
      public ScriptTagWrapper getScreenTag(string varName)
      {
         switch (varName.ToUpper())
         {
            case "FVALUE":
               return this.fValue;
         }
         return null;
      }

      /// <summary>
      /// Example: "#fValue.Min" splits into ["#fValue", "Min"] and the '#' is stripped. If the
      /// bound tag's _Name is "a/b/Tank1", the last path segment plus the suffix gives "Tank1.Min",
      /// which is then normalized. Any exception, such as an unknown name making getScreenTag
      /// return null, is swallowed and null is returned.
      /// </summary>
      public object getScreenTagValue(string screenTagExpr)
      {
         try
         {
            string[] screenTagExprSplit = new string[] { screenTagExpr };
            if (screenTagExpr.Contains('.'))
            {
               screenTagExprSplit = screenTagExpr.Split('.');
            }

            // Replace removes every '#' in the first segment, not just a leading one.
            string screenTagValueRuntimeCall = this.getScreenTag(screenTagExprSplit[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

            //Append the rest
            if (screenTagExprSplit.Length > 1)
            {
               for (int i = 1; i < screenTagExprSplit.Length; i++)
               {
                  screenTagValueRuntimeCall = screenTagValueRuntimeCall + '.' + screenTagExprSplit[i];
               }
            }

            return ScreenTagItem.NormalizeRuntimeCall(screenTagValueRuntimeCall);
         }
         catch { }

         return null;
      }

      public event ScreenTagChangingHandler ScreenTagChanging;
      /// <summary>
      /// The handler is removed before it is added, so a repeated registration of the same method
      /// on the same target leaves exactly one subscription.
      /// </summary>
      public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
      {
         if (null == ScreenTagChanging)
         {
            ScreenTagChanging += handler;
         }
         else
         {
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
         }
      }

      /// <summary>
      /// A match needs both the same Method and the same Target. GetInvocationList returns a copy,
      /// so removing entries inside the loop does not disturb the iteration.
      /// </summary>
      public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
      {
         if (ScreenTagChanging != null)
           foreach (ScreenTagChangingHandler currentHandler in ScreenTagChanging.GetInvocationList())
             if (currentHandler.Method == handler.Method && currentHandler.Target == handler.Target)
                ScreenTagChanging -= currentHandler;
      }

      private void OnScreenTagChanging(string screenTag)
      {
         if (null != ScreenTagChanging)
         {
            ScreenTagChanging(screenTag);
         }
      }

      public event ScreenTagChangedHandler ScreenTagChanged;
      public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
      {
         if (null == ScreenTagChanged)
         {
            ScreenTagChanged += handler;
         }
         else
         {
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
         }
      }

      public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
      {
         if (ScreenTagChanged != null)
           foreach (ScreenTagChangedHandler currentHandler in ScreenTagChanged.GetInvocationList())
             if (currentHandler.Method == handler.Method && currentHandler.Target == handler.Target)
                ScreenTagChanged -= currentHandler;
      }

      private void OnScreenTagChanged(string screenTag)
      {
         if (null != ScreenTagChanged)
         {
            ScreenTagChanged(screenTag);
         }
      }
      #endregion
     
      #region Dispose
      /// <summary>
      /// The three graphic objects are disposed and nulled, which makes a second call do nothing.
      /// The window is only dropped, not closed or disposed.
      /// </summary>
      public void Dispose()
      {
         if (null != m_Rectangle2)
         {
            m_Rectangle2.Dispose();
            m_Rectangle2 = null;
         }
         if (null != m_Image2)
         {
            m_Image2.Dispose();
            m_Image2 = null;
         }
         if (null != m_Label1)
         {
            m_Label1.Dispose();
            m_Label1 = null;
         }
         if (null != m_oWindow)
         {
            m_oWindow = null;
         }
      }
      #endregion

      #region Event Handlers
      #region Script f617f9ba_c905_4816_a1de_5fc0702b9030
      public void Func____f617f9ba_c905_4816_a1de_5fc0702b9030(ILogicalUnit sender)
      {

                
                // The minimum and maximum come from the tag's ".MinValue" and ".MaxValue" members,
                // read on every call.
                double nValueMin = fValue.GetMember(".MinValue").Value; 
                double nValueMax = fValue.GetMember(".MaxValue").Value; 
                double nValueRange = nValueMax-nValueMin;
                // The value is scaled to a fraction of the range. Example: min 0, max 200 and
                // value 50 give 0.25. When min equals max, the double division yields infinity or
                // NaN instead of throwing.
                double nValue = (fValue.Value-nValueMin)/nValueRange;
                
                // A negative fraction is mirrored to its absolute value. With min 0 and max 200, a
                // value of -20 gives -0.1, which becomes 0.1. Values above max still give
                // fractions above 1.
                if (nValue < 0) nValue*=-1;
                
                // The fraction is scaled by the rectangle's width. A fraction of 0.25 on a width
                // of 400 puts both the image and the label at Left = 100.
                double nNuevaPos = nValue*Rectangle2.Width;
                Image2.Left = nNuevaPos;
                Label1.Left = nNuevaPos;
                


        }//Func____f617f9ba_c905_4816_a1de_5fc0702b9030
      public Kernel.Tag.ITagProperty[] GetTagsf617f9ba_c905_4816_a1de_5fc0702b9030()
      {
         return new Kernel.Tag.ITagProperty[]{};
         
         
         
      }//GetTags
      /// <summary>
      /// Fills the array in the order MinValue, MaxValue, then fValue itself. If any lookup throws,
      /// the exception is swallowed and the remaining slots stay null.
      /// </summary>
      public Kernel.Tag.ITagProperty[] GetScreenTagsf617f9ba_c905_4816_a1de_5fc0702b9030()
      {
         Kernel.Tag.ITagProperty[] tagarray = new Kernel.Tag.ITagProperty[3];
         try
         {
                  tagarray[0] = fValue.GetMember(".MinValue").GetSubscribedProperty();
                  tagarray[1] = fValue.GetMember(".MaxValue").GetSubscribedProperty();
                  tagarray[2] = fValue.GetSubscribedProperty();
         }
         catch (System.Exception)
         {
            
         }
         return tagarray;
         
      }//GetScreenTags
      #endregion
      #region Script c942a0a9_c642_474e_9dc3_791b3b5b7348
      /// <summary>
      /// Returns the current value of the bound tag.
      /// </summary>
      public object Func____c942a0a9_c642_474e_9dc3_791b3b5b7348(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
      {
         return fValue.Value;
         
      }//Func____c942a0a9_c642_474e_9dc3_791b3b5b7348
      public Kernel.Tag.ITagProperty[] GetTagsc942a0a9_c642_474e_9dc3_791b3b5b7348()
      {
         return new Kernel.Tag.ITagProperty[]{};
         
      }//GetTags
      public Kernel.Tag.ITagProperty[] GetScreenTagsc942a0a9_c642_474e_9dc3_791b3b5b7348()
      {
         // Only fValue's own subscribed property is reported, so this script depends on the tag
         // value alone.
         return new Kernel.Tag.ITagProperty[]{fValue.GetSubscribedProperty()};
         
      }//GetScreenTags
      #endregion

      /// <summary>
      /// Passes the "Startup" name to the service client helper when the document starts.
      /// </summary>
      public void Startup(ILogicalUnit sender)
      {
         RunServiceClientHelper.RunServiceClient("Startup");
      }
      #endregion
   }
}
