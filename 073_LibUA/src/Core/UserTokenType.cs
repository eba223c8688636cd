/*
 * Lists four user token kinds as int values numbered zero through three.
 */
namespace LibUA.Core
{
    public enum UserTokenType : int
    {
        Anonymous = 0,
        UserName = 1,
        Certificate = 2,
        IssuedToken = 3
    }
}
