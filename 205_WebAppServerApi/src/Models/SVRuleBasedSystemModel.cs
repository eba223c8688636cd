namespace WebAppServerApi.Models
{
    /// <summary>
    /// Class SVRuleBasedSystemModel.
    /// </summary>
    public class SVRuleBasedSystemModel
    {
        /// <summary>
        /// Gets or sets the flowchart name.
        /// </summary>
        public string FlowchartName { get; set; }

        /// <summary>
        /// Gets or sets the rule set name.
        /// </summary>
        public string RuleSetName { get; set; }

        /// <summary>
        /// Gets or sets the assertions.
        /// </summary>
        public string[] Assertions { get; set; }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        public string Filter { get; set; }
    }
}
