// Stand-in for ICSharpCode.AvalonEdit (outside library, not served by NuGet here): only the members this product calls.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ICSharpCode.AvalonEdit.Highlighting
{
	/// <summary>A named colour of a highlighting definition, as the .xshd file gives it.</summary>
	public class HighlightingColor
	{
		public string Name { get; set; }
		/// <summary>The foreground colour as written in the definition (e.g. "Blue", "#FF0000").</summary>
		public string Foreground { get; set; }
		/// <summary>The font weight as written in the definition (e.g. "bold"), or null.</summary>
		public string FontWeight { get; set; }
	}

	/// <summary>A rule that colours every match of a regular expression.</summary>
	public class HighlightingRule
	{
		public Regex Regex { get; set; }
		public HighlightingColor Color { get; set; }
	}

	/// <summary>A set of rules.</summary>
	public class HighlightingRuleSet
	{
		private readonly List<HighlightingRule> rules = new List<HighlightingRule>();

		public string Name { get; set; }

		public IList<HighlightingRule> Rules
		{
			get { return rules; }
		}
	}

	/// <summary>A highlighting definition (a syntax).</summary>
	public interface IHighlightingDefinition
	{
		string Name { get; }
		HighlightingRuleSet MainRuleSet { get; }
		HighlightingColor GetNamedColor(string name);
	}

	/// <summary>Finds definitions by name.</summary>
	public interface IHighlightingDefinitionReferenceResolver
	{
		IHighlightingDefinition GetDefinition(string name);
	}

	/// <summary>
	/// The registry of highlighting definitions, by name and by file extension.
	/// </summary>
	public class HighlightingManager : IHighlightingDefinitionReferenceResolver
	{
		private static readonly HighlightingManager instance = new HighlightingManager();
		private readonly object lockObj = new object();
		private readonly Dictionary<string, IHighlightingDefinition> byName = new Dictionary<string, IHighlightingDefinition>();
		private readonly Dictionary<string, IHighlightingDefinition> byExtension = new Dictionary<string, IHighlightingDefinition>(StringComparer.OrdinalIgnoreCase);

		public static HighlightingManager Instance
		{
			get { return instance; }
		}

		/// <summary>Registers a definition; a name or extension registered before is replaced.</summary>
		public void RegisterHighlighting(string name, string[] extensions, IHighlightingDefinition highlighting)
		{
			if (highlighting == null)
				throw new ArgumentNullException("highlighting");
			lock (lockObj)
			{
				if (name != null)
					byName[name] = highlighting;
				if (extensions != null)
				{
					foreach (string extension in extensions)
						byExtension[extension] = highlighting;
				}
			}
		}

		public IHighlightingDefinition GetDefinition(string name)
		{
			lock (lockObj)
			{
				IHighlightingDefinition definition;
				return name != null && byName.TryGetValue(name, out definition) ? definition : null;
			}
		}

		public IHighlightingDefinition GetDefinitionByExtension(string extension)
		{
			lock (lockObj)
			{
				IHighlightingDefinition definition;
				return extension != null && byExtension.TryGetValue(extension, out definition) ? definition : null;
			}
		}
	}
}
