/*
 * Makes a deserialized chart usable: any missing configuration, title expression, fonts,
 * alignment, legend size or decimals setting is rebuilt with defaults, so Clone and Validate can
 * dereference those members without null checks. Clone gives the copy its own instance of each of
 * these members. Validate runs the base, title and configuration checks into one error list. The
 * static helper removes one invalid-tag message from a serie's error text when the analyzed value
 * contains a dot.
 */
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Messages;
using Kernel.Tag;
using ConfigSuite.Internationalization;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;


namespace Graphics.Objects.ChartObjects
{
	/// <summary>
	/// Cette classe décrit un gobject de la classe Chart (Graphe)
	/// </summary>
	public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
	{
		#region Méthodes


		/// <summary>
		/// Gère la déserialisation d'un graphe
		/// </summary>
		/// <param name="SC"></param>
		[OnDeserialized]
		void OnDeserializedSetup(StreamingContext SC)
		{
			if (chartConfig == null)
				chartConfig = new GPropChartConfig();

			if (chartConfig.Series.Count > 0)
				foreach (Serie serie in chartConfig.Series)
				{
					// A null Values string becomes empty, so later code never reads null here.
					if (serie.Values == null)
						serie.Values = "";
				}

			if (titleExpression == null)
			{
				titleExpression = new GExpr();

				// Older data may only hold titleEditor; its text becomes the expression and the
				// field is cleared.
				if (titleEditor != null)
				{
					titleExpression.Expression = titleEditor.Text;
					titleEditor = null;
				}
				else
				{

					// With no stored title at all, the default title text is "Chart".
					titleExpression.Expression = "Chart";

				}

				// Toujours Valider
				titleExpression.AcceptNumericConstants = true;
				titleExpression.AcceptStringConstants = true;
			}
			// Set whether the expression was loaded or just created.
			titleExpression.IsEnabled = true;

			// Outside runtime, the expression and its logical expression, when there is one, are
			// marked as language-aware.
			if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
			{
				titleExpression.HasLanguage = true;
				if (titleExpression.LogicalExpr != null)
					titleExpression.LogicalExpr.HasLanguage = true;
			}

			if (titleFont == null)
			{
				titleFont = new GFont();
				titleFont.Size = 18.0;
				titleFont.Family = "Segoe UI";
			}

			if (titleAlignment == null)
			{
				titleAlignment = new GPropCombo();
				titleAlignment.Options = new List<string>();
				titleAlignment.Options.Add("Center");
				titleAlignment.Options.Add("Left");
				titleAlignment.Options.Add("Right");
				// Index 0 selects "Center", the first option added.
				titleAlignment.SelectedIndex = 0;

			}

			// A stored size of 0 counts as unset and becomes 12, like a freshly created legend
			// font.
			if (legendFont == null)
			{
				legendFont = new GFont();
				legendFont.Size = 12.0;
				legendFont.Family = "Segoe UI";
			}
			else if (legendFont.Size == 0)
				legendFont.Size = 12.0;

			if (legendSize == null)
			{
				legendSize = new GSizeLegend();

				// A missing legend size defaults to 100 by 100.
				legendSize.Height.Value = 100;
				legendSize.Width.Value = 100;
			}

			if (numberOfDecimals == null)
			{
				numberOfDecimals = new GNumberOfDecimals();

				numberOfDecimals.UseDefault = true;
			}
		}

		#region AbstractGobject 
		/// <summary>
		/// default size
		/// </summary>
		/// <returns></returns>
		public override Size getDefaultSize()
		{
			return new Size(380, 250);
		}

		/// <summary>
		/// Min Size
		/// </summary>
		/// <returns></returns>
		public override Size getMinimumSize()
		{
			return new Size(250, 200);
		}

		/// <summary>
		/// clonage
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// After the base copy, each of these members is replaced by the result of its own
			// Clone, so the copy does not share these instances with the original.
			GAbstractGraph gAbstractGraph = (GAbstractGraph)base.Clone();
			gAbstractGraph.Title = this.Title.Clone() as GExpr;
			gAbstractGraph.TitleFormat = this.TitleFormat.Clone() as GFont;
			gAbstractGraph.TitleHorizontalAlignment = this.TitleHorizontalAlignment.Clone() as GPropCombo;
			gAbstractGraph.LegendFormat = this.LegendFormat.Clone() as GFont;
			gAbstractGraph.LegendSize = this.LegendSize.Clone() as GSizeLegend;
			gAbstractGraph.Config = this.Config.Clone() as GPropChartConfig;
			gAbstractGraph.NumberOfDecimals = this.NumberOfDecimals.Clone() as GNumberOfDecimals;

			return gAbstractGraph;
		}

		/// <summary>
		/// Obtenir le Type de l'objet Script associé dans l'assembly Graphics.Objects
		/// </summary>
		/// <returns></returns>
		public override System.Type getScriptWrapper()
		{
			return typeof(IAbstractGObject);
		}

		/// <summary>
		/// Obtenir l'objet Script associé
		/// </summary>
		/// <returns></returns>
		public override IAbstractGObject getScriptWrapperObject()
		{
			return new ScriptAbstracGObject(this);
		}
		#endregion

		/// <summary>
		/// Get Tag value.
		/// </summary>
		/// <param name="tagName"></param>
		/// <returns></returns>
		protected ITagProperty getTagValue(string tagName)
		{
			ITagProperty tagvalue = null;

			Dictionary<TagKey, ITagProperty> lstTags;
			lstTags = ViewerTagManager.GetTagsPropertiesFromTagName(tagName);

			// Returns the value of the first entry enumerated, or null when no tag matches the
			// name.
			foreach (KeyValuePair<TagKey, ITagProperty> kvp in lstTags)
			{
				tagvalue = kvp.Value; break;
			}

			return tagvalue;
		}

		/// <summary>
		/// Validate Object
		/// </summary>
		/// <param name="errors"></param>
		/// <param name="fileName"></param>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
		{

			// The non-short-circuit & makes all three validations run, so every failing part adds
			// its messages to errors even after an earlier part has failed.
			return base.Validate(ref errors, fileName, filePath) &

				 titleExpression.Validate(titleExpression.Expression, ref errors, "Title",
				 Name.Text, fileName, filePath) &

				 chartConfig.Validate("", ref errors, "Configuration", Name.Text, fileName, filePath);
		}

		#endregion
		#region Méthodes statiques

		/// <summary>
		/// Remove the invalid tag error of the serie when analyzedValue contains a dot
		/// </summary>
		/// <param name="analyzedValue"></param>
		/// <param name="serie"></param>
		protected static void RemoveErrorWhenDecimalSeparatorEqualsDot(string analyzedValue, Serie serie)
		{
			// Only values containing a dot are handled; any other value leaves the serie
			// untouched.
			if (!analyzedValue.Contains('.'))
				return;

			// A null serie yields a null error, which returns on the next check.
			string error = serie?.Error;

			if (String.IsNullOrEmpty(error))
				return;

			// The message is built the same way as the one being removed, from the analyzed value
			// and the serie name.
			string message = String.Format(StringTable.Graphics_Chart_InvalidTagInSerie, analyzedValue, serie?.NameSerie);

			// When the message is followed by a line break, both are removed so no empty line
			// remains; otherwise, as for a last line, only the message text is removed.
			if (error.Contains(message + "\r\n"))
				error = error.Replace(message + "\r\n", "");
			else
				error = error.Replace(message, "");

			serie.Error = error;
		}
		#endregion
	}
}
