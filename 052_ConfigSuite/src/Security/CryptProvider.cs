/*
 * Names four symmetric ciphers with explicit values 0 to 3, so each keeps its number if members
 * are reordered.
 */
namespace ConfigSuite.Security
{
    public enum CryptProvider
    {
        Rijndael = 0,
        RC2 = 1,
        DES = 2,
        TripleDES = 3
    }
}
