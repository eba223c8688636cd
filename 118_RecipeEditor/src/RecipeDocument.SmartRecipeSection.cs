#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Documents;
using System.Windows.Controls;
using AvalonDock;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor.Objects;
using RecipeEditor.Objects.Properties;
using WPFHelpers.Converters;
using Boolean = System.Boolean;
using String = System.String;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

#endregion

namespace RecipeEditor
{
	public partial class RecipeDocument : AbstractDocument, IReferencedObject
	{
		/// <summary>
		///     Set any smart recipe section
		/// </summary>
		/// <param name="editor"> The richTextBox editor for the file </param>
		/// <param name="properties"> Smart Recipe properties</param>
		/// <param name="tag"> Selected Tag </param>
		/// <param name="oBlock"> Section Block </param>
		/// <param name="init"> Index of the first line of the section </param>
		/// <param name="anchorItems"> List of anchors in the section </param>
		/// <param name="zeroIndexation"> Writes the tag values into the document instead of reading them </param>
		/// <param name="isChanged">Indicates if there has been a change in the section</param>
		private void SetSmartRecipeSection(object editorElement, SmartItem properties, ITypeString tag, object blockElement,
			Int32 init, List<AnchorItem> anchorItems, Boolean zeroIndexation, ref Boolean isChanged)
		{
			// Typed object in the signature, so that the document loads and serializes without WPF.
			RichTextBox editor = editorElement as RichTextBox;
			Block oBlock = blockElement as Block;
			// Only the first value actually written in this call is stored in ValueAnchored. Later
			// writes in the same section leave it unchanged.
			Boolean succesChanged = false;
			// anchorItems must hold at least three entries, because indexes 0 to 2 are read
			// unconditionally. An empty Anchor string disables that check.
			String anchor1 = anchorItems[0].Anchor;
			String anchor2 = anchorItems[1].Anchor;
			String anchor3 = anchorItems[2].Anchor;
			Int32 line1 = anchorItems[0].Line;
			Int32 line2 = anchorItems[1].Line;
			Int32 line3 = anchorItems[2].Line;
			Int32 token1 = anchorItems[0].Token;
			Int32 token2 = anchorItems[1].Token;
			Int32 token3 = anchorItems[2].Token;

			Int32 nLines = _Blocks.Count;
			if (oBlock is Paragraph)
			{
				Int32 i = 0;
				// The section is rejected only when the anchor line exists and its token differs.
				// An anchor line outside the document skips the check instead of failing it.
				if (!String.IsNullOrEmpty(anchor1))
				{
					Int32 line = init + line1;
					Block oNewBlock = line >= 0 && line < nLines ? _Blocks[line] : null;
					if (oNewBlock != null)
					{
						if (GetElementAt(oNewBlock, token1).ToString() != anchor1)
							return;
					}
				}

				if (!String.IsNullOrEmpty(anchor2))
				{
					Int32 line = init + line2;
					Block oNewBlock = line >= 0 && line < nLines ? _Blocks[line] : null;
					if (oNewBlock != null)
					{
						if (GetElementAt(oNewBlock, token2).ToString() != anchor2)
							return;
					}
				}

				if (!String.IsNullOrEmpty(anchor3))
				{
					Int32 line = init + line3;
					Block oNewBlock = line >= 0 && line < nLines ? _Blocks[line] : null;
					if (oNewBlock != null)
					{
						if (GetElementAt(oNewBlock, token3).ToString() != anchor3)
							return;
					}
				}

				i = init;
				Int32 nC = properties.Quant1;
				Int32 nL = properties.Quant2;

				// If init is outside the document, nothing is read or written.
				Block oBlock2 = i >= 0 && i < nLines ? _Blocks[i] : null;

				if (oBlock2 != null)
				{
					List<ITag> tags = new List<ITag>();
					if (properties.TypeIndex == 0)
					{
						if (tag is ITag)
						{
							tags.Add(tag as ITag);
						}
					}
					else if (properties.TypeIndex == 1)
					{
						if (properties.UntilEnd1)
						{
							nC = GetNumberOfColumnsTokens(properties.Line, properties.Token, editor);
						}

						ReadTags(tag, nC, tags);
					}
					else if (properties.TypeIndex == 2)
					{
						if (properties.UntilEnd1)
						{
							nC = GetNumberOfColumnsTokens(properties.Line, properties.Token, editor);
						}

						ReadTags(tag, nC, tags);
					}
					else if (properties.TypeIndex == 3)
					{
						if (properties.UntilEnd1)
						{
							nC = GetNumberOfColumnsTokens(properties.Line, properties.Token, editor);
						}

						if (properties.UntilEnd2)
						{
							nL = GetNumberOfLineTokens(properties.Line, properties.Token, editor);
						}

						if (tag is Vector2Dim)
						{
							for (Int32 l = 0; l < nL; l++)
							{
								for (Int32 k = 0; k < nC; k++)
								{
									if ((tag as Vector2Dim).GetLength(0) > l && (tag as Vector2Dim).GetLength(1) > k)
									{
										List<ITag> tagsIn = new List<ITag>();
										ReadTags((tag as Vector2Dim)[l, k], 1, tagsIn);
										tags.AddRange(tagsIn);
									}
								}
							}
						}
						else
						{
							// A tag that is not a Vector2Dim is expanded to Quant1 * Quant2
							// values. For example, 3 columns by 4 lines gives 12 values. The
							// UntilEnd counts computed above are not used here.
							ReadTags(tag, properties.Quant1 * properties.Quant2, tags);
						}
					}

					Int32 contC = 0; // contador de columnas
					Int32 contL = 0; // contador de líneas
					foreach (ITag tag2 in tags)
					{
						object valueTemp = null;
						if (properties.TypeIndex == 0)
						{
							valueTemp = GetElementAt(oBlock2, properties.Token, zeroIndexation);
						}
						else if (properties.TypeIndex == 1)
						{
							valueTemp = GetElementAt(oBlock2, properties.Token + contC, zeroIndexation);
							contC++;
						}
						else if (properties.TypeIndex == 2)
						{
							// In the column layout, each value moves one line down at the same
							// token. The first uses line init, the second init + 1, and so on.
							// Values whose line falls outside the document are skipped.
							if (contC != 0)
							{
								oBlock2 = i + contC >= 0 && i + contC < nLines ? _Blocks[i + contC] : null;
								if (oBlock2 == null)
								{
									continue;
								}
							}

							valueTemp = GetElementAt(oBlock2, properties.Token, zeroIndexation);
							contC++;
						}
						else if (properties.TypeIndex == 3)
						{
							// Pasa a new Line 
							if (contC > nC - 1)
							{
								contC = 0;
								contL++;
								oBlock2 = i + contL >= 0 && i + contL < nLines ? _Blocks[i + contL] : null;
							}

							if (oBlock2 == null)
							{
								contC++;
								continue;
							}

							valueTemp = GetElementAt(oBlock2, properties.Token + contC, zeroIndexation);
							contC++;
						}

						// When zeroIndexation is false, the document text is copied into the tag.
						// When it is true, the tag value is written into the document.
						if (!zeroIndexation)
						{
							tag2.Value.Value = valueTemp;
							isChanged = true;
						}
						else
						{
							String strValue = tag2.Value.ValueString;
							if (tag2.Type == EnumTagType.Float)
							{
								strValue = new ExponentialToDoubleConverter()
									.Convert(tag2.Value.ValueReal, typeof(String), null,
										System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
							}

							StringBuilder sb = new StringBuilder(strValue);
							strValue = "";
							// The value is cut at its first character found in _SplitChars, so a
							// separator in the value cannot split the field.
							for (Int32 n = 0; n < sb.Length; n++)
							{
								if (_SplitChars.Contains(sb[n]))
								{
									break;
								}

								strValue += sb[n];
							}

							sb = null;
							// With isSave set, GetElementAt returns { start, length, inline index
							// }. A start of -1 means the token was not found, and the value is
							// skipped.
							if (valueTemp is Int32[] res && res.Length == 3)
							{
								Int32 indexStart = res[0];
								Int32 cantC = res[1];
								Int32 line = res[2];
								if (indexStart >= 0 && cantC >= 0 && line >= 0)
								{
									Paragraph para = oBlock2 as Paragraph;
									Run run = para != null
										? para.Inlines.ElementAt(line) as Run
										: null;

									Boolean noMaxDigits = false;
									if (run != null)
									{
										if (String.IsNullOrEmpty(strValue))
										{
											RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System,
												StringTable.SmartRecipe_InvalidValue);
										}
										else
										{
											// With KeepIndentation, a shorter value is
											// right-padded to the field width. For example, "12"
											// in a width of 5 becomes "12   ".
											if (properties.KeepIndentation && strValue.Length != cantC)
											{
												if (strValue.Length < cantC)
												{
													while (strValue.Length < cantC)
													{
														strValue += " ";
													}
												}
												else
												{
													// A longer value may widen the field only while the
													// character at indexStart + cantC + 1 is a separator
													// or lies past the end of the run. Otherwise the
													// value is logged as exceeding the digits and the
													// text is left unchanged.
													while (strValue.Length > cantC)
													{
														if (run.Text.Length <= indexStart + cantC + 1 ||
														    _SplitChars.Contains(run.Text[indexStart + cantC + 1]))
														{
															cantC++;
														}
														else
														{
															noMaxDigits = true;
															break;
														}
													}
												}
											}

											if (noMaxDigits)
											{
												RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System,
													String.Format(StringTable.SmartRecipeError, strValue,
														tag2.Name.ValueString,
														FullNameDocument, StringTable.SmartRecipeError_ExceededDigits));
											}
											else if (!(indexStart + cantC > run.Text.Length
												    ? run.Text.Substring(indexStart)
												    : run.Text.Substring(indexStart, cantC)).Trim().Equals(strValue))
											{
												if (!succesChanged)
												{
													properties.ValueAnchored = strValue;
													succesChanged = true;
												}

												// This splices the value over the field. In "A 123
												// B", writing "45" at start 2 with width 3 gives "A
												// 45 B".
												run.Text = run.Text.Substring(0, indexStart) + strValue +
												           (run.Text.Length > indexStart + cantC
													           ? run.Text.Substring(indexStart + cantC)
													           : "");
											}
										}

										// isChanged is set whenever the run was found, including
										// when the value was empty and only logged.
										isChanged = true;
									}

									run = null;
								}
							}

							strValue = null;
						}

						valueTemp = null;
					}

					tags.Clear();
					tags = null;
				}

				oBlock2 = null;
			}

