/*
 * Network port numbers: three are compile-time constants, while the gRPC port starts at 9002 and
 * can be reassigned at run time.
 */
namespace ConfigSuite.Configuration
{
    public abstract class ValroVoPorts
    {
        public const int OpcUaServerPort = 9001;
        public const int WebPort = 9003;
        public const int RemoteToolsPort = 9004;
        private static int _grpcServerPort = 9002;
        public static int GrpcServerPort {
            get { return _grpcServerPort; }
            set { _grpcServerPort = value; }
        }
    }
}
