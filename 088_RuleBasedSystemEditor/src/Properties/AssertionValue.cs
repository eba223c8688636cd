/*
 * Pairs an assertion's text with a name-to-value variable map, and compares two instances by text,
 * then by variables.
 */
using System.Collections.Generic;
using RuleBasedSystemEditor.Helpers;

namespace RuleBasedSystemEditor.Properties;

public class AssertionValue
{
  private Dictionary<string, string> variables;
  private string text;

  /// <summary>
  /// Starts with empty text and keeps a reference to the caller's dictionary rather than a copy.
  /// </summary>
  public AssertionValue(Dictionary<string, string> variables)
    : this(variables, "")
  {
  }

  public AssertionValue(Dictionary<string, string> variables, string text)
  {
    this.variables = variables;
    this.text = text;
  }

  public Dictionary<string, string> Variables
  {
    get
    {
      return this.variables;
    }
    set
    {
      this.variables = value;
    }
  }

  public string Text
  {
    get
    {
      return this.text;
    }
    set
    {
      this.text = value;
    }
  }

  /// <summary>
  /// Returns false for null or differing text before the dictionary comparison runs.
  /// </summary>
  public bool Equals(AssertionValue obj)
  {
    if (obj == null)
      return false;
    if (this.Text != obj.Text)
      return false;
    return RbsHelper.CompareDictionaries(this.Variables, obj.Variables);
  }
}
