// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
	/// <summary>
	/// Reads a .xshd syntax definition (2008 format): its name, named colours, and the main rule set's
	/// keywords and rules. Spans are read past.
	/// </summary>
	public static class HighlightingLoader
	{
		public static IHighlightingDefinition Load(XmlReader reader, IHighlightingDefinitionReferenceResolver resolver)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");
			XElement root = XDocument.Load(reader).Root;
			if (root == null || root.Name.LocalName != "SyntaxDefinition")
				throw new XmlException("Not a syntax definition: the root element must be SyntaxDefinition.");
			XNamespace ns = root.Name.Namespace;

			XshdDefinition definition = new XshdDefinition((string)root.Attribute("name"));
			foreach (XElement color in root.Elements(ns + "Color"))
			{
				HighlightingColor hc = new HighlightingColor
				{
					Name = (string)color.Attribute("name"),
					Foreground = (string)color.Attribute("foreground"),
					FontWeight = (string)color.Attribute("fontWeight")
				};
				if (hc.Name != null)
					definition.Colors[hc.Name] = hc;
			}

			XElement mainRuleSet = root.Elements(ns + "RuleSet").FirstOrDefault(e => e.Attribute("name") == null);
			if (mainRuleSet != null)
			{
				foreach (XElement element in mainRuleSet.Elements())
				{
					if (element.Name == ns + "Keywords")
					{
						string[] words = element.Elements(ns + "Word").Select(w => Regex.Escape(w.Value)).ToArray();
						if (words.Length > 0)
							definition.MainRuleSet.Rules.Add(new HighlightingRule
							{
								Regex = new Regex(@"\b(?>" + string.Join("|", words) + @")\b"),
								Color = definition.GetNamedColor((string)element.Attribute("color"))
							});
					}
					else if (element.Name == ns + "Rule")
					{
						definition.MainRuleSet.Rules.Add(new HighlightingRule
						{
							Regex = new Regex(element.Value.Trim()),
							Color = definition.GetNamedColor((string)element.Attribute("color"))
						});
					}
				}
			}
			return definition;
		}

		private sealed class XshdDefinition : IHighlightingDefinition
		{
			internal readonly Dictionary<string, HighlightingColor> Colors = new Dictionary<string, HighlightingColor>();

			internal XshdDefinition(string name)
			{
				Name = name;
				MainRuleSet = new HighlightingRuleSet();
			}

			public string Name { get; private set; }

			public HighlightingRuleSet MainRuleSet { get; private set; }

			public HighlightingColor GetNamedColor(string name)
			{
				HighlightingColor color;
				return name != null && Colors.TryGetValue(name, out color) ? color : null;
			}
		}
	}
}
