namespace ValroVo.CustomLogic
{
  /// <summary>
  /// Screen logic for the filling display. The runtime binds the graphic objects by name through
  /// Document and calls the Func and GetTags members by their suffix ids.
  /// </summary>
  public class ScrFilling : Graphics.IDocumentLogic, System.IDisposable
  {
    /// <summary>
    /// The window field is static, so it is shared by every instance of this screen. The last
    /// Document assignment wins, and Dispose on any instance clears it for all of them.
    /// </summary>
    private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow;
    private static bool IsRunningWeb;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap37;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap36;
    private Graphics.Objects.ScriptObjects.IBitmap m_Cap3;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap20;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap17;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap12;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap4;
    private Graphics.Objects.ScriptObjects.ILine m_Line1;
    private Graphics.Objects.ScriptObjects.ILine m_Line2;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap26;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap19;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap1;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bottle1;
    private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle1;
    private Graphics.Objects.ScriptObjects.IRectangle m_WaterLevel;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bottle3;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap5;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap2;
    private Graphics.Objects.ScriptObjects.IBitmap m_LabelQuamelin;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap3;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap6;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap11;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap9;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap8;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap10;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap13;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap14;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap15;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bottle2;
    private Graphics.Objects.ScriptObjects.IBitmap m_Cap1;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap16;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bottle0;
    private Graphics.Objects.ScriptObjects.IBitmap m_Cap2;
    private Graphics.Objects.ScriptObjects.ILabel m_Label2;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap18;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap21;
    private Graphics.Objects.ScriptObjects.ILabel m_Label1;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap22;
    private Graphics.Objects.ScriptObjects.IGrouping m_Group1;
    private Graphics.Objects.ScriptObjects.IGrouping m_Group2;
    private Graphics.Objects.ScriptObjects.ILabel m_Label3;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap23;
    private Graphics.Objects.ScriptObjects.ILabel m_Label4;
    private Graphics.Objects.ScriptObjects.ILabel m_Label5;
    private Graphics.Objects.ScriptObjects.ILabel m_Label6;
    private Graphics.Objects.ScriptObjects.ILabel m_Label7;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap27;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap28;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap29;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap24;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap25;
    private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle6;
    private Graphics.Objects.ScriptObjects.ILabel m_Label8;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap30;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap31;
    private Graphics.Objects.ScriptObjects.ILabel m_Label9;
    private Graphics.Objects.ScriptObjects.ILabel m_Label10;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap32;
    private Graphics.Objects.ScriptObjects.ILabel m_Label11;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap33;
    private Graphics.Objects.ScriptObjects.ILabel m_Label12;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap34;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap35;
    private Graphics.Objects.ScriptObjects.ILabel m_Label13;
    private Graphics.Objects.ScriptObjects.ILabel m_Label14;
    private Graphics.Objects.ScriptObjects.ILabel m_Label15;
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap7;

    public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
    {
      set
      {
        // Every object is looked up by the name it has in the screen file. A renamed object makes
        // its cast fail or leaves its field null.
        ScrFilling.m_oWindow = value.getWindow();
        this.m_Bitmap37 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap37");
        this.m_Bitmap36 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap36");
        this.m_Cap3 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Cap3");
        this.m_Bitmap20 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap20");
        this.m_Bitmap17 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap17");
        this.m_Bitmap12 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap12");
        this.m_Bitmap4 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap4");
        this.m_Line1 = (Graphics.Objects.ScriptObjects.ILine) value.getScriptGraphicObjectByName("Line1");
        this.m_Line2 = (Graphics.Objects.ScriptObjects.ILine) value.getScriptGraphicObjectByName("Line2");
        this.m_Bitmap26 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap26");
        this.m_Bitmap19 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap19");
        this.m_Bitmap1 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap1");
        this.m_Bottle1 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bottle1");
        this.m_Rectangle1 = (Graphics.Objects.ScriptObjects.IRectangle) value.getScriptGraphicObjectByName("Rectangle1");
        this.m_WaterLevel = (Graphics.Objects.ScriptObjects.IRectangle) value.getScriptGraphicObjectByName("WaterLevel");
        this.m_Bottle3 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bottle3");
        this.m_Bitmap5 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap5");
        this.m_Bitmap2 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap2");
        this.m_LabelQuamelin = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("LabelQuamelin");
        this.m_Bitmap3 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap3");
        this.m_Bitmap6 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap6");
        this.m_Bitmap11 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap11");
        this.m_Bitmap9 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap9");
        this.m_Bitmap8 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap8");
        this.m_Bitmap10 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap10");
        this.m_Bitmap13 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap13");
        this.m_Bitmap14 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap14");
        this.m_Bitmap15 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap15");
        this.m_Bottle2 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bottle2");
        this.m_Cap1 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Cap1");
        this.m_Bitmap16 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap16");
        this.m_Bottle0 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bottle0");
        this.m_Cap2 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Cap2");
        this.m_Label2 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label2");
        this.m_Bitmap18 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap18");
        this.m_Bitmap21 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap21");
        this.m_Label1 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label1");
        this.m_Bitmap22 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap22");
        this.m_Group1 = (Graphics.Objects.ScriptObjects.IGrouping) value.getScriptGraphicObjectByName("Group1");
        this.m_Group2 = (Graphics.Objects.ScriptObjects.IGrouping) value.getScriptGraphicObjectByName("Group2");
        this.m_Label3 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label3");
        this.m_Bitmap23 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap23");
        this.m_Label4 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label4");
        this.m_Label5 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label5");
        this.m_Label6 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label6");
        this.m_Label7 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label7");
        this.m_Bitmap27 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap27");
        this.m_Bitmap28 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap28");
        this.m_Bitmap29 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap29");
        this.m_Bitmap24 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap24");
        this.m_Bitmap25 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap25");
        this.m_Rectangle6 = (Graphics.Objects.ScriptObjects.IRectangle) value.getScriptGraphicObjectByName("Rectangle6");
        this.m_Label8 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label8");
        this.m_Bitmap30 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap30");
        this.m_Bitmap31 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap31");
        this.m_Label9 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label9");
        this.m_Label10 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label10");
        this.m_Bitmap32 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap32");
        this.m_Label11 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label11");
        this.m_Bitmap33 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap33");
        this.m_Label12 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label12");
        this.m_Bitmap34 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap34");
        this.m_Bitmap35 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap35");
        this.m_Label13 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label13");
        this.m_Label14 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label14");
        this.m_Label15 = (Graphics.Objects.ScriptObjects.ILabel) value.getScriptGraphicObjectByName("Label15");
        this.m_Bitmap7 = (Graphics.Objects.ScriptObjects.IBitmap) value.getScriptGraphicObjectByName("Bitmap7");
      }
    }

