/*
 * Supplies default callbacks for the compliance-related productions of a parser built on
 * Grammatica.Runtime's Analyzer. Each Child method attaches the child node to its parent
 * production, each Enter method does nothing, and each Exit method returns the production itself.
 * The tree therefore stays as parsed unless a subclass overrides a callback.
 */
namespace GrammarAnalysis
{
    using Grammatica.Runtime;
    internal abstract partial class AnalyzerBase : Analyzer
    {
public virtual void ChildSnmpCompliancePart(Production c, Node d)
{
// Child callbacks are what attach nodes to their parent here, so an override that skips AddChild
// leaves the child out of this production.
c.AddChild(d);
}
public virtual void EnterSnmpCompliancePart(Production c)
{
}
public virtual Node ExitSnmpCompliancePart(Production c)
{
// Returning the production unchanged hands the same node back to the parser.
return c;
}
public virtual void ChildComplianceGroup(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterComplianceGroup(Production c)
{
}
public virtual Node ExitComplianceGroup(Production c)
{
return c;
}
public virtual void ChildComplianceObject(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterComplianceObject(Production c)
{
}
public virtual Node ExitComplianceObject(Production c)
{
return c;
}
public virtual void ChildSnmpWriteSyntaxPart(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterSnmpWriteSyntaxPart(Production c)
{
}
public virtual Node ExitSnmpWriteSyntaxPart(Production c)
{
return c;
}
public virtual void ChildSnmpProductReleasePart(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterSnmpProductReleasePart(Production c)
{
}
public virtual Node ExitSnmpProductReleasePart(Production c)
{
return c;
}
public virtual void ChildSnmpModuleSupportPart(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterSnmpModuleSupportPart(Production c)
{
}
public virtual Node ExitSnmpModuleSupportPart(Production c)
{
return c;
}
public virtual void ChildSnmpVariationDetail(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterSnmpVariationDetail(Production c)
{
}
public virtual Node ExitSnmpVariationPart(Production c)
{
return c;
}
public virtual void ChildSnmpVariationPart(Production c, Node d)
{
c.AddChild(d);
}
public virtual void EnterSnmpCreationPart(Production c)
{
}
public virtual Node ExitSnmpCreationPart(Production c)
{
return c;
}
public virtual void ChildSnmpCreationDetail(Production c, Node d)
{
c.AddChild(d);
}
/// <summary>
/// Protected, so only derived analyzers can construct it.
/// </summary>
protected AnalyzerBase()
{
}
    }
}
