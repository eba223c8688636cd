/*
 * Declares an internal logging contract with one method that takes a message string.
 */
namespace Kernel.Tag
{
    internal interface ILogger
    {
        void Log(string msg);
    }
}
