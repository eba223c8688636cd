/*
 * Adds nothing to ExpandableObjectConverter and inherits all its behaviour.
 */
using System.ComponentModel;

namespace WPFHelpers.Converters
{
    public class Vector1DimExpandableConverter : ExpandableObjectConverter
    {
    }
}
