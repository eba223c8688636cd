/*
 * A marker attribute that holds no data; only its presence matters.
 */
using System;

namespace Editors;

public class HidePropertyAttribute: Attribute
{
    public HidePropertyAttribute()
    {

    }
}
