/*
 * Holds two double values, Value and Value2, each zero until set. The setters accept any double
 * without checks, including NaN and infinities, so any arithmetic on these values must handle
 * those cases.
 */
namespace WebAppServerApi.Models
{
    public class SVMathDoubleModel
    {
        private double value;

        private double value2;

        public SVMathDoubleModel()
        {
        }

        public double Value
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

        public double Value2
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
    }
}
