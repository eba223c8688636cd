/*
 * Builds the C# source text for a script wrapper of this graphic document and returns it inside a
 * logical unit named after the document. getDocumentUnit appends generated members to one
 * StringBuilder: a Dispose method, a Document setter that binds per-object fields, window helpers,
 * screen tag lookup and assignment, change events with register and unregister helpers, one
 * property per screen tag, and a constructor. The emitted text depends on graphicObjects and
 * ScreenTags.Dic at call time, so the result reflects the document's current contents. Generated
 * members refer to one another by name, such as m_oWindow and the m_ fields, so every name used in
 * one emitted member must match the declaration emitted elsewhere.
 */
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Xml.Serialization;


namespace Graphics
{
    public partial class GDocument : AbstractDocument, Objects.ScriptObjects.IGDocumentWrapper, ConfigSuite.Security.IGraphicSecurity, Kernel.Tag.IEventHandler
    {


        public Kernel.Logic.ILogicalUnit getDocumentUnit()
        {
            Kernel.Logic.ILogicalUnit ret;
            StringBuilder sb;

            // The unit is created without a function header, so everything appended below becomes
            // its raw source text.
            ret = logicalFactory.CreateUnitWithoutFunctionHeader(this.Name);

            sb = new StringBuilder();

            sb.AppendLine("public void Dispose()\n{");

            // For an object named Btn1 the generated Dispose gets "if(m_Btn1 != null) {", then
            // "m_Btn1.Dispose();" only when the object is a GViewElement, and always "m_Btn1 =
            // null;".
            foreach (IGraphicObject oObj in graphicObjects)
            {
                sb.AppendLine(string.Format("\tif(m_{0} != null) {1}", oObj.Name.Text, "{"));
                if( oObj is GViewElement ) sb.AppendLine(string.Format("\t\tm_{0}.Dispose();", oObj.Name.Text));
                sb.AppendLine(string.Format("\t\tm_{0} = null;", oObj.Name.Text));
                sb.AppendLine("\t}");
            }

            sb.AppendLine("}");

            sb.AppendLine("public GDocumentWrapper Document\n{");

            IGraphicObject oObjItem;

            sb.AppendLine("// ELENCO DEGLI OGGETTI ");

            // The generated setter stores the window first, then assigns each object field by
            // looking up the script object by name and casting it to the wrapper's full type name.
            sb.AppendLine("set{");
            sb.AppendLine("m_oWindow = (Graphics.Objects.ScriptObjects.IGWindow)value.getWindow();");

            if (graphicObjects != null)
            {
                foreach (IGraphicObject oObj in graphicObjects)
                {
                    // The object's name appears twice through the {0} placeholder: once in the
                    // field name m_Name and once as the quoted lookup key.
                    sb.AppendLine(string.Format("m_{0} = ({1}) value.getScriptGraphicObjectByName(\"{0}\");", oObj.Name.Text, oObj.getScriptWrapper().FullName));

                    if (graphicObjects != null)
                    {
                        // Groupings also get one assignment per nested child.
                        // GetAllChildrenScriptWrapper is given the prefix "Name.Children", and
                        // each entry's Key supplies both the field name and the lookup string,
                        // while Value.Key supplies the cast type.
                        oObjItem = oObj as GGrouping;
                        if (oObjItem != null)
                        {
                            var vetChildren = ((GGrouping)oObjItem).GetAllChildrenScriptWrapper($"{oObjItem.Name.Text}.Children");
                            foreach (var oKVItem in vetChildren)
                            {
                                sb.AppendLine(string.Format("m_{0} = ({1}) value.getScriptGraphicObjectByName(\"{0}\");", oKVItem.Key, oKVItem.Value.Key.FullName));
                            }
                        }
                    }
                }
            }
            sb.AppendLine("}\n}");


            // The window field and the helpers below are emitted as static, so every generated
            // member reaches the window through this single field.
            sb.AppendLine("private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow;");
            sb.AppendLine("private static Graphics.Objects.ScriptObjects.IGWindow Window {get { return m_oWindow; } }");

            if (graphicObjects != null)
            {
                foreach (IGraphicObject oObj in graphicObjects)
                {
                    // One private field is emitted per top-level graphic object, typed by its
                    // script wrapper's full name.
                    sb.AppendLine(string.Format("private {0} m_{1};", oObj.getScriptWrapper().FullName, oObj.Name.Text));
                }
            }

            sb.AppendLine("private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }");
            sb.AppendLine("private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }");
            sb.AppendLine("private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }");

            sb.AppendLine("private static void Maximize() { m_oWindow.Maximize(); }");
            sb.AppendLine("private static void Minimize() { m_oWindow.Minimize(); }");
            sb.AppendLine("private static void Restore() { m_oWindow.Restore(); }");
            sb.AppendLine("private static void Close() { m_oWindow.Close(); }");
            sb.AppendLine("private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }");
            sb.AppendLine("private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }");

            sb.AppendLine("private static void Print(string title) { m_oWindow.Print(title); }");
            sb.AppendLine("private static void PrintTo(string printerName) { m_oWindow.PrintTo(printerName); }");

            sb.AppendLine("private static bool IsRunningWeb = false;");
            // The generated getScreenTag upper-cases its argument and matches it against each tag
            // key in upper case. For a key "Temp" it emits case "TEMP": return Temp;, and an
            // unknown name falls through to return null.
            sb.AppendLine("public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName) \n{");
            if (ScreenTags != null)
            {
                sb.AppendLine("switch(varName.ToUpper()) \n{");
                if (ScreenTags.Dic.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kv in ScreenTags.Dic)
                    {
                        sb.AppendLine(string.Format("case \"{0}\":\n return {1};\n", kv.Key.ToUpper(), kv.Key));
                    }
                }
                sb.AppendLine("}");
            }
            sb.AppendLine("return null;\n}");

