/*
 * Declares an empty internal class that has no members or behavior.
 */
using Editors;

namespace ViewFactories
{
    internal class ViewFactory
    {
    }
}
