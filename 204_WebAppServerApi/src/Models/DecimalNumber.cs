/*
 * Wraps one int, default 0, behind iDecimal with no checks.
 */
namespace WebAppServerApi.Models
{
    public class DecimalNumber
    {
        private int     _decimal;
        public int iDecimal     {
            get { return _decimal; }
            set { _decimal =value; }
        }
    }
}
