/*
 * Calls Bootstrap2.Initialize once, when the runtime first initializes the Bootstrapper type.
 */
namespace App.Bootstrap
{
    internal class Bootstrapper
    {
        static Bootstrapper()
        {
            global::Bootstrap2.Bootstrap2.Initialize();
        }
    }
}
