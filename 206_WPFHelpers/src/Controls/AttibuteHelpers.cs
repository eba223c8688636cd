/*
 * Extension methods that read attributes from a Type. The array methods return either the type's
 * own attributes or, with inherit set, the declared ones from every base level plus each
 * interface, keeping duplicates. The single-attribute methods look up an attribute for a property:
 * without inherit they read the given PropertyInfo, and with inherit they search a matching
 * property on the type, then recurse into base types and interfaces, stopping at the first hit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace WPFHelpers.Controls;

public static class AttibuteHelpers
{
    /// <summary>
    /// Behaves like the inherit overload with false, so only attributes declared on the type itself
    /// come back, each cast to T.
    /// </summary>
    public static T[] GetCustomAttributes<T>(this Type type) where T : Attribute
    {
        return type.GetMyCustomAttributes(typeof(T), false).Select(x => (T)x).ToArray();
    }

    public static T[] GetCustomAttributes<T>(this Type type, bool inherit) where T : Attribute
    {
        return type.GetMyCustomAttributes(typeof(T), inherit).Select(x => (T)x).ToArray();
    }

    /// <summary>
    /// With inherit set, this collects attributes from the type, each base type, and every
    /// interface. GetInterfaces already lists inherited interfaces, so each is queried once.
    /// </summary>
    private static object[] GetMyCustomAttributes(this Type type, Type att, bool inherit)
    {
        if (!inherit)
            return type.GetCustomAttributes(att, false);

        // Results keep their search order: the type first, then base types up to object, then
        // interfaces.
        Collection<Object> c = new Collection<object>();

        //Look through the heritage tree
        var t = type;
        while (t != null)
        {
            // Each level is queried with inherit false, so each level contributes only its own
            // declared attributes.
            t.GetCustomAttributes(att, false).ForEach(c.Add);
            t = t.BaseType;
        }

        //Look through interfaces
        var itpl = type.GetInterfaces();
        for (int i = 0; i < itpl.Length; i++)
        {
            //Declared attributes of each interface
            itpl[i].GetCustomAttributes(att, false).ForEach(c.Add);
        }

        var ret = new object[c.Count];
        c.CopyTo(ret, 0);
        return ret;
    }

    private static void ForEach<T>(this IEnumerable<T> a, Action<T> c)
    {
        foreach (var item in a)
        {
            c(item);
        }
    }

    /// <summary>
    /// Without inherit the type is not consulted at all: the attribute is read straight from prop,
    /// and the as cast gives null when none is found.
    /// </summary>
    public static T GetCustomAttribute<T>(this Type type, PropertyInfo prop) where T : Attribute
    {
        return type.GetMyCustomAttribute(typeof(T), prop, false) as T;
    }

    public static T GetCustomAttribute<T>(this Type type, PropertyInfo prop, bool inherit) where T : Attribute
    {
        return type.GetMyCustomAttribute(typeof(T), prop, inherit) as T;
    }

    public static Attribute GetCustomAttribute(this Type type, Type attributeType, PropertyInfo prop)
    {
        return type.GetMyCustomAttribute(attributeType, prop, false) as Attribute;
    }

    public static Attribute GetCustomAttribute(this Type type, Type attributeType, PropertyInfo prop, bool inherit)
    {
        return type.GetMyCustomAttribute(attributeType, prop, inherit) as Attribute;
    }

    private static object GetMyCustomAttribute(this Type type, Type att, object data, bool inherit)
    {
        // Attribute.GetCustomAttribute throws AmbiguousMatchException when more than one matching
        // attribute is present.
        if (!inherit)
            return Attribute.GetCustomAttribute((MemberInfo)data, att);

        object o = null;

        //通过对象属性取一次
        PropertyInfo info = type.GetProperty(((PropertyInfo)data).Name, ((PropertyInfo)data).PropertyType);
        // A property on the type counts only if its name, type, readability and writability all
        // match prop; for example, a read-only string Name in prop rejects a read-write Name on
        // the type, and the search moves to base types.
        if (info != null)
            if (info.CanRead != ((PropertyInfo)data).CanRead)
                info = null;
        if (info != null)
            if (info.CanWrite != ((PropertyInfo)data).CanWrite)
                info = null;
        if (info != null)
        {
            o = Attribute.GetCustomAttribute(info, att);
            if (o != null)
                return o;
        }

        //继承树查询
        var t = type.BaseType;
        while (t != null)
        {
            // Each base type is queried with inherit true, so its own bases and interfaces are
            // searched again before the loop moves up.
            o = t.GetCustomAttribute(att, (PropertyInfo)data, true);
            if (o != null)
                return o;

            t = t.BaseType;
        }

        //接口
        var itpl = type.GetInterfaces();
        for (int i = 0; i < itpl.Length; i++)
        {
            o = itpl[i].GetCustomAttribute(att, (PropertyInfo)data, true);
            if (o != null)
                return o;
        }

        // Reached only when nothing was found, so null is returned.
        return o;
    }
}
