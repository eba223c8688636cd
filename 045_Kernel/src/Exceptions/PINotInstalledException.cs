/*
 * Declares an exception type that adds no members to Exception.
 */
using System;

namespace Kernel.Exceptions
{
    public class PINotInstalledException : Exception
    {
    }
}
