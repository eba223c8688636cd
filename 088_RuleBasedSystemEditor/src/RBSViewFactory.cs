/*
 * Builds views for rule-based-system documents; the RBSEditor constructor passes it to the base
 * editor.
 */
using System;
using Editors;

namespace RuleBasedSystemEditor
{
  public class RBSViewFactory : IViewFactory
  {
    static RBSViewFactory instance = null;

    public IView Create(ref IDocument doc)
    {
      throw new NotImplementedException();
    }

    public Type ViewType
    {
      get { throw new NotImplementedException(); }
    }
  }
}
