/*
 * Uses reflection to show an object's properties in a WPF list. FillList reads property names and
 * their string values through ObjectReflector into a two-column DataTable, then binds the table's
 * default view as the viewer's items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Data;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// The helper class that makes the magic of the TagViewer
    /// </summary>
    class TagViewerHelper
    {
        /// <summary>
        /// Fills a TagViewer the information from the given object.
        /// </summary>
        /// <param name="source">The object to get properties from</param>
        /// <param name="viewer">The viewer you wish to fill</param>
        public static void FillList(object source, object viewer)
        {
            // Any failure is swallowed and the viewer keeps its previous items. This includes a
            // viewer that is not an ItemsControl, or a null source, where source.GetType throws.
            try
            {
                Kernel.Helpers.ObjectReflector reflect = new Kernel.Helpers.ObjectReflector(source);
                List<string> properties = reflect.GetPropertyNames();
                #region setup prop/value list
                System.Reflection.PropertyInfo[] myProps = source.GetType().GetProperties();


                DataSet set = new DataSet();
                DataTable myTable = new DataTable("TagViewer");
                myTable.Columns.Add(new DataColumn("Property", typeof(System.String)));
                // Despite its name, this column holds each property's value as a string.
                myTable.Columns.Add(new DataColumn("Type", typeof(System.String)));

                foreach (string s in properties)
                {
                    DataRow r = myTable.NewRow();
                    r[0] = s;
                    // A property whose value cannot be read still gets a row, and its second cell
                    // stays DBNull.
                    try
                    {
                        r[1] = reflect.GetPropertyValueAsString(s);
                    }
                    catch (Exception) {  }
                    myTable.Rows.Add(r);
                }
                // The table has to be in a DataSet before its DefaultView is bound, because the
                // binding reads it back from set.Tables[0].
                set.Tables.Add(myTable);
                ((ItemsControl)viewer).ItemsSource = set.Tables[0].DefaultView;
                #endregion
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds a new GridView on each call, with a Property column and a Value column. Both
        /// columns start 100 wide.
        /// </summary>
        public static GridView CreateDefaltView(Type source)
        {
            GridViewColumn gViewColtemp;
            // Only public instance properties of the given type are read.
            System.Reflection.PropertyInfo[] info = source.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);


               // Create an instance of the GridView.
                GridView gView = new GridView();
                gViewColtemp = new GridViewColumn();
                gViewColtemp.Header = "Property"; gViewColtemp.Width = 100;
                gView.Columns.Add(gViewColtemp);
                gViewColtemp = new GridViewColumn();
                gViewColtemp.Header = "Value";
                gViewColtemp.Width = 100;
                gView.Columns.Add(gViewColtemp);
                for (int i = 0; i < info.Length; i++)
                {
                    GridViewRowPresenter grp = new GridViewRowPresenter();
                }

                return gView;
        }
    }
}
