/*
 * Data-free marker attribute; applying it conveys nothing beyond its presence.
 */
using System;

namespace Editors
{
    public class HidePropertyAttribute : Attribute
    {
        public HidePropertyAttribute()
        {
        }
    }
}
