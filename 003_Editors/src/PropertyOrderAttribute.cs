/*
 * An attribute that holds one integer order value. The constructor sets it, and Order can change
 * it later.
 */
using System;

namespace Editors;

public class PropertyOrderAttribute : Attribute
{
    int nOrder;
    public int Order
    {
        get
        {
            return nOrder;
        }
        set
        {
            nOrder = value;
        }
    }

    public PropertyOrderAttribute(int nOrder)
    {
        this.nOrder = nOrder;
    }
}
