/*
 * Generates a JavaScript resize function for one graphic object and resolves the type name of a
 * tag. BuildResizeScript parses a size expression through the parent document, wraps it in a named
 * function that calls the object's setter, adds extra DOM resizing for three grid-like object
 * types, and registers the expression. GetTagType resolves names without a leading '#' through a
 * vector tag enumerator, and '#' names through a screen tag enumerator. It returns a type name, or
 * an empty string when nothing resolves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Animation;
using System.ComponentModel.Design;
using ConfigSuite.Security;
using System.Windows.Threading;
using Kernel.Helpers;
using Editors;
using System.Windows;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : AbstractPropertyContainer, IGraphicObject, ISelectable, ICloneable, IPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, IHelpIndex, IDisposable, Kernel.Tag.IReferencedObject, IObjectSecurity, IPropertyGridHelper, IRuntimeLoggerHelp, IPropertyGridActions, ICommomProperties, IPGUserObject
    {
        #region Public Methods For Internal Use
        /// <summary>
        /// Returns an empty string for GDashboard. Otherwise it names the function
        /// Expr_{Name}_{prop}, so an object "Grid1" with prop "Width" gives Expr_Grid1_Width.
        /// </summary>
        private string BuildResizeScript(string prop, string s)
        {
            if (this is GDashboard)
                return "";

            string parentName = this.Name.Text;
            string exprName = "Expr_" + parentName + "_" + prop;
            string myString =
                "\t\t\tfunction " + exprName
                + "()\n"
                + "\t\t\t{\n";
            string formula;
            string result = ParentDocument.Parse(s, out formula, false, false);
            // Trailing newlines are trimmed so the parsed expression can sit inside the setter
            // call's parentheses.
            result = result.TrimEnd(new char[] { '\n' });
            // The function name and formula are joined with '$' and passed through
            // ParseAddExpressionTags when the function is registered at the end.
            string addExprTag = exprName + "$" + formula;

            myString += "\t\t\t\t" + parentName + ".set_" + prop + "(" + result + ");\n";

            // These three types also need their flexigrid table and inner grid elements resized,
            // not just the object itself.
            if (this is MultiTagViewer || this is GMatrixGrid || this is GAlarm)
            {
                string val = null;
                string resu = null;

                // For any prop other than Width or Height, val and resu stay null and no grid code
                // is emitted.
                if (prop.Equals("Width"))
                {
                    val = "height";
                    resu = "func('#div" + Name.Text + "').height() - 25";
                }
                else if (prop.Equals("Height"))
                {
                    val = "width";
                    resu = "func('#div" + Name.Text + "').width()";
                }

                if (val != null && resu != null)
                {
                    // The grid gets the new value (minus 25 for Height, minus 0 for Width), plus
                    // the other dimension read from the div's current size; for Width the height
                    // is the div's height minus 25.
                    myString += "\t\t\t\tfunc('#tbl" + Name.Text + "').flexigrid({"
                        + prop.ToLower() + ":(" + result + ") - " + (prop.Equals("Width") ? "0" : "25")
                        + ", " + val + ":" + resu + "});\n";
                    // If the div cannot be found by id, the first element with that name is used
                    // instead.
                    myString += "\t\t\t\tvar element = document.getElementById('div" + Name.Text + "');\n";
                    myString += "\t\t\t\tif (element == undefined || element == null)\n";
                    myString += "\t\t\t\t\telement = document.getElementsByName('div" + Name.Text + "')[0];\n";
                    myString += "\t\t\t\tif (element != undefined && element != null && element.children != undefined && element.children != null && element.children.length > 1)\n";
                    myString += "\t\t\t\t{\n";
                    // The second child of the div is treated as the grid, which is why more than
                    // one child is required.
                    myString += "\t\t\t\t\tvar flexGrid = element.children[1];\n";
                    myString += "\t\t\t\t\tflexGrid.style." + prop.ToLower() + " = (" + result + "- 10) + \"px\";\n";

                    if (prop.Equals("Height"))
                    {
                        // For Height, the body divs are made 40 px shorter than the result for
                        // GMatrixGrid and 30 px shorter for the other types.
                        string resu2 = this is GMatrixGrid ? "40" : "30";
                        myString += "\t\t\t\t\tvar bDivs = flexGrid.getElementsByClassName('bDiv')\n";
                        myString += "\t\t\t\t\tfor(var i = 0; i < bDivs.length; i++) {\n";
                        myString += "\t\t\t\t\t\tbDivs[i].style.height = (" + result + "- " + resu2 + ") + \"px\";\n";
                        myString += "\t\t\t\t\t}\n";
                    }

                    myString += "\t\t\t\t}\n";
                }
            }

            myString += "\t\t\t}\n"
                + "\t\t\tAddExpressionToList('" + this.ParentDocument.ParseAddExpressionTags(addExprTag) + "');\n";
            return myString;
        }

        public string GetTagType(string tagName)
        {
            string atomicType = "";

            // For names without '#', every enumerated item is checked, and atomicType is
            // overwritten each time. The last item that has a Prop decides the result; if none has
            // one, the result is empty.
            if (!tagName.StartsWith('#'))
            {
                Kernel.Tag.VectorTagEnumerator enumerator =
                    new Kernel.Tag.VectorTagEnumerator(tagName, ParentDocument.ScreenTags.Dic);
                enumerator.AllowTagInIndex = true;

                while (enumerator.MoveNext())
                {
                    Kernel.Tag.ITagItem tagItem = enumerator.Current;
                    // Follows the Member chain down until an item carrying a Prop is reached.
                    while (tagItem.Prop == null && tagItem.Member != null)
                    {
                        tagItem = tagItem.Member;
                    }

                    if (tagItem != null && tagItem.Prop != null)
                    {
                        Kernel.Tag.EnumTagType atomicTypeMember = tagItem.Prop.Type;
                        atomicType = atomicTypeMember.ToString();
                    }
                }

                return atomicType;
            }

            string path = tagName;
            string screenPath = path;
            if (!screenPath.StartsWith("#"))
                screenPath = "#" + path;

            Kernel.Tag.ScreenTagEnumerator screenEnumerator = new Kernel.Tag.ScreenTagEnumerator(screenPath);
            if (screenEnumerator.MoveNext())
            {
                Dictionary<string, string> d;
                if (ParentDocument != null)
                    d = ParentDocument.ScreenTags.Dic;
                else
                    d = new Dictionary<string, string>();

                if (screenEnumerator.Current.IsValid(d))
                {
                    if (path.StartsWith("#"))
                        path = path.Substring(1);

                    // Cuts the path at the first terminator character, so anything after that
                    // character is dropped before the member lookup.
                    int lenTerminator = path.IndexOfAny(Kernel.Helpers.Constants.TagTerminators);
                    if (lenTerminator >= 0)
                        path = path.Substring(0, lenTerminator);

                    Kernel.Tag.ITypeString iTagItem = Kernel.Tag.ScreenTagEnumerator.GetMember(path, d);
                    string[] us = path.Split(".");

                    if (iTagItem != null && us.Length > 0)
                    {
                        // The item's own type is used for a single segment, when the last segment
                        // matches the atomic name, or when it is MaxValue, MinValue or
                        // InitialValue. For example, "#Motor.Speed.MaxValue" gives the StringType
                        // of the resolved member. Any other last segment is looked up in
                        // TagManager.PropertiesType, or yields an empty string.
                        bool bValid = us.Length == 1
                            || iTagItem.AtomicName == us.Last()
                            || us.Last() == "MaxValue"
                            || us.Last() == "MinValue"
                            || us.Last() == "InitialValue";

                        if (bValid)
                            atomicType = iTagItem.StringType;
                        else if (Kernel.Tag.TagManager.PropertiesType.ContainsKey(us.Last()))
                            atomicType = Kernel.Tag.TagManager.PropertiesType[us.Last()];
                        else
                            atomicType = string.Empty;
                    }
                }
            }

            // The enumerator is disposed on every path through this branch, including when
            // MoveNext finds nothing.
            screenEnumerator.Dispose();
            return atomicType;
        }
        #endregion
    }
}
