using System.Security.Cryptography;

namespace OPCHDAClientEditor {
}
