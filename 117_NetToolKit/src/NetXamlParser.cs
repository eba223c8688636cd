/*
 * Loads XAML-like XML text from a string or a file into an XmlDocument, finds the first Canvas
 * node, and turns its Polygon, Polyline and Ellipse children into Element records held in
 * elementsList. The constructor that takes data and ReadXamlFile both call LoadXml and then
 * ParseElement. ParseElement reads the canvas Width and Height into canvasSize and sends each
 * child, by exact case-sensitive name, to a per-shape parser that turns coordinate text into
 * integer Points through FillPoints. Parsed elements are appended and never cleared, so parsing a
 * second document into the same instance keeps the earlier shapes.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;

namespace NetToolKit
{
    /// <summary>
    /// Value record for one parsed shape; the parse methods set type to 1 for Polygon, 2 for
    /// Polyline and 3 for Ellipse. Copying an Element copies the points reference, not the list
    /// itself, which is why GetClone builds a new list.
    /// </summary>
    [Serializable]
    public struct Element
    {
        public int type;
        public Color fillColor;
        public Color stroke;
        public int strokeThickness;
        /// <summary>
        /// Only ParseEllipseAttributes sets these flags; polygons and polylines keep the default
        /// false even when Fill or Stroke is given.
        /// </summary>
        public bool IsFillColorUsed;
        public bool IsStrokeColorUsed;
        /// <summary>
        /// For polygons and polylines this holds the vertices. For ellipses it holds the center
        /// then the radii, or left/top then width/height, as packed by ParseEllipseAttributes.
        /// </summary>
        public ArrayList points;
    }
    [Serializable]
	/// <summary>
	/// Xaml Parser
	/// </summary>
	public class NetXamlParser
	{
        public XmlDocument xmlDocument;
        /// <summary>
        /// Shared output of every parse call: the per-shape parsers add to it, and ElementList
        /// exposes this same list object.
        /// </summary>
        internal ArrayList elementsList;
        public Size canvasSize;
        private StringCollection fileData = new StringCollection();


        public NetXamlParser()
        {
            this.xmlDocument = new XmlDocument();
            this.elementsList = new ArrayList();
            this.canvasSize = new Size(0, 0);
        }
        /// <summary>
        /// A trailing NUL character is removed before loading. If the text is null, the object
        /// stays empty. If LoadXml throws, a message box is shown and parsing is skipped, leaving
        /// no elements and a 0x0 canvas. ParseElement runs outside the try, so exceptions it raises
        /// reach the caller.
        /// </summary>
        public NetXamlParser(string xamlData)
        {
            this.canvasSize = new Size(0, 0);
            this.xmlDocument = new XmlDocument();
            this.elementsList = new ArrayList();
            try
            {
                // read the contents of the entire file
                if (xamlData == null) return;
                if( xamlData.EndsWith("\0"))
                    xamlData = xamlData.Remove(xamlData.Length - 1, 1);
                int nCrLfIndex = xamlData.IndexOf("\r\n", 0);
                xmlDocument.LoadXml(xamlData);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Invalid Category File", e.Message);
                return;

            }
            this.ParseElement("");
        }
        /// <summary>
        /// Reads an asset XAML file
        /// </summary>
        public void ReadXamlFile(string fileName)
        {
            // Any failure while opening, reading, loading or parsing is written to the console and
            // swallowed; shapes added before the failure remain in elementsList.
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Read the entire file from the xaml file as a string using a stream reader
                FileStream fileStream = File.OpenRead(fileName);
                StreamReader streamReader = new StreamReader(fileStream);
                string theFile = streamReader.ReadToEnd();
                xmlDocument.LoadXml(theFile);
                this.ParseElement("");
            }
            catch (Exception e)
            {
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Parses an XAML element, calling the appropriate Element for parsing the content of each element
        /// </summary>
        /// <param name="line">not used</param>
        public void ParseElement(string line)
        {
            // Without a Canvas node, canvasSize and elementsList are left unchanged.
            XmlNode node = this.GetCanvasNode();
            if (node == null) return;
            // get the size of the Canvas
            foreach (XmlNode canvasSizeAttribute in node.Attributes)
            {
                if (canvasSizeAttribute.Name == "Width")
                {
                    // Convert.ToInt16 accepts only whole numbers in the Int16 range, so a value
                    // such as "300.5" throws here and stops the rest of the parse.
                    this.canvasSize.Width = Convert.ToInt16(canvasSizeAttribute.Value);
                }
                else if (canvasSizeAttribute.Name == "Height")
                {
                    this.canvasSize.Height = Convert.ToInt16(canvasSizeAttribute.Value);
                }
            }
            // Only direct children are visited. Comments, text and any other element names are
            // skipped.
            foreach (XmlNode snode in node.ChildNodes)
            {
                if (snode.Name.CompareTo("Polygon") == 0)
                {
                    this.ParsePolygon(snode);
                    continue;
                }
                if (snode.Name.CompareTo("Polyline") == 0)
                {
                    this.ParsePolyline(snode);
                    continue;
                }
                if (snode.Name.CompareTo("Ellipse") == 0)
                {
                    this.ParseEllipse(snode);
                    continue;
                }
            }
        }
        /// <summary>
        /// gets the Canvas node from the parsed Xaml
        /// </summary>
        /// <returns></returns>
        public XmlNode GetCanvasNode()
        {
            // Searches only two levels deep, the document's top-level nodes and their direct
            // children, and returns the first node named exactly "Canvas" in document order.
            if (this.xmlDocument == null || this.xmlDocument.ChildNodes.Count == 0)
                return null;
            // filter the nodes
            foreach (XmlNode root in this.xmlDocument.ChildNodes)
            {
                if (root.Name == "Canvas") return root;
                // now check to see if this root has any children
                if (root.ChildNodes.Count != 0)
                {
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        if (node.Name == "Canvas")
                            return node;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Not implemnted (not necessary)
        /// </summary>
        /// <param name="line"></param>
        public void ParseCanvas(string line)
        {
            // nothing to be done
        }
        /// <summary>
        /// Parses a Polygon node in a XAML data
        /// </summary>
        /// <param name="node">the Polygon node</param>
        public void ParsePolygon(XmlNode node)
        {
            if (node == null) return;
            Element element = new Element();
            element.points = new ArrayList();
            // Stroke defaults to transparent and thickness to 1 when no such attribute is present;
            // fillColor keeps the default Color value unless Fill is given.
            element.type = 1;
            element.stroke = Color.Transparent;
            element.strokeThickness = 1;

            // ParseAttributes swallows exceptions, so a malformed Points value still adds the
            // element, holding whatever points were parsed before the error.
            this.ParseAttributes(node.Attributes, ref element);
            this.elementsList.Add(element);  // so we keep a track of it...
        }
        /// <summary>
        /// Parses a Polyline node in a XAML data
        /// </summary>
        /// <param name="node">the Polyline node</param>
        public void ParsePolyline(XmlNode node)
        {
            if (node == null) return;
            Element element = new Element();
            element.points = new ArrayList();
            element.type = 2;
            element.stroke = Color.Transparent;
            element.strokeThickness = 1;
            this.ParseAttributes(node.Attributes, ref element);
            this.elementsList.Add(element);  // so we keep a track of it...
        }
        /// <summary>
        /// Parses a Ellipse node in a XAML data
        /// </summary>
        /// <param name="node">the Ellipse node</param>
        public void ParseEllipse(XmlNode node)
        {
            if (node == null) return;
            Element element = new Element();
            element.points = new ArrayList();
            element.type = 3;
            element.stroke = Color.Transparent;
            element.strokeThickness = 1;

            // Unlike ParseAttributes, ParseEllipseAttributes has no try/catch, so a bad number
            // here propagates out of ParseElement.
            this.ParseEllipseAttributes(node.Attributes, ref element);
            this.elementsList.Add(element);  // so we keep a track of it...
        }
        private void ParseEllipseAttributes(XmlAttributeCollection attributes, ref Element element)
        {
            element.IsFillColorUsed = false;
            element.IsStrokeColorUsed = false;

            // An index loop is used because the coordinate pairs are recognised by looking at the
            // attributes in the following positions.
            for (int index = 0; index < attributes.Count; index++)
            {
                if (attributes[index].Name == "Fill")
                {
                    element.fillColor = NetColor.HexToColor(attributes[index].Value);
                    element.IsFillColorUsed = true;
                }
                else if (attributes[index].Name == "Stroke")
                {
                    element.stroke = NetColor.HexToColor(attributes[index].Value);
                    element.IsStrokeColorUsed = true;
                }
                else if (attributes[index].Name == "StrokeThickness")
                {
                    // StrokeThickness is read only for ellipses; polygons and polylines keep the
                    // value 1.
                    element.strokeThickness = Convert.ToInt16(attributes[index].Value);
                }
                else if (attributes[index].Name == "Points")
                {
                    // pack it into the element.points
                    this.FillPoints(element.points, attributes[index].Value);
                }
                else if (attributes[index].Name == "CenterX" && index + 1 < attributes.Count && attributes[index + 1].Name == "CenterY")
                {
                    // pack it into the element.points
                    string ovalPoints = attributes[index].Value + "," + attributes[index + 1].Value;
                    // The radii are taken only when RadiusX and RadiusY directly follow CenterY.
                    // For example, CenterX="10" CenterY="20" RadiusX="5" RadiusY="7" builds "10,20
                    // 5,7", which becomes the points (10,20) and (5,7). When the loop later
                    // reaches CenterY, RadiusX and RadiusY, they match no branch, so they are not
                    // read twice.
                    if (index + 3 < attributes.Count && attributes[index + 2].Name == "RadiusX" && attributes[index + 3].Name == "RadiusY")
                    {
                        // packit ensesly
                        string buffer = attributes[index + 2].Value + "," + attributes[index + 3].Value;
                        ovalPoints = ovalPoints + " " + buffer;
                    }
                    // With no radii following, only the center point is stored.
                    this.FillPoints(element.points, ovalPoints);
                }
                else if (attributes[index].Name == "Canvas.Left" && index + 1 < attributes.Count && attributes[index + 1].Name == "Canvas.Top")
                {
                    // pack it into the element.points
                    string rectPoints = attributes[index].Value + "," + attributes[index + 1].Value;
                    // Same adjacency rule: Canvas.Left="4" Canvas.Top="6" Width="30" Height="12"
                    // gives the points (4,6) and (30,12), where the second is a size rather than a
                    // corner.
                    if (index + 3 < attributes.Count && attributes[index + 2].Name == "Width" && attributes[index + 3].Name == "Height")
                    {
                        // packit ensesly
                        string buffer = attributes[index + 2].Value + "," + attributes[index + 3].Value;
                        rectPoints = rectPoints + " " + buffer;
                    }
                    this.FillPoints(element.points, rectPoints);
                }

            }
        }
        /// <summary>
        /// Parses the attributes of an XAML element
        /// </summary>
        /// <param name="attributes">the collection of attributes</param>
        private void ParseAttributes(XmlAttributeCollection attributes, ref Element element)
        {
            try
            {
                for (int index = 0; index < attributes.Count; index++)
                {
                    if (attributes[index].Name == "Fill")
                    {
                        element.fillColor = NetColor.HexToColor(attributes[index].Value);
                    }
                    else if (attributes[index].Name == "Stroke")
                    {
                        element.stroke = NetColor.HexToColor(attributes[index].Value);
                    }
                    else if (attributes[index].Name == "Points")
                    {
                        // pack it into the element.points
                        this.FillPoints(element.points, attributes[index].Value);
                        
                    }
                }
            }
            catch (Exception)
            { }
        }
        public void FillPoints(ArrayList list, string points)
        {
            string pattern = " ";
            foreach (string point in points.Split(pattern.ToCharArray()))
            {
                string[] pt = point.Split(',');
                double x = Convert.ToDouble(pt[0]);
                double y = Convert.ToDouble(pt[1]);
                // The cast truncates toward zero, so "3.9,-2.7" becomes (3,-2).
                Point pntF = new Point((int)x, (int) y);
                list.Add(pntF);
            }
        }
        public NetXamlParser GetClone()
        {
            // The clone gets a new empty XmlDocument; only canvasSize and the elements are carried
            // over.
            NetXamlParser clonedParser = new NetXamlParser();
            if (this.elementsList == null)
                return (clonedParser);
            clonedParser.canvasSize = this.canvasSize;// set the cloned element size
            //clone the elelemnts
            for (int obj = 0; obj < elementsList.Count; obj++)
            {
                Element objElem = (Element) this.ElementList[obj];
                // Struct assignment already copies every field, including strokeThickness and the
                // used flags. Only points needs replacing, so that the clone does not share its
                // list with this instance.
                Element elementToBePushed = objElem;
                elementToBePushed.points = new ArrayList();
                elementToBePushed.fillColor = objElem.fillColor;
                elementToBePushed.stroke = objElem.stroke;
                elementToBePushed.type = objElem.type;
                for (int point = 0; point < objElem.points.Count; point++)
                {
                    System.Drawing.Point addPoint = new System.Drawing.Point();
                    Point p =  (Point) objElem.points[point];
                    addPoint.X = p.X;
                    addPoint.Y = p.Y;
                    elementToBePushed.points.Add(addPoint);
                }
                clonedParser.ElementList.Add(elementToBePushed);
            }
            return (clonedParser);
        }

        /// <summary>
        /// Returns the live list, not a copy. Setting it replaces the list that the parsers append
        /// to.
        /// </summary>
        public ArrayList ElementList
        {
            get { return this.elementsList; }
            set { this.elementsList = value; }
        }
    }
}
