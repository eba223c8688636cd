/*
 * Holds two doubles, Value and Value2, each backed by a private field and defaulting to 0.
 */
namespace WebAppServerApi.Models
{
    public class SVMathDoubleModel
    {
        double _val1;
        public double Value
        {
            get { return _val1; }
            set { _val1 = value; }
        }

        double _val2;
        public double Value2
        {
            get { return _val2; }
            set { _val2 = value; }
        }

    }
}