            // The generated getScreenTagValue strips the screen tag marker from the first
            // dot-separated part and looks up that tag's _Name. It appends the remaining parts
            // with dots and keeps only the text after the last '/'. For example "X.Value" with
            // _Name "A/B/C" gives "C.Value", which is then passed to NormalizeRuntimeCall. Any
            // exception yields null.
            sb.AppendLine("public object getScreenTagValue(string screenTagExpr) \n{");
            sb.AppendLine("\ttry");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tstring[] vetReplace = new string[1] { screenTagExpr };");
            sb.AppendLine("\t\tif (screenTagExpr.Contains(Kernel.Helpers.Constants.MemberOrPropertyOper))");
            sb.AppendLine("\t\t{");
            sb.AppendLine("\t\t\tvetReplace = screenTagExpr.Split('.');");
            sb.AppendLine("\t\t}");
            sb.AppendLine("\t\tstring ret = getScreenTag(vetReplace[0].Replace(Kernel.Helpers.Constants.ScreenTagId.ToString(), \"\"))._Name;");
            sb.AppendLine("\t\tif (string.IsNullOrEmpty(ret)) return null;");
            sb.AppendLine("\t\tif (vetReplace.Length > 1)");
            sb.AppendLine("\t\t{");
            sb.AppendLine("\t\t\tfor (int strIndex = 1; strIndex < vetReplace.Length; strIndex++)");
            sb.AppendLine("\t\t\t{");
            sb.AppendLine("\t\t\t\tret = ret + \".\" + vetReplace[strIndex];");
            sb.AppendLine("\t\t\t}");
            sb.AppendLine("\t\t}");

            sb.AppendLine("\t\tret = ret.Split('/').Last();");

            sb.AppendLine("\t\treturn Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(ret);");
            sb.AppendLine("\t}");
            sb.AppendLine("\tcatch { }");
            sb.AppendLine("\treturn null;");
            sb.AppendLine("}");

