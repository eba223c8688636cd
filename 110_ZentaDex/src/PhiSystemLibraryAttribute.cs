/*
 * Marks a class whose methods form a function library.
 */
using System;

namespace ZentaDex
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class PhiSystemLibraryAttribute : Attribute
    {
    }
}
