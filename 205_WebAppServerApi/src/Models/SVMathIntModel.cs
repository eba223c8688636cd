/*
 * Holds two int values, Value and Value2, each zero until set and stored without range checks.
 */
namespace WebAppServerApi.Models
{
    public class SVMathIntModel
    {
        private int value;

        public SVMathIntModel()
        {
        }

        public int Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        public int Value2
        {
            get
            {
                return this.value2;
            }
            set
            {
                this.value2 = value;
            }
        }

        /// <summary>
        /// This field is declared after the property that uses it. C# allows that, and the field
        /// still starts at zero.
        /// </summary>
        private int value2;
    }
}
