/*
 * Int counterpart of SVMathDoubleModel with two settable ints, Value and Value2, both 0 until
 * assigned.
 */
namespace WebAppServerApi.Models
{
    public class SVMathIntModel
    {
        int _val1;
        public int Value
        {
            get { return _val1; }
            set { _val1 = value; }
        }
        int _val2;
        public int Value2
        {
            get { return _val2; }
            set { _val2 = value; }
        }
    }
}