            // The switch is emitted even when ScreenTags is null, so the generated setScreenTag
            // then silently ignores every name.
            sb.AppendLine("public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag) \n{");
            sb.AppendLine("switch(varName.ToUpper()) \n{");
            if (ScreenTags != null)
            {
                if (ScreenTags.Dic.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kv in ScreenTags.Dic)
                    {
                        // Assigning through the tag property, not the m_ field, lets the property
                        // setter raise the changing and changed events.
                        sb.AppendLine(string.Format("case \"{0}\":\n {1} = tag;\n break;\n", kv.Key.ToUpper(), kv.Key));
                    }
                }
            }
            sb.AppendLine("}");
            sb.AppendLine("}");

            sb.AppendLine("public event ScreenTagChangedHandler ScreenTagChanged;");

            // The generated register method first removes every delegate whose Method and Target
            // equal the new handler's, then adds it. A handler registered twice is therefore
            // invoked only once.
            sb.AppendLine("public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)");
            sb.AppendLine("{");
            sb.AppendLine("\tif (ScreenTagChanged == null)");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tScreenTagChanged += handler;");
            sb.AppendLine("\t}");
            sb.AppendLine("\telse");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tforeach (Delegate oHandler in ScreenTagChanged.GetInvocationList())");
            sb.AppendLine("\t\t{");
            sb.AppendLine("\t\t\tif ((oHandler.Method == handler.Method) && ((oHandler.Target == handler.Target)))");
            sb.AppendLine("\t\t\t{");
            sb.AppendLine("\t\t\t\tScreenTagChanged -= (ScreenTagChangedHandler)oHandler;");
            sb.AppendLine("\t\t\t}");
            sb.AppendLine("\t\t}");
            sb.AppendLine("\t\tScreenTagChanged += handler;");
            sb.AppendLine("\t}");

            sb.AppendLine("}");

            // The generated unregister method only removes the handler when the event has
            // subscribers.
            sb.AppendLine("public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)");
            sb.AppendLine("{");
            sb.AppendLine("\tif (ScreenTagChanged != null)");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tScreenTagChanged -= handler;");
            sb.AppendLine("\t}");

            sb.AppendLine("}");

            sb.AppendLine("public event ScreenTagChangingHandler ScreenTagChanging;");

            // This mirrors the ScreenTagChanged registration: duplicate handlers matched by Method
            // and Target are dropped before the add.
            sb.AppendLine("public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)");
            sb.AppendLine("{");
            sb.AppendLine("\tif (ScreenTagChanging == null)");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tScreenTagChanging += handler;");
            sb.AppendLine("\t}");
            sb.AppendLine("\telse");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tforeach (Delegate oHandler in ScreenTagChanging.GetInvocationList())");
            sb.AppendLine("\t\t{");
            sb.AppendLine("\t\t\tif ((oHandler.Method == handler.Method) && ((oHandler.Target == handler.Target)))");
            sb.AppendLine("\t\t\t{");
            sb.AppendLine("\t\t\t\tScreenTagChanging -= (ScreenTagChangingHandler)oHandler;");
            sb.AppendLine("\t\t\t}");
            sb.AppendLine("\t\t}");
            sb.AppendLine("\t\tScreenTagChanging += handler;");
            sb.AppendLine("\t}");
            sb.AppendLine("}");

            sb.AppendLine("public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)");
            sb.AppendLine("{");
            sb.AppendLine("\tif (ScreenTagChanging != null)");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tScreenTagChanging -= handler;");
            sb.AppendLine("\t}");
            sb.AppendLine("}");