    private static Graphics.Objects.ScriptObjects.IGWindow Window => ScrFilling.m_oWindow;

    private static double Width
    {
      get => ScrFilling.m_oWindow.Width;
      set => ScrFilling.m_oWindow.Width = value;
    }

    private static double Height
    {
      get => ScrFilling.m_oWindow.Height;
      set => ScrFilling.m_oWindow.Height = value;
    }

    private static double Left
    {
      get => ScrFilling.m_oWindow.Left;
      set => ScrFilling.m_oWindow.Left = value;
    }

    private static double Top
    {
      get => ScrFilling.m_oWindow.Top;
      set => ScrFilling.m_oWindow.Top = value;
    }

    private static string Title
    {
      get => ScrFilling.m_oWindow.Title;
      set => ScrFilling.m_oWindow.Title = value;
    }

    private static void Maximize() => ScrFilling.m_oWindow.Maximize();

    private static void Minimize() => ScrFilling.m_oWindow.Minimize();

    private static void Restore() => ScrFilling.m_oWindow.Restore();

    private static void Close() => ScrFilling.m_oWindow.Close();

    private static void Print(string title) => ScrFilling.m_oWindow.Print(title);

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap37 => this.m_Bitmap37;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap36 => this.m_Bitmap36;

    private Graphics.Objects.ScriptObjects.IBitmap Cap3 => this.m_Cap3;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap20 => this.m_Bitmap20;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap17 => this.m_Bitmap17;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap12 => this.m_Bitmap12;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap4 => this.m_Bitmap4;

    private Graphics.Objects.ScriptObjects.ILine Line1 => this.m_Line1;

    private Graphics.Objects.ScriptObjects.ILine Line2 => this.m_Line2;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap26 => this.m_Bitmap26;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap19 => this.m_Bitmap19;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap1 => this.m_Bitmap1;

    private Graphics.Objects.ScriptObjects.IBitmap Bottle1 => this.m_Bottle1;

    private Graphics.Objects.ScriptObjects.IRectangle Rectangle1 => this.m_Rectangle1;

    private Graphics.Objects.ScriptObjects.IRectangle WaterLevel => this.m_WaterLevel;

    private Graphics.Objects.ScriptObjects.IBitmap Bottle3 => this.m_Bottle3;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap5 => this.m_Bitmap5;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap2 => this.m_Bitmap2;

    private Graphics.Objects.ScriptObjects.IBitmap LabelQuamelin => this.m_LabelQuamelin;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap3 => this.m_Bitmap3;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap6 => this.m_Bitmap6;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap11 => this.m_Bitmap11;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap9 => this.m_Bitmap9;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap8 => this.m_Bitmap8;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap10 => this.m_Bitmap10;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap13 => this.m_Bitmap13;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap14 => this.m_Bitmap14;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap15 => this.m_Bitmap15;

    private Graphics.Objects.ScriptObjects.IBitmap Bottle2 => this.m_Bottle2;

    private Graphics.Objects.ScriptObjects.IBitmap Cap1 => this.m_Cap1;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap16 => this.m_Bitmap16;

    private Graphics.Objects.ScriptObjects.IBitmap Bottle0 => this.m_Bottle0;

    private Graphics.Objects.ScriptObjects.IBitmap Cap2 => this.m_Cap2;

    private Graphics.Objects.ScriptObjects.ILabel Label2 => this.m_Label2;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap18 => this.m_Bitmap18;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap21 => this.m_Bitmap21;

    private Graphics.Objects.ScriptObjects.ILabel Label1 => this.m_Label1;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap22 => this.m_Bitmap22;

    private Graphics.Objects.ScriptObjects.IGrouping Group1 => this.m_Group1;

    /// <summary>
    /// Group children are taken by position. Reordering the children of Group1 or Group2 in the
    /// screen changes which object these return or makes the cast fail.
    /// </summary>
    private Graphics.Objects.ScriptObjects.IRectangle Rectangle2 => (Graphics.Objects.ScriptObjects.IRectangle) this.Group1.Children[0];

    private Graphics.Objects.ScriptObjects.IRectangle Rectangle3 => (Graphics.Objects.ScriptObjects.IRectangle) this.Group1.Children[1];

    private Graphics.Objects.ScriptObjects.IPolyLine Polyline2 => (Graphics.Objects.ScriptObjects.IPolyLine) this.Group1.Children[2];

    private Graphics.Objects.ScriptObjects.IGrouping Group2 => this.m_Group2;

    private Graphics.Objects.ScriptObjects.IRectangle Rectangle4 => (Graphics.Objects.ScriptObjects.IRectangle) this.Group2.Children[0];

    private Graphics.Objects.ScriptObjects.IRectangle Rectangle5 => (Graphics.Objects.ScriptObjects.IRectangle) this.Group2.Children[1];

    private Graphics.Objects.ScriptObjects.IPolyLine Polyline1 => (Graphics.Objects.ScriptObjects.IPolyLine) this.Group2.Children[2];

    private Graphics.Objects.ScriptObjects.ILabel Label3 => this.m_Label3;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap23 => this.m_Bitmap23;

    private Graphics.Objects.ScriptObjects.ILabel Label4 => this.m_Label4;

    private Graphics.Objects.ScriptObjects.ILabel Label5 => this.m_Label5;

    private Graphics.Objects.ScriptObjects.ILabel Label6 => this.m_Label6;

    private Graphics.Objects.ScriptObjects.ILabel Label7 => this.m_Label7;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap27 => this.m_Bitmap27;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap28 => this.m_Bitmap28;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap29 => this.m_Bitmap29;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap24 => this.m_Bitmap24;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap25 => this.m_Bitmap25;

    private Graphics.Objects.ScriptObjects.IRectangle Rectangle6 => this.m_Rectangle6;

    private Graphics.Objects.ScriptObjects.ILabel Label8 => this.m_Label8;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap30 => this.m_Bitmap30;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap31 => this.m_Bitmap31;

    private Graphics.Objects.ScriptObjects.ILabel Label9 => this.m_Label9;

