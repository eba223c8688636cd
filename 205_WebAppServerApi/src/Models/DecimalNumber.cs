using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class DecimalNumber
    {
        //
        // Summary:
        //     The integer from which decimal figures are divided
        // 
        public int iDecimal { get; set; }
    }
}