            // The generated OnScreenTagChanged notifies subscribers first, then, for a matching
            // tag, calls setValue with the tag's own _Name.
            sb.AppendLine("void OnScreenTagChanged(string screenTag)\n{");
            sb.AppendLine("if (ScreenTagChanged != null)\n{");
            sb.AppendLine("\tScreenTagChanged(screenTag);");
            sb.AppendLine("}");
            sb.AppendLine("\tif (ScreenTags == null)");
            sb.AppendLine("\t{");
            sb.AppendLine("\t\treturn;");
            sb.AppendLine("\t}");
            // The switch is emitted only when at least one screen tag exists, so an empty
            // dictionary produces no case block at all.
            if (ScreenTags != null && ScreenTags.Dic.Count > 0)
            {
                sb.AppendLine("\tswitch(screenTag.ToUpper()) \n{");
                foreach (KeyValuePair<string, string> kv in ScreenTags.Dic)
                {
                    sb.AppendLine(string.Format("case \"{0}\":\n {1}.setValue({1}._Name); break;", kv.Key.ToUpper(), kv.Key));
                }
                sb.AppendLine("}");
            }
            sb.AppendLine("}");

            sb.AppendLine("void OnScreenTagChanging(string screenTag)\n{");
            sb.AppendLine("if (ScreenTagChanging != null)\n{");
            sb.AppendLine("\tScreenTagChanging(screenTag);");
            sb.AppendLine("}");
            sb.AppendLine("}");

            sb.AppendLine("// DEFINIZIONE SCREEN TAG");
            if (ScreenTags != null)
            {
                if (ScreenTags.Dic.Count > 0)
                {
                    // Each screen tag gets a backing field starting at ScriptTagWrapper.Default
                    // and a property of the same name as the key.
                    foreach (KeyValuePair<string, string> kv in ScreenTags.Dic)
                    {
                        {
                            sb.AppendLine(string.Format("private Kernel.Tag.ScriptTagWrapper m_{0} = Kernel.Tag.ScriptTagWrapper.Default;", kv.Key));
                            // The generated setter acts only when the new value's _Name differs
                            // from the current one. It raises OnScreenTagChanging, stores the
                            // value, and then raises OnScreenTagChanged. Assigning a tag with the
                            // same _Name raises no events.
                            sb.AppendLine(string.Format("private Kernel.Tag.ScriptTagWrapper {0} {{ get {{return m_{0};}}  set {{ if (m_{0}._Name != value._Name){{OnScreenTagChanging(\"{0}\"); m_{0} = value; OnScreenTagChanged(\"{0}\");}}  }} }}", kv.Key));
                        }
                    }
                }
            }



            sb.AppendLine("// DEFINIZIONE DOCUMENTO");
            // The generated constructor first clears the static window if one is set, then
            // disposes and nulls every existing object field.
            sb.AppendLine("public GDocumentWrapper(IGDocument value)\n{");
            sb.AppendLine("\tif (m_oWindow != null) {");


            sb.AppendLine("\t\tm_oWindow = null;");
            sb.AppendLine("\t}");

            if (graphicObjects != null)
            {
                foreach (IGraphicObject oObj in graphicObjects)
                {
                    sb.AppendLine(string.Format("\tif(m_{0} != null) {1}", oObj.Name.Text, "{"));
                    sb.AppendLine(string.Format("\t\tm_{0}.Dispose();", oObj.Name.Text));
                    sb.AppendLine(string.Format("\t\tm_{0} = null;", oObj.Name.Text));
                    sb.AppendLine("\t}");
                }
            }

            if (graphicObjects != null)
            {
                foreach (IGraphicObject oObj in graphicObjects)
                {
                    // After the cleanup the constructor checks that value.Children contains every
                    // graphic object name and throws an Exception naming the first missing object.
                    sb.AppendLine(string.Format("\tif ( !(value.Children.ContainsKey(\"{0}\"))) throw new Exception(\"Errore nella creazione di \\\"{0}\\\"\");", oObj.Name.Text ));

                }
            }
            sb.AppendLine("}}");

            // The whole accumulated text replaces the unit's source code, so each call regenerates
            // it from the document's current state.
            ret.SourceCode = sb.ToString();

            return ret;
        }
    }
}
