/*
 * Attribute holding an integer order value, given in the constructor and changeable afterwards
 * through Order.
 */
using System;

namespace Editors
{
    public class PropertyOrderAttribute : Attribute
    {
        private int m_nOrder;

        public int Order
        {
            get
            {
                return m_nOrder;
            }
            set
            {
                m_nOrder = value;
            }
        }

        public PropertyOrderAttribute(int nOrder)
        {
            m_nOrder = nOrder;
        }
    }
}
