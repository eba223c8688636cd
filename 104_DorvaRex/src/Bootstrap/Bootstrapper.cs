/*
 * Declares an empty class in the Bootstrap namespace with no members.
 */
namespace Bootstrap
{
    class Bootstrapper
    {
    }
}
