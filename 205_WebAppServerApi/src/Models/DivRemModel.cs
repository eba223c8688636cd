/*
 * Holds three long values, A, B and Result, and each property stores and returns its value
 * unchanged.
 */
namespace WebAppServerApi.Models
{
    public class DivRemModel
    {
        private long a;

        private long b;

        private long result;

        public DivRemModel()
        {
        }

        public long A
        {
            get
            {
                return this.a;
            }
            set
            {
                this.a = value;
            }
        }

        public long B
        {
            get
            {
                return this.b;
            }
            set
            {
                this.b = value;
            }
        }

        /// <summary>
        /// Result is not computed from A and B here. It keeps whatever a caller last assigned, or
        /// zero if nothing was assigned.
        /// </summary>
        public long Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
            }
        }
    }
}