    private Graphics.Objects.ScriptObjects.ILabel Label10 => this.m_Label10;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap32 => this.m_Bitmap32;

    private Graphics.Objects.ScriptObjects.ILabel Label11 => this.m_Label11;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap33 => this.m_Bitmap33;

    private Graphics.Objects.ScriptObjects.ILabel Label12 => this.m_Label12;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap34 => this.m_Bitmap34;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap35 => this.m_Bitmap35;

    private Graphics.Objects.ScriptObjects.ILabel Label13 => this.m_Label13;

    private Graphics.Objects.ScriptObjects.ILabel Label14 => this.m_Label14;

    private Graphics.Objects.ScriptObjects.ILabel Label15 => this.m_Label15;

    private Graphics.Objects.ScriptObjects.IBitmap Bitmap7 => this.m_Bitmap7;

    public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
    {
    }

    public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName) => (Kernel.Tag.ScriptTagWrapper) null;

    /// <summary>
    /// Accepts "#Name.Member.Sub": strips '#', looks up the screen tag, keeps the last '/' segment
    /// of its name and reattaches the members. Any failure, including getScreenTag returning null
    /// as it does here, is caught and gives null.
    /// </summary>
    public object getScreenTagValue(string screenTagExpr)
    {
      try
      {
        var expr = new string[1]{ screenTagExpr };
        // Without a dot, the whole expression is used as the tag name.
        if (((string) screenTagExpr).Contains('.'))
          expr = ((string) screenTagExpr).Split('.');
        var tagName = System.Linq.Enumerable.Last<string>((System.Collections.Generic.IEnumerable<string>) this.getScreenTag(expr[0].Replace('#'.ToString(), ""))._Name.Split('/'));
        if (expr.Length > 1)
        {
          for (int index = 1; index < expr.Length; ++index)
            tagName = tagName + "." + expr[index];
        }
        return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(tagName);
      }
      catch
      {
      }
      return (object) null;
    }

    public event Graphics.ScreenTagChangingHandler ScreenTagChanging;

    /// <summary>
    /// Removes any subscription with the same method and target before adding, so repeated
    /// registration leaves exactly one.
    /// </summary>
    public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
    {
      if (this.ScreenTagChanging == null)
      {
        this.ScreenTagChanging += handler;
        return;
      }
      this.UnregisterOnScreenTagChanging(handler);
      this.ScreenTagChanging += handler;
    }

    public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
    {
      if (this.ScreenTagChanging == null)
        return;
      // Loops over a snapshot from GetInvocationList, so removing entries inside the loop is
      // allowed. Every match is removed, including duplicates.
      foreach (System.Delegate invocation in this.ScreenTagChanging.GetInvocationList())
      {
        if (invocation.Method == handler.Method && invocation.Target == handler.Target)
          this.ScreenTagChanging -= (Graphics.ScreenTagChangingHandler) invocation;
      }
    }

    private void OnScreenTagChanging(string screenTag)
    {
      if (this.ScreenTagChanging == null)
        return;
      this.ScreenTagChanging(screenTag);
    }

    public event Graphics.ScreenTagChangedHandler ScreenTagChanged;

    /// <summary>
    /// Same single-subscription rule as for ScreenTagChanging.
    /// </summary>
    public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
    {
      if (this.ScreenTagChanged == null)
      {
        this.ScreenTagChanged += handler;
        return;
      }
      this.UnregisterOnScreenTagChanged(handler);
      this.ScreenTagChanged += handler;
    }

    public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
    {
      if (this.ScreenTagChanged == null)
        return;
      foreach (System.Delegate invocation in this.ScreenTagChanged.GetInvocationList())
      {
        if (invocation.Method == handler.Method && invocation.Target == handler.Target)
          this.ScreenTagChanged -= (Graphics.ScreenTagChangedHandler) invocation;
      }
    }

    private void OnScreenTagChanged(string screenTag)
    {
      if (this.ScreenTagChanged == null)
        return;
      this.ScreenTagChanged(screenTag);
    }

