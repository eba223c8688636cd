/*
 * Holds the connection settings (an address, a timeout and a model name) as plain settable
 * properties, with no defaults or checks.
 */
namespace DorvaRex
{
    public class Configuration
    {
        private string _ip;
        private int _timeout;
        private string _model;

        public string Ip { get => _ip; set => _ip = value; }
        public int Timeout { get => _timeout; set => _timeout = value; }
        public string Model { get => _model; set => _model = value; }
    }
}
