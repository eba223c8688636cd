/*
 * Exposes POST endpoints that bind a JSON body to SVRuleBasedSystemModel and pass its fields to
 * static SVRuleBasedSystem calls, returning each result unchanged. Flowchart run and stop take
 * FlowchartName. Rule-set and assertion actions take RuleSetName, plus Assertions or Filter where
 * needed. The controller keeps no state, so each request is a single forwarded call.
 */
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers;

/// <summary>
/// The route token drops the Controller suffix, giving paths such as
/// SVRuleBasedSystem/RunFlowchart.
/// </summary>
[Route("[controller]")]
[ApiController]
public class SVRuleBasedSystemController : ControllerBase
{
    [HttpPost("RunFlowchart")]
    public int RunFlowchart([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.RunFlowchart(model.FlowchartName);
    }

    [HttpPost("RunAllFlowcharts")]
    public int RunAllFlowcharts([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.RunAllFlowcharts(model.RuleSetName);
    }


    [HttpPost("StopFlowchart")]
    public int StopFlowchart([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.StopFlowchart(model.FlowchartName);
    }

    [HttpPost("StopAllFlowcharts")]
    public int StopAllFlowcharts([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.StopAllFlowcharts(model.RuleSetName);
    }


    [HttpPost("ResetAssertionList")]
    public int ResetAssertionList([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.ResetAssertionList(model.RuleSetName);
    }

    /// <summary>
    /// The URL comes from the route string InsertNewAssertions, not from the method name.
    /// </summary>
    [HttpPost("InsertNewAssertions")]
    public int InsertNewAssertion([FromBody] SVRuleBasedSystemModel model)
    {
        // ToList builds the List the library call takes from the model's Assertions.
        return SVRuleBasedSystem.InsertNewAssertions(model.RuleSetName, model.Assertions.ToList());
    }

    [HttpPost("DeleteAssertions")]
    public int DeleteAssertions([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.DeleteAssertions(model.RuleSetName, model.Assertions.ToList());
    }

    [HttpPost("DeleteAssertionsContaining")]
    public int DeleteAssertionsContaining([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.DeleteAssertionsContaining(model.RuleSetName, model.Filter);
    }

    /// <summary>
    /// The list is serialized as a JSON array.
    /// </summary>
    [HttpPost("GetAssertions")]
    public List<string> GetAssertions([FromBody] SVRuleBasedSystemModel model)
    {
        return SVRuleBasedSystem.GetAssertions(model.RuleSetName);
    }
}