    /// <summary>
    /// Disposes each bound object once and then nulls it, so a second Dispose call does nothing.
    /// Group children are not disposed separately.
    /// </summary>
    public void Dispose()
    {
      if (this.m_Bitmap37 != null)
      {
        this.m_Bitmap37.Dispose();
        this.m_Bitmap37 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap36 != null)
      {
        this.m_Bitmap36.Dispose();
        this.m_Bitmap36 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Cap3 != null)
      {
        this.m_Cap3.Dispose();
        this.m_Cap3 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap20 != null)
      {
        this.m_Bitmap20.Dispose();
        this.m_Bitmap20 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap17 != null)
      {
        this.m_Bitmap17.Dispose();
        this.m_Bitmap17 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap12 != null)
      {
        this.m_Bitmap12.Dispose();
        this.m_Bitmap12 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap4 != null)
      {
        this.m_Bitmap4.Dispose();
        this.m_Bitmap4 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Line1 != null)
      {
        this.m_Line1.Dispose();
        this.m_Line1 = (Graphics.Objects.ScriptObjects.ILine) null;
      }
      if (this.m_Line2 != null)
      {
        this.m_Line2.Dispose();
        this.m_Line2 = (Graphics.Objects.ScriptObjects.ILine) null;
      }
      if (this.m_Bitmap26 != null)
      {
        this.m_Bitmap26.Dispose();
        this.m_Bitmap26 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap19 != null)
      {
        this.m_Bitmap19.Dispose();
        this.m_Bitmap19 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap1 != null)
      {
        this.m_Bitmap1.Dispose();
        this.m_Bitmap1 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bottle1 != null)
      {
        this.m_Bottle1.Dispose();
        this.m_Bottle1 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Rectangle1 != null)
      {
        this.m_Rectangle1.Dispose();
        this.m_Rectangle1 = (Graphics.Objects.ScriptObjects.IRectangle) null;
      }
      if (this.m_WaterLevel != null)
      {
        this.m_WaterLevel.Dispose();
        this.m_WaterLevel = (Graphics.Objects.ScriptObjects.IRectangle) null;
      }
      if (this.m_Bottle3 != null)
      {
        this.m_Bottle3.Dispose();
        this.m_Bottle3 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap5 != null)
      {
        this.m_Bitmap5.Dispose();
        this.m_Bitmap5 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap2 != null)
      {
        this.m_Bitmap2.Dispose();
        this.m_Bitmap2 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_LabelQuamelin != null)
      {
        this.m_LabelQuamelin.Dispose();
        this.m_LabelQuamelin = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap3 != null)
      {
        this.m_Bitmap3.Dispose();
        this.m_Bitmap3 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap6 != null)
      {
        this.m_Bitmap6.Dispose();
        this.m_Bitmap6 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap11 != null)
      {
        this.m_Bitmap11.Dispose();
        this.m_Bitmap11 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap9 != null)
      {
        this.m_Bitmap9.Dispose();
        this.m_Bitmap9 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap8 != null)
      {
        this.m_Bitmap8.Dispose();
        this.m_Bitmap8 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap10 != null)
      {
        this.m_Bitmap10.Dispose();
        this.m_Bitmap10 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap13 != null)
      {
        this.m_Bitmap13.Dispose();
        this.m_Bitmap13 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap14 != null)
      {
        this.m_Bitmap14.Dispose();
        this.m_Bitmap14 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap15 != null)
      {
        this.m_Bitmap15.Dispose();
        this.m_Bitmap15 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bottle2 != null)
      {
        this.m_Bottle2.Dispose();
        this.m_Bottle2 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Cap1 != null)
      {
        this.m_Cap1.Dispose();
        this.m_Cap1 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap16 != null)
      {
        this.m_Bitmap16.Dispose();
        this.m_Bitmap16 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bottle0 != null)
      {
        this.m_Bottle0.Dispose();
        this.m_Bottle0 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Cap2 != null)
      {
        this.m_Cap2.Dispose();
        this.m_Cap2 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label2 != null)
      {
        this.m_Label2.Dispose();
        this.m_Label2 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap18 != null)
      {
        this.m_Bitmap18.Dispose();
        this.m_Bitmap18 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap21 != null)
      {
        this.m_Bitmap21.Dispose();
        this.m_Bitmap21 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label1 != null)
      {
        this.m_Label1.Dispose();
        this.m_Label1 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap22 != null)
      {
        this.m_Bitmap22.Dispose();
        this.m_Bitmap22 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Group1 != null)
      {
        this.m_Group1.Dispose();
        this.m_Group1 = (Graphics.Objects.ScriptObjects.IGrouping) null;
      }
      if (this.m_Group2 != null)
      {
        this.m_Group2.Dispose();
        this.m_Group2 = (Graphics.Objects.ScriptObjects.IGrouping) null;
      }
      if (this.m_Label3 != null)
      {
        this.m_Label3.Dispose();
        this.m_Label3 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap23 != null)
      {
        this.m_Bitmap23.Dispose();
        this.m_Bitmap23 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label4 != null)
      {
        this.m_Label4.Dispose();
        this.m_Label4 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Label5 != null)
      {
        this.m_Label5.Dispose();
        this.m_Label5 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Label6 != null)
      {
        this.m_Label6.Dispose();
        this.m_Label6 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Label7 != null)
      {
        this.m_Label7.Dispose();
        this.m_Label7 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap27 != null)
      {
        this.m_Bitmap27.Dispose();
        this.m_Bitmap27 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap28 != null)
      {
        this.m_Bitmap28.Dispose();
        this.m_Bitmap28 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap29 != null)
      {
        this.m_Bitmap29.Dispose();
        this.m_Bitmap29 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap24 != null)
      {
        this.m_Bitmap24.Dispose();
        this.m_Bitmap24 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap25 != null)
      {
        this.m_Bitmap25.Dispose();
        this.m_Bitmap25 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Rectangle6 != null)
      {
        this.m_Rectangle6.Dispose();
        this.m_Rectangle6 = (Graphics.Objects.ScriptObjects.IRectangle) null;
      }
      if (this.m_Label8 != null)
      {
        this.m_Label8.Dispose();
        this.m_Label8 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap30 != null)
      {
        this.m_Bitmap30.Dispose();
        this.m_Bitmap30 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap31 != null)
      {
        this.m_Bitmap31.Dispose();
        this.m_Bitmap31 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label9 != null)
      {
        this.m_Label9.Dispose();
        this.m_Label9 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Label10 != null)
      {
        this.m_Label10.Dispose();
        this.m_Label10 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap32 != null)
      {
        this.m_Bitmap32.Dispose();
        this.m_Bitmap32 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label11 != null)
      {
        this.m_Label11.Dispose();
        this.m_Label11 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap33 != null)
      {
        this.m_Bitmap33.Dispose();
        this.m_Bitmap33 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label12 != null)
      {
        this.m_Label12.Dispose();
        this.m_Label12 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap34 != null)
      {
        this.m_Bitmap34.Dispose();
        this.m_Bitmap34 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Bitmap35 != null)
      {
        this.m_Bitmap35.Dispose();
        this.m_Bitmap35 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      if (this.m_Label13 != null)
      {
        this.m_Label13.Dispose();
        this.m_Label13 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Label14 != null)
      {
        this.m_Label14.Dispose();
        this.m_Label14 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Label15 != null)
      {
        this.m_Label15.Dispose();
        this.m_Label15 = (Graphics.Objects.ScriptObjects.ILabel) null;
      }
      if (this.m_Bitmap7 != null)
      {
        this.m_Bitmap7.Dispose();
        this.m_Bitmap7 = (Graphics.Objects.ScriptObjects.IBitmap) null;
      }
      // Clearing the static window affects every open instance of this screen.
      if (ScrFilling.m_oWindow == null)
        return;
      ScrFilling.m_oWindow = (Graphics.Objects.ScriptObjects.IGWindow) null;
    }

    /// <summary>
    /// Runs when the screen opens. Clears the running, capping and refill flags and zeroes
    /// VT_FLOAT[8], so a reopened screen never resumes halfway through a phase.
    /// </summary>
    public void OnOpenLogic(Kernel.Logic.ILogicalUnit sender)
    {
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) 0;
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) false;
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) false;
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) false;
      // Sets the alarm label with the open time. On the web the text is then replaced with a
      // web-prefixed message.
      this.Label3.Text = (string) ((Kernel.Tag.ScriptVar) "No Alarm: " + Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true).ValueScript);
      if (!ScrFilling.IsRunningWeb)
        return;
      this.Label3.Text = (string) ((Kernel.Tag.ScriptVar) "Web No Alarm: " + Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true).ValueScript);
    }

    /// <summary>
    /// Returns the tags read or written by the open logic. If a lookup throws, the remaining slots
    /// are left null and the array is still returned.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetTagsb252feb4_973b_447e_9db5_8406c2fcf8e3()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[5];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true);
        tagPropertyArray[1] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true);
        tagPropertyArray[2] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true);
        tagPropertyArray[3] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true);
        tagPropertyArray[4] = Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagsb252feb4_973b_447e_9db5_8406c2fcf8e3() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Runs once per logic cycle as a three-phase animation. VT_BOOL[10] moves the conveyor,
    /// VT_BOOL[2] runs the capping stroke, and VT_BOOL[11] refills the tank. The first two hand
    /// control to each other, so normally only one of them is true at a time.
    /// </summary>
    public void OnWhileLogic(Kernel.Logic.ILogicalUnit sender)
    {
      // Conveyor phase. Each pass moves the bottles one step and refreshes the counters, until
      // Bottle2 reaches the capping position.
      if ((bool) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript)
      {
        // Copies the tank height into VT_INT2[2] so that bound objects can show the level. The
        // low-level blink expression also reads this tag.
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) this.WaterLevel.Height;
        // Below 30 the line stops itself. It clears the run flag and hides Group2, and it writes
        // the time of the low-level event to the alarm label.
        if (this.WaterLevel.Height < 30.0)
        {
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) false;
          this.Group2.IsVisible = false;
          this.Label3.Text = (string) ((Kernel.Tag.ScriptVar) "Tank Low Level : " + Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true).ValueScript);
        }
        // Adds 15 to VT_FLOAT[8] on every conveyor pass. Its value therefore grows with the time
        // the conveyor has been moving.
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true).ValueScript = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true).ValueScript + (Kernel.Tag.ScriptVar) 15;
        // Jumps between 168 and 170 on alternate passes, which makes the line appear to vibrate
        // while the conveyor runs. Any start value other than 168 is snapped back to 168 first.
        if (this.Line1.Left == 168.0)
          this.Line1.Left = this.Line1.Left + 2.0;
        else
          this.Line1.Left = 168.0;
        if (this.Line2.Left == 168.0)
          this.Line2.Left = this.Line2.Left + 2.0;
        else
          this.Line2.Left = 168.0;
        // The counters come from bottle positions and not from a real count. With Bottle0.Left 371
        // and Bottle1.Left 589, Good shows 589, Rejects shows 371/8 = 46 (integer cast), and Total
        // shows 46 + 589 = 635.
        int num = (int) this.Bottle1.Left;
        this.Label4.Text = "Good :\t\t" + num.ToString();
        // The cast truncates toward zero, so 370/8 = 46.25 shows as 46.
        num = (int) (this.Bottle0.Left / 8.0);
        string str1 = num.ToString();
        if (str1.Contains("."))
          str1 = str1.Substring(0, str1.IndexOf("."));
        else if (str1.Contains(","))
          str1 = str1.Substring(0, str1.IndexOf(","));
        this.Label5.Text = "Rejects :\t\t" + str1;
        this.Label6.Text = "Bottles/Min :\t200";
        // At this point num still holds the reject figure, so the total is rejects plus Good.
        // Moving this line above the reject calculation would change the total.
        num = num + (int) this.Bottle1.Left;
        string str2 = num.ToString();
        if (str2.Contains("."))
          str2 = str2.Substring(0, str2.IndexOf("."));
        else if (str2.Contains(","))
          str2 = str2.Substring(0, str2.IndexOf(","));
        this.Label7.Text = "Total/day :\t" + str2;
        // 805 is the stop point. Starting from 589 with 4 per pass, Bottle2 reaches 805 after 54
        // passes, and the else branch then runs.
        if (this.Bottle2.Left < 805.0)
        {
          // Step size in pixels per pass. The stop test and the reset positions assume multiples
          // of 4 from the start positions. With another step, Bottle2 could pass 805 at a
          // different point.
          int num1 = 4;
          this.Bottle0.Left = this.Bottle0.Left + (double) num1;
          this.Bottle1.Left = this.Bottle1.Left + (double) num1;
          this.Bottle2.Left = this.Bottle2.Left + (double) num1;
          this.Bottle3.Left = this.Bottle3.Left + (double) num1;
          // The label bitmap moves with the bottles so that it stays on Bottle3.
          this.LabelQuamelin.Left = this.LabelQuamelin.Left + (double) num1;
          // Records the cap's resting Top while the cap is idle. The capping stroke restores Cap1
          // and Cap2 to this value when it ends, so the recording must happen before VT_BOOL[2] is
          // set.
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 0 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) this.Cap1.Top;
          // Rearms the stroke counter so that the next capping phase starts with the downward
          // half.
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) 0;
        }
        else
        {
          // Snaps the bottles to their capping positions, then switches from conveyor to capping.
          // Bottle3 and the label are not snapped here.
          this.Bottle0.Left = 371.0;
          this.Bottle1.Left = 589.0;
          this.Bottle2.Left = 806.0;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) false;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) true;
        }
      }
      // Capping phase. VT_INT2[1] counts passes from 0 to 60. Passes 0 to 29 move the caps down,
      // and passes 30 to 59 move them up and draw water from the tank.
      if ((bool) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true).ValueScript)
      {
        // The downward half: Cap2 moves twice as fast as Cap1 and Cap3 grows by 1 per pass. After
        // 30 passes Cap1 has moved 60, Cap2 120 and Cap3 30.
        if (Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true).ValueScript < (Kernel.Tag.ScriptVar) 30)
        {
          this.Cap1.Top = this.Cap1.Top + 2.0;
          this.Cap2.Top = this.Cap2.Top + 4.0;
          this.Cap3.Height = this.Cap3.Height + 1.0;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true).ValueScript++;
        }
        else
        {
          // The upward half reverses exactly the steps of the downward half, so after 30 passes
          // the caps are back where they started.
          this.Cap1.Top = this.Cap1.Top - 2.0;
          this.Cap2.Top = this.Cap2.Top - 4.0;
          this.Cap3.Height = this.Cap3.Height - 1.0;
          // The tank loses 1 per pass, so each full stroke takes 30 from the height. Starting from
          // 100, the third stroke takes the level below 30, and the low-level stop then happens on
          // the next conveyor pass.
          this.WaterLevel.Height = this.WaterLevel.Height - 1.0;
          // On the desktop, Top moves down as the height shrinks, which keeps the bottom edge
          // fixed. On the web, only the height changes.
          if (!ScrFilling.IsRunningWeb)
            this.WaterLevel.Top = this.WaterLevel.Top + 1.0;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true).ValueScript++;
          // Puts the bottles back to their start positions one slot to the left. This runs on
          // every pass of the upward half, so the next conveyor phase always starts from
          // 154/371/589/806.
          this.Bottle0.Left = 154.0;
          this.Bottle1.Left = 371.0;
          this.Bottle2.Left = 589.0;
          this.Bottle3.Left = 806.0;
          this.LabelQuamelin.Left = 798.0;
        }
        // After 60 passes (one full stroke) the caps are set back to the saved Top. The counter is
        // cleared and control returns to the conveyor.
        if (Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true).ValueScript >= (Kernel.Tag.ScriptVar) 60)
        {
          // Uses the value saved during the conveyor phase instead of undoing the moves, so any
          // rounding drift is removed after each stroke.
          this.Cap1.Top = (double) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 0 + "];" + 0.ToString(), true).ValueScript;
          this.Cap2.Top = (double) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 0 + "];" + 0.ToString(), true).ValueScript;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) 0;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) true;
          Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) false;
        }
      }
      // Refill phase. It is independent of the other two phases and may run at the same time as
      // either.
      if (!(bool) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true).ValueScript)
        return;
      // Adds 2 per pass until the height reaches 99. From 30, that takes 35 passes.
      if (this.WaterLevel.Height < 99.0)
      {
        // On the desktop the top edge rises as the height grows, which keeps the bottom edge
        // fixed. The web layout skips this.
        if (!ScrFilling.IsRunningWeb)
          this.WaterLevel.Top = this.WaterLevel.Top - 2.0;
        this.WaterLevel.Height = this.WaterLevel.Height + 2.0;
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) this.WaterLevel.Height;
      }
      else
      {
        // Clamps the height to exactly 100 with Top at 128, so an odd height such as 99.x never
        // leaves the tank overfull or misplaced.
        this.WaterLevel.Height = 100.0;
        if (!ScrFilling.IsRunningWeb)
          this.WaterLevel.Top = 128.0;
        // Clears the refill flag, so the next press of the refill button starts a new refill.
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) 0;
      }
    }

    /// <summary>
    /// Returns the tags read or written by OnWhileLogic. A lookup failure leaves the remaining
    /// slots null.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetTags2525af92_e6f5_4511_ad1e_25624aec8a50()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[8];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true);
        tagPropertyArray[1] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 2 + "];" + 0.ToString(), true);
        tagPropertyArray[2] = Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true);
        tagPropertyArray[3] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true);
        tagPropertyArray[4] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 0 + "];" + 0.ToString(), true);
        tagPropertyArray[5] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 1 + "];" + 0.ToString(), true);
        tagPropertyArray[6] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true);
        tagPropertyArray[7] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags2525af92_e6f5_4511_ad1e_25624aec8a50() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Returns the first tag of the matching GetTags, here VT_FLOAT[8].
    /// </summary>
    public object Func____9cab4237_3183_4d68_a503_583da75369de(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return Dynamic_Tag_Var_For_Script[0].ValueScript;
    }

    public Kernel.Tag.ITagProperty[] GetTags9cab4237_3183_4d68_a503_583da75369de()
    {
      return new Kernel.Tag.ITagProperty[1]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags9cab4237_3183_4d68_a503_583da75369de() => new Kernel.Tag.ITagProperty[0];

    public object Func____4288fafc_bd7b_4f85_8226_7aa15d97f948(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return Dynamic_Tag_Var_For_Script[0].ValueScript;
    }

    public Kernel.Tag.ITagProperty[] GetTags4288fafc_bd7b_4f85_8226_7aa15d97f948()
    {
      return new Kernel.Tag.ITagProperty[1]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT[" + (object) 8 + "];" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags4288fafc_bd7b_4f85_8226_7aa15d97f948() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Start button. Toggles the conveyor flag, so pressing it again stops the conveyor. Group2 is
    /// shown in both cases and the alarm label always says Started.
    /// </summary>
    public void Bitmap5_MouseDown(Kernel.Logic.ILogicalUnit sender)
    {
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) !(bool) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true).ValueScript;
      this.Group2.IsVisible = true;
      this.Label3.Text = (string) ((Kernel.Tag.ScriptVar) "Started: " + Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true).ValueScript);
    }

    public Kernel.Tag.ITagProperty[] GetTags22d0d854_d4b1_44eb_916e_16393d431d56()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[2];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true);
        tagPropertyArray[1] = Kernel.Tag.ViewerTagManager.GetTagProperty("DATETIME" + ";" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags22d0d854_d4b1_44eb_916e_16393d431d56() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Returns the translated text for the given key. An unknown key is resolved by the language
    /// runtime.
    /// </summary>
    public object Func____db9cd899_4dd9_4e5c_84f1_494a2bb7a882(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("On/Off");
    }

    public Kernel.Tag.ITagProperty[] GetTagsdb9cd899_4dd9_4e5c_84f1_494a2bb7a882() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTagsdb9cd899_4dd9_4e5c_84f1_494a2bb7a882() => new Kernel.Tag.ITagProperty[0];

    public object Func____b8abc6e7_d894_4faf_96e7_fa3a0d461497(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return Dynamic_Tag_Var_For_Script[0].ValueScript;
    }

    public Kernel.Tag.ITagProperty[] GetTagsb8abc6e7_d894_4faf_96e7_fa3a0d461497()
    {
      return new Kernel.Tag.ITagProperty[1]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 10 + "];" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagsb8abc6e7_d894_4faf_96e7_fa3a0d461497() => new Kernel.Tag.ITagProperty[0];

    public void Bitmap3_MouseUp(Kernel.Logic.ILogicalUnit sender) => ZentaDex.Libs.JalsaTia.OpenGraphic("ScrOEE1");

    public object Func____ffabb110_712a_4641_be8e_7d6d30ec7aab(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("OEE & Analitics");
    }

    public Kernel.Tag.ITagProperty[] GetTagsffabb110_712a_4641_be8e_7d6d30ec7aab() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTagsffabb110_712a_4641_be8e_7d6d30ec7aab() => new Kernel.Tag.ITagProperty[0];

    public object Func____63ba2b2b_c6ca_446e_8a54_ea03d287c9ae(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return Dynamic_Tag_Var_For_Script[0].ValueScript;
    }

    public Kernel.Tag.ITagProperty[] GetTags63ba2b2b_c6ca_446e_8a54_ea03d287c9ae()
    {
      return new Kernel.Tag.ITagProperty[1]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags63ba2b2b_c6ca_446e_8a54_ea03d287c9ae() => new Kernel.Tag.ITagProperty[0];

    public object Func____b6833e52_792c_463e_818c_ad97c36344ca(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Sensor 1");
    }

    public Kernel.Tag.ITagProperty[] GetTagsb6833e52_792c_463e_818c_ad97c36344ca() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTagsb6833e52_792c_463e_818c_ad97c36344ca() => new Kernel.Tag.ITagProperty[0];

    public object Func____754eab00_6d1e_4d59_b2e5_67d2577b6413(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Sensor 1");
    }

    public Kernel.Tag.ITagProperty[] GetTags754eab00_6d1e_4d59_b2e5_67d2577b6413() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags754eab00_6d1e_4d59_b2e5_67d2577b6413() => new Kernel.Tag.ITagProperty[0];

    public object Func____71b1ab84_33e2_46d1_b95a_df969104ad52(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Sensor 1");
    }

    public Kernel.Tag.ITagProperty[] GetTags71b1ab84_33e2_46d1_b95a_df969104ad52() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags71b1ab84_33e2_46d1_b95a_df969104ad52() => new Kernel.Tag.ITagProperty[0];

    public object Func____53746ff5_5635_4678_9eb6_c905e8326d35(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Automatic Bottle Filling ");
    }

    public Kernel.Tag.ITagProperty[] GetTags53746ff5_5635_4678_9eb6_c905e8326d35() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags53746ff5_5635_4678_9eb6_c905e8326d35() => new Kernel.Tag.ITagProperty[0];

    public object Func____fb802e39_5de0_40c0_a052_d4aeb2447476(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return Dynamic_Tag_Var_For_Script[0].ValueScript;
    }

    public Kernel.Tag.ITagProperty[] GetTagsfb802e39_5de0_40c0_a052_d4aeb2447476()
    {
      return new Kernel.Tag.ITagProperty[1]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 2 + "];" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagsfb802e39_5de0_40c0_a052_d4aeb2447476() => new Kernel.Tag.ITagProperty[0];

    public object Func____a97295e8_8be7_415b_8cc4_4c3b29002983(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      // Blink condition for the low-level indicator: the tank level is below 30 and the current
      // second is odd, so the indicator switches once per second. Index 0 must be VT_INT2[2] and
      // index 1 must be SECOND, as in the matching GetTags.
      return Dynamic_Tag_Var_For_Script[0].ValueScript < (Kernel.Tag.ScriptVar) 30 && (int) Dynamic_Tag_Var_For_Script[1].ValueScript % 2 == 1;
    }

    /// <summary>
    /// The order of this array defines the indexes used by the matching Func.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetTagsa97295e8_8be7_415b_8cc4_4c3b29002983()
    {
      return new Kernel.Tag.ITagProperty[2]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_INT2[" + (object) 2 + "];" + 0.ToString(), true),
        Kernel.Tag.ViewerTagManager.GetTagProperty("SECOND" + ";" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagsa97295e8_8be7_415b_8cc4_4c3b29002983() => new Kernel.Tag.ITagProperty[0];

    public object Func____95f17b6e_7171_42ae_ac6c_429f6f5dfd7b(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Low Level");
    }

    public Kernel.Tag.ITagProperty[] GetTags95f17b6e_7171_42ae_ac6c_429f6f5dfd7b() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags95f17b6e_7171_42ae_ac6c_429f6f5dfd7b() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Opens the web version of the health screen when running in the browser and the desktop
    /// version otherwise.
    /// </summary>
    public void Bitmap22_MouseUp(Kernel.Logic.ILogicalUnit sender)
    {
      if (ScrFilling.IsRunningWeb)
        ZentaDex.Libs.JalsaTia.OpenGraphic("ScrHealthassetsNewWeb");
      else
        ZentaDex.Libs.JalsaTia.OpenGraphic("ScrHealthassetsNew");
    }

    public object Func____19363464_8351_4da2_9412_89e5b6a035f1(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Machinery health");
    }

    public Kernel.Tag.ITagProperty[] GetTags19363464_8351_4da2_9412_89e5b6a035f1() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags19363464_8351_4da2_9412_89e5b6a035f1() => new Kernel.Tag.ITagProperty[0];

    public object Func____a2dbb2bd_ec55_463a_a12c_f903868cded7(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Good: ");
    }

    public Kernel.Tag.ITagProperty[] GetTagsa2dbb2bd_ec55_463a_a12c_f903868cded7() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTagsa2dbb2bd_ec55_463a_a12c_f903868cded7() => new Kernel.Tag.ITagProperty[0];

    public object Func____9b267554_3a60_494c_8b3d_3e406b3e7679(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Rejects: ");
    }

    public Kernel.Tag.ITagProperty[] GetTags9b267554_3a60_494c_8b3d_3e406b3e7679() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags9b267554_3a60_494c_8b3d_3e406b3e7679() => new Kernel.Tag.ITagProperty[0];

    public object Func____2b94c4a7_91c4_4587_a293_a9f93aaea588(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Bottles/min: ");
    }

    public Kernel.Tag.ITagProperty[] GetTags2b94c4a7_91c4_4587_a293_a9f93aaea588() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags2b94c4a7_91c4_4587_a293_a9f93aaea588() => new Kernel.Tag.ITagProperty[0];

    public object Func____5af58768_9a95_425b_bc86_9f98c701454f(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Total/day: ");
    }

    public Kernel.Tag.ITagProperty[] GetTags5af58768_9a95_425b_bc86_9f98c701454f() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags5af58768_9a95_425b_bc86_9f98c701454f() => new Kernel.Tag.ITagProperty[0];

    public object Func____3afe9379_c27f_47a6_994d_35fc13262297(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Bottling Line Status ");
    }

    public Kernel.Tag.ITagProperty[] GetTags3afe9379_c27f_47a6_994d_35fc13262297() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags3afe9379_c27f_47a6_994d_35fc13262297() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// The line name is written to VT_STR[2] before the chart screen opens, and the tag name is
    /// passed with it so the chart can read which line to show. The same pattern applies to the
    /// three chart buttons below.
    /// </summary>
    public void Bitmap30_MouseUp(Kernel.Logic.ILogicalUnit sender)
    {
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) "Filling Line";
      ZentaDex.Libs.JalsaTia.OpenGraphic("ScrFillingChart", "VT_STR[2]");
    }

    public Kernel.Tag.ITagProperty[] GetTagsd435325e_22e5_438c_b6b1_31a3a15caed0()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[1];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagsd435325e_22e5_438c_b6b1_31a3a15caed0() => new Kernel.Tag.ITagProperty[0];

    public void Bitmap31_MouseUp(Kernel.Logic.ILogicalUnit sender)
    {
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) "Capping Line";
      ZentaDex.Libs.JalsaTia.OpenGraphic("ScrFillingChart", "VT_STR[2]");
    }

    public Kernel.Tag.ITagProperty[] GetTags5c664f2b_0031_4aac_9176_c4305ae39a6f()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[1];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags5c664f2b_0031_4aac_9176_c4305ae39a6f() => new Kernel.Tag.ITagProperty[0];

    public object Func____b9450f8a_05f6_4739_8b94_4fa92cb473dc(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Filling Line");
    }

    public Kernel.Tag.ITagProperty[] GetTagsb9450f8a_05f6_4739_8b94_4fa92cb473dc() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTagsb9450f8a_05f6_4739_8b94_4fa92cb473dc() => new Kernel.Tag.ITagProperty[0];

    public object Func____ab5f866b_0b92_4c99_b1f4_439b7555d894(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Capping Line");
    }

    public Kernel.Tag.ITagProperty[] GetTagsab5f866b_0b92_4c99_b1f4_439b7555d894() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTagsab5f866b_0b92_4c99_b1f4_439b7555d894() => new Kernel.Tag.ITagProperty[0];

    public void Bitmap32_MouseUp(Kernel.Logic.ILogicalUnit sender)
    {
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) "Labeling Line";
      ZentaDex.Libs.JalsaTia.OpenGraphic("ScrFillingChart", "VT_STR[2]");
    }

    public Kernel.Tag.ITagProperty[] GetTags22e25678_b43d_4675_ab60_8a3bdee1b4e8()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[1];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags22e25678_b43d_4675_ab60_8a3bdee1b4e8() => new Kernel.Tag.ITagProperty[0];

    public object Func____994aee75_839e_4e8b_a8d0_6648ed102220(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Labeling Line");
    }

    public Kernel.Tag.ITagProperty[] GetTags994aee75_839e_4e8b_a8d0_6648ed102220() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags994aee75_839e_4e8b_a8d0_6648ed102220() => new Kernel.Tag.ITagProperty[0];

    public void Bitmap33_MouseUp(Kernel.Logic.ILogicalUnit sender)
    {
      Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) "Packing Line";
      ZentaDex.Libs.JalsaTia.OpenGraphic("ScrFillingChart", "VT_STR[2]");
    }

    public Kernel.Tag.ITagProperty[] GetTagse1ef8ff2_34a0_4d77_8453_3e78fd857de8()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[1];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_STR[" + (object) 2 + "];" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagse1ef8ff2_34a0_4d77_8453_3e78fd857de8() => new Kernel.Tag.ITagProperty[0];

    public object Func____1c8941c0_e3e4_4c6b_800f_bf01ac07ff2a(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("Packing Line");
    }

    public Kernel.Tag.ITagProperty[] GetTags1c8941c0_e3e4_4c6b_800f_bf01ac07ff2a() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags1c8941c0_e3e4_4c6b_800f_bf01ac07ff2a() => new Kernel.Tag.ITagProperty[0];

    public object Func____6b46029c_0291_4cb4_b5b6_e81a5dda9ea5(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("100_");
    }

    public Kernel.Tag.ITagProperty[] GetTags6b46029c_0291_4cb4_b5b6_e81a5dda9ea5() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags6b46029c_0291_4cb4_b5b6_e81a5dda9ea5() => new Kernel.Tag.ITagProperty[0];

    public object Func____5b52f724_685b_4500_b9f7_591897f0447a(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("0_");
    }

    public Kernel.Tag.ITagProperty[] GetTags5b52f724_685b_4500_b9f7_591897f0447a() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags5b52f724_685b_4500_b9f7_591897f0447a() => new Kernel.Tag.ITagProperty[0];

    public object Func____5d9f0ac8_8575_4286_ac0f_8c96edcd00fe(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("50_");
    }

    public Kernel.Tag.ITagProperty[] GetTags5d9f0ac8_8575_4286_ac0f_8c96edcd00fe() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags5d9f0ac8_8575_4286_ac0f_8c96edcd00fe() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Refill button. Toggles VT_BOOL[11], so a second press stops a refill in progress at its
    /// current level.
    /// </summary>
    public void Bitmap7_MouseDown(Kernel.Logic.ILogicalUnit sender) => Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true).ValueScript = (Kernel.Tag.ScriptVar) !(bool) Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true).ValueScript;

    public Kernel.Tag.ITagProperty[] GetTags41b5dd72_b446_4701_a2fa_436b854adda7()
    {
      var tagPropertyArray = new Kernel.Tag.ITagProperty[1];
      try
      {
        tagPropertyArray[0] = Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true);
      }
      catch (System.Exception)
      {
      }
      return tagPropertyArray;
    }

    public Kernel.Tag.ITagProperty[] GetScreenTags41b5dd72_b446_4701_a2fa_436b854adda7() => new Kernel.Tag.ITagProperty[0];

    public object Func____5919afbe_6c10_40b3_aaf8_81ac3e8ea00c(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return LanguageEditor.LanguageRuntime.GetValue("On/Off");
    }

    public Kernel.Tag.ITagProperty[] GetTags5919afbe_6c10_40b3_aaf8_81ac3e8ea00c() => new Kernel.Tag.ITagProperty[0];

    public Kernel.Tag.ITagProperty[] GetScreenTags5919afbe_6c10_40b3_aaf8_81ac3e8ea00c() => new Kernel.Tag.ITagProperty[0];

    public object Func____b74899c1_6954_4894_9c2a_f1147256da0d(
      Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return Dynamic_Tag_Var_For_Script[0].ValueScript;
    }

    public Kernel.Tag.ITagProperty[] GetTagsb74899c1_6954_4894_9c2a_f1147256da0d()
    {
      return new Kernel.Tag.ITagProperty[1]
      {
        Kernel.Tag.ViewerTagManager.GetTagProperty("VT_BOOL[" + (object) 11 + "];" + 0.ToString(), true)
      };
    }

    public Kernel.Tag.ITagProperty[] GetScreenTagsb74899c1_6954_4894_9c2a_f1147256da0d() => new Kernel.Tag.ITagProperty[0];

    /// <summary>
    /// Passes the method name as the service identifier, so renaming Startup changes the value
    /// sent.
    /// </summary>
    public void Startup(Kernel.Logic.ILogicalUnit sender) => Kernel.AppClient.RunServiceClientHelper.RunServiceClient(nameof (Startup));
  }
}