			anchor1 = null;
			anchor2 = null;
			anchor3 = null;
		}

		/// <summary>
		/// Gets the inline of a paragraph that holds the given token
		/// </summary>
		/// <param name="block"> Paragraph block </param>
		/// <param name="token"> Token index </param>
		/// <param name="inlineIndex"> Index of the inline found in the inline list </param>
		/// <returns></returns>
		private object GetInlineAtToken(object blockElement, Int32 token, ref Int32 inlineIndex)
		{
			// Typed object in the signature, so that the document loads and serializes without WPF.
			Block block = blockElement as Block;
			Inline inline = null;
			TextPointer start = null, end = null;
			TextRange range = null, tokenRange = null;
			Int32 tokenCount = 0;
			if (block is Paragraph)
			{
				List<Inline> inlines = ((block as Paragraph).Inlines).ToList();
				Int32 count = inlines.Count;
				if (count > 0)
				{
					try
					{
						if (count > 1)
						{
							// A token past the number of tokens in the paragraph selects the last inline.
							if (token > CountTokensInLine(new TextRange(block.ContentStart, block.ContentEnd).Text))
							{
								inline = inlines[count - 1];
								inlineIndex = count - 1;
							}
							else
							{
								// inlineIndex comes in as -1 from GetElementAt, so it is
								// incremented before each lookup. Runs are consumed until their
								// token count reaches the requested token.
								while (inlineIndex < count && tokenCount < token)
								{
									inlineIndex++;
									Inline row = inlines[inlineIndex];
									start = row.ContentStart;
									end = row.ContentEnd;
									tokenRange = new TextRange(start, end);
									tokenCount += CountTokensInLine(tokenRange.Text);
								}

								inline = inlines[inlineIndex];
								start = inline.ContentStart;
								end = inline.ContentEnd;
								range = new TextRange(start, end);
								// Inlines holding only whitespace are skipped to the next one.
								while (String.IsNullOrEmpty(range.Text.Trim()))
								{
									inlineIndex++;
									inline = inlines[inlineIndex];
									start = inline.ContentStart;
									end = inline.ContentEnd;
									range = new TextRange(start, end);
								}
							}
						}
						else
						{
							inline = inlines[count - 1];
							inlineIndex = count - 1;
						}
					}
					catch
					{
						inline = inlines[count - 1];
						inlineIndex = count - 1;
					}
				}

				inlines.Clear();
			}

