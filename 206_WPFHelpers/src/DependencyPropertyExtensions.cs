/*
 * Finds WPF dependency properties by reflection, through the public static field named after the
 * property plus "Property", and writes a value only where the target has no local value.
 * GetDependencyProperty uses the instance's runtime type for the lookup, and returns null for a
 * null source.
 */
namespace WPFHelpers;

using System;
using System.Reflection;
using System.Windows;

internal static class DependencyPropertyExtensions
{
    internal static DependencyProperty FindDependencyProperty(Type type, object name)
    {
        FieldInfo field;
        DependencyProperty property = null;

        if (type != null)
        {
            // A name of "Width" looks for a field named WidthProperty.
            field = type.GetField((string)name + "Property", BindingFlags.Public | BindingFlags.Static);
            if (field != null)
            {
                // The result is null if the field holds anything other than a DependencyProperty.
                property = field.GetValue(null) as DependencyProperty;
            }
        }

        return property;
    }

    internal static DependencyProperty GetDependencyProperty(object source, object name) => source == null ? null : FindDependencyProperty(source.GetType(), name);

    internal static bool SetIfNotLocal<TValue>(this object target, object property, TValue value)
    {
        // Rejects a TValue the property type cannot accept, such as a string for a double
        // property, before anything is written.
        if (!((DependencyProperty)property).PropertyType.IsAssignableFrom(typeof(TValue)))
        {
            throw new ArgumentException("Type of dependency property is incompatible with value.");
        }

        // Values from styles, inheritance or defaults are overwritten, but a locally set value is
        // kept and false is returned.
        if (DependencyPropertyHelper.GetValueSource((DependencyObject)target, (DependencyProperty)property).BaseValueSource != BaseValueSource.Local)
        {
            ((DependencyObject)target).SetValue((DependencyProperty)property, value);
            return true;
        }

        return false;
    }
}
