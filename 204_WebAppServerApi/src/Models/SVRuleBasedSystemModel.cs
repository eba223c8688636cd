/*
 * Groups a flowchart name, rule set name, assertion strings and a filter into one plain data
 * object.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Models
{ 
    public class SVRuleBasedSystemModel
    {
        public string FlowchartName { get; set; }
        public string RuleSetName { get; set; }
        /// <summary>
        /// Stays null until assigned, since no initializer is given.
        /// </summary>
        public string[] Assertions { get; set; }
        public string Filter { get; set; }
    }
}