			return inline;
		}

		/// <summary>
		///     Gets an element from a block according to the value's position.
		/// </summary>
		/// <param name="oBlock"> Block where lookfor</param>
		/// <param name="valueToken"> value's token</param>
		/// <param name="isSave"> Returns the value's position instead of the value </param>
		/// <returns> The value's text, or an array of integers where [0] is the start position of the value, [1] its length and [2] the index of its inline </returns>
		public Object GetElementAt(object blockElement, Int32 valueToken, Boolean isSave = false)
		{
			// Typed object in the signature, so that the document loads and serializes without WPF.
			Block oBlock = blockElement as Block;
			String p = "";
			Int32 start = -1;
			Int32 fInlineIndex = -1;
			Inline fInline = GetInlineAtToken(oBlock, valueToken, ref fInlineIndex) as Inline;
			if (fInline != null)
			{
				TextRange c = new TextRange(fInline.ContentStart, fInline.ContentEnd);
				String allTokens = "";
				// Tokens in the earlier runs are counted first, so cToken numbers tokens across
				// the whole paragraph. Every earlier inline is cast to Run.
				Inline iline = fInline.PreviousInline;
				while (iline != null)
				{
					allTokens = ((Run)iline).Text + allTokens;
					iline = iline.PreviousInline;
				}

				Int32 cToken = CountTokensInLine(allTokens);
				Boolean value = false, found = false;
				for (Int32 i = 0; i < c.Text.Length; i++)
				{
					Char t = c.Text[i];
					// A comma starts a token when '.' is a separator, and a period starts one when
					// ',' is a separator. This lets a number's other decimal mark begin a value.
					Boolean startsToken = Char.IsLetterOrDigit(t) || _TrimChars.Contains(t) ||
					                      (_SplitChars.Contains('.') && t == ',') ||
					                      (_SplitChars.Contains(',') && t == '.');
					if (startsToken && !value)
					{
						value = true;
						cToken++;
						if (cToken == valueToken)
						{
							found = true;
							start = i;
						}

						if (cToken > valueToken)
						{
							break;
						}
					}

					// A separator ends the current token, so only the characters of the matched
					// token are collected into p.
					if (_SplitChars.Contains(t))
					{
						value = false;
					}

					if (value && found)
					{
						p += t;
					}
				}
			}

			if (isSave)
			{
				// When the token is not found, this returns start -1 and length 0.
				return new Int32[] { start, p.Length, fInlineIndex };
			}

			return p;
		}
	}
}
