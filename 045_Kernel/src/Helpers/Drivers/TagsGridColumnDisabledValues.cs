namespace Kernel.Helpers.Drivers
{
    ///<summary>
    /// Class for defining columns with particular values that disable this column  in TagGride
    /// </summary>
    public class TagsGridColumnDisabledValues
    {
        /// <summary>
        /// The enabling values are one string joined with '+', for example "value1+value2+value3".
        /// </summary>
        private string valuesEnabled;   // values of columnOrigin that enable the column in grid ,, example "value1+value2+value3"
        private string disabledValue;   // the value of itemValues[this.columnIndexForDisables] that disable the column
        /// <summary>
        /// Holds the index of the grid column to disable, not its name.
        /// </summary>
        private int columnDisabled;     // the index of the column that will be disabled
        /// <summary>
        /// Names the origin column whose value is checked against the enabled and disabled values.
        /// </summary>
        private string columnOrigin;    // the name of endpoit that has to reach the columnvalue (example "Controller or Color")

        /// <summary>
        /// The arguments are in a different order from the fields: the disabled column index comes
        /// last, after the origin name.
        /// </summary>
        public TagsGridColumnDisabledValues(string valuesEnabled, string disabledValue , string columnOrigin, int columnDisabled)
        {
            this.valuesEnabled = valuesEnabled;
            this.disabledValue = disabledValue;
            this.columnOrigin = columnOrigin;
            this.columnDisabled = columnDisabled;
        }
        public string ValuesEnabled
        {
            get { return this.valuesEnabled; }
            set { valuesEnabled = value; }
        }
        public string DisabledValue
        {
            get { return this.disabledValue; }
            set { disabledValue = value; }
        }
        public int ColumnDisabled
        {
            get { return this.columnDisabled; }
            set { columnDisabled = value; }
        }
        public string ColumnOrigin
        {
            get { return this.columnOrigin; }
            set { columnOrigin = value; }
        }
    }
}
