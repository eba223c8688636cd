/*
 * Deep-copies an object graph by round-tripping it through protobuf-net, and makes shallow copies
 * and merges by copying instance fields across the class hierarchy with reflection. Before
 * serializing, SpecialField walks the original's reference-typed fields. It detaches values marked
 * CloneByReference or NeverClone by setting them null, so the serializer skips them, and records
 * list items, dictionary values and nested objects that need follow-up. After deserializing, the
 * recorded tree is replayed against the original and the copy together, putting detached values
 * back and resuming any suspended ICloneSerializeCallback objects. Attribute lookups and field
 * lists are cached per type in static dictionaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections;


namespace WPFHelpers.Utils
{
    /// <summary>
    /// Produces copies of objects as configured by the fields
    /// </summary>
    public abstract class ObjectProducer
    {

        /// <summary>
        /// Covers public and non-public instance fields declared by one type only. Callers walk
        /// BaseType themselves, so private fields of base classes are reached too. CreateNewObject
        /// also uses these flags to find non-public parameterless constructors.
        /// </summary>
        private static BindingFlags _cloneFieldFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Holds a per-type attribute summary keyed by Type.FullName. GetCloneFieldNames fills it
        /// lazily and it is never cleared.
        /// </summary>
        private static Dictionary<string, CloneFieldNames> cloneFieldMap = new Dictionary<string, CloneFieldNames>();

        /// <summary>
        /// Yields the type's own fields first, then recurses into each base class. For Derived :
        /// Base this gives Derived's declared fields, then Base's, ending at object.
        /// </summary>
        private static IEnumerable<FieldInfo> GetCloneFields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(_cloneFieldFlags))
                yield return f;

            if (type.BaseType != null)
            {
                foreach (FieldInfo f in GetCloneFields(type.BaseType))
                    yield return f;
            }
        }

        /// <summary>
        /// Collects the CloneByReference field lists of the type and of each ancestor, skipping any
        /// level that marks none.
        /// </summary>
        private static List<IEnumerable<FieldInfo>> GetCloneFieldsInBaseClasses(Type a)
        {
            var rv = new List<IEnumerable<FieldInfo>>();
            for (Type ba = a; ba != null; ba = ba.BaseType)
            {
                CloneFieldNames names = GetCloneFieldNames(ba);

                if (names.CloneFields != null)
                    rv.Add(names.CloneFields);
            }

            return rv;
        }

        /// <summary>
        /// Scans only the fields declared on this type for the three attributes. Inherited fields
        /// are looked up against their declaring type by the caller.
        /// </summary>
        private static CloneFieldNames GetCloneFieldNames(Type a)
        {
            CloneFieldNames names;
            if (cloneFieldMap.TryGetValue(a.FullName, out names))
                return names;

            // Each list stays null until the first matching field, so a null list means the
            // attribute is absent at this level.
            List<FieldInfo> cloneFields = null;
            List<FieldInfo> ignoreFields = null;
            List<string> ignoreFieldNames = null;
            bool found = false;

            FieldInfo[] allFields = a.GetFields(_cloneFieldFlags);

            foreach (FieldInfo f in allFields.Where(f => f.GetCustomAttributes(typeof(CloneByReferenceAttribute), false).Length > 0))
            {
                if (cloneFields == null)
                {
                    cloneFields = new List<FieldInfo>();
                    found = true;
                }

                cloneFields.Add(f);
            }

            foreach (FieldInfo f in allFields.Where(f => f.GetCustomAttributes(typeof(NeverCloneAttribute), false).Length > 0))
            {
                if (ignoreFields == null)
                {
                    ignoreFields = new List<FieldInfo>();
                    found = true;
                }

                ignoreFields.Add(f);
            }

            // NonSerialized fields are recorded by name; SpecialField uses the name to skip them
            // when walking the graph.
            foreach (FieldInfo f in allFields.Where(f => f.GetCustomAttributes(typeof(NonSerializedAttribute), false).Length > 0))
            {
                if (ignoreFieldNames == null)
                {
                    ignoreFieldNames = new List<string>();
                    found = true;
                }

                ignoreFieldNames.Add(f.Name);
            }

            // Types with no marked fields share the single Empty instance instead of getting a new
            // object each.
            names = found ? new CloneFieldNames(cloneFields, ignoreFields, ignoreFieldNames) : CloneFieldNames.Empty;
            cloneFieldMap.Add(a.FullName, names);

            return names;
        }

        /// <summary>
        /// Clones an existing object
        /// </summary>
        /// <typeparam name="T">Type of object to clone</typeparam>
        /// <param name="obj">Object to clone</param>
        /// <returns>An identical object</returns>
        /// <remarks>
        /// The object cloning is conditional on the state of two flags,
        /// fields marked with 'CloneByReference' will always be cloned
        /// by reference (so you can associate the cloned object with the
        /// original) and fields marked with 'NeverClone' will always be
        /// excluded (so you can always set the field null.
        /// In general this method is pretty slow because it uses protobuf
        /// to do the clone under the hood.
        /// </remarks>
        public static T CloneByBinarySerialize<T>(T obj) where T : class
        {
            var typeOfObject = obj.GetType();
            // This must run before Serialize. The walk nulls out CloneByReference and NeverClone
            // fields on the original, so the serializer never sees them, and it suspends nested
            // callback objects.
            var specialFields = SpecialField.GetSpecialFields(obj);

            using (MemoryStream ms = new MemoryStream())
            {
                var cscb = obj as ICloneSerializeCallback;
                var needsDeserializationResumed = (cscb != null);

                // The root's callback is suspended only for the serialize call and is resumed in
                // the finally, even when serializing throws.
                if (needsDeserializationResumed)
                    cscb.SuspendDeserializationCallback();

                T rv;
                try
                {
                    try
                    {
                        ProtoBuf.Serializer.Serialize(ms, obj);
                    }
                    finally
                    {
                        if (needsDeserializationResumed)
                            cscb.ResumeDeserializationCallback();
                    }
                    ms.Position = 0;
                    // Rewinding is required because writing leaves the stream positioned at its
                    // end.
                    rv = ProtoBuf.Serializer.Deserialize<T>(ms);
                }
                catch
                {
                    // On failure there is no copy. Passing null makes each node put its detached
                    // values back on the original only, then the exception continues.
                    foreach (var sf in specialFields)
                        sf.RestoreSpecialValue(obj, null);
                    throw;
                }

                // Puts detached values back on both objects and fixes up nested references.
                // Otherwise the clone's fields stay as the serializer rebuilt them.
                foreach (var sf in specialFields)
                    sf.RestoreSpecialValue(obj, rv);

                // The clone's callback is resumed and notified last, after all its fields have
                // been restored. The original's root callback was resumed earlier but is not sent
                // OnDeserialized here.
                if (needsDeserializationResumed)
                {
                    cscb = rv as ICloneSerializeCallback;
                    cscb.ResumeDeserializationCallback();
                    cscb.OnDeserialized();
                }

                return rv;
            }
        }

        private static object CreateNewObject(Type a)
        {
            // Searches public and non-public constructors with no parameters, so a private one is
            // accepted.
            var cons = a.GetConstructor(_cloneFieldFlags, null, Type.EmptyTypes, null);

            if (cons == null)
            {
                throw new InvalidOperationException(string.Format("The object can't be cloned, {0} doesn't have a parameter-less constructor", a.FullName));
            }

            return cons.Invoke(null);
        }

        /// <summary>
        /// Performs a shallow clone of an existing  object
        /// </summary>
        /// <typeparam name="T">Type of object to clone</typeparam>
        /// <param name="obj">Object to clone</param>
        /// <returns>An identical object</returns>
        public static T ShallowClone<T>(T obj) where T : class
        {
            // The copy is created from the runtime type, so a derived instance passed as its base
            // type still yields the derived type.
            var t = obj.GetType();
            var rv = (T)CreateNewObject(t);
            // Copies every instance field down the hierarchy by value. Reference-typed fields end
            // up pointing at the same objects as the original.
            foreach (var f in GetCloneFields(t))
            {
                f.SetValue(rv, f.GetValue(obj));
            }
            return rv;
        }

        public static void ShallowMerge<T>(T obj, T source) where T : class
        {
            // Fields come from obj's runtime type, so source must carry the same fields. Each of
            // obj's fields is overwritten, including with nulls from source.
            foreach (var f in GetCloneFields(obj.GetType()))
            {
                f.SetValue(obj, f.GetValue(source));
            }
        }


        /// <summary>
        /// Attribute summary for one declaring type; any of the three lists may be null.
        /// </summary>
        private class CloneFieldNames
        {
            internal static readonly CloneFieldNames Empty = new CloneFieldNames(null, null, null);

            public IEnumerable<FieldInfo> CloneFields { get; private set; }

            public IEnumerable<FieldInfo> IgnoreFields { get; private set; }

            public IEnumerable<string> IgnoreFieldNames { get; private set; }

            public CloneFieldNames(IEnumerable<FieldInfo> cloneFields, IEnumerable<FieldInfo> ignoreFields, IEnumerable<string> ignoreFieldNames)
            {
                CloneFields = cloneFields;
                IgnoreFields = ignoreFields;
                IgnoreFieldNames = ignoreFieldNames;
            }
        }


        /// <summary>
        /// One node in a tree that records where in the original graph something must be restored
        /// after the clone. A node is keyed by Field for object fields, by Index for list items or
        /// by DictionaryKey for dictionary values. Value holds what was detached.
        /// </summary>
        private class SpecialField
        {
            public FieldInfo Field { get; set; }

            public bool IsCloneSerializeCallback { get; set; }

            public object Value { get; set; }

            public bool CloneByReference { get; set; }

            public bool NeverClone { get; set; }

            public object DictionaryKey { get; set; }

            public int Index { get; set; }

            public List<SpecialField> SubFields { get; set; }

            /// <summary>
            /// False only for non-serialized fields, which parents then leave out.
            /// </summary>
            public bool NeedsRestore { get; set; }

            /// <summary>
            /// Caches, per type, the reference-typed fields worth walking. The stored sequence is a
            /// deferred query, so each enumeration re-runs GetCloneFields and the filter.
            /// </summary>
            private static Dictionary<Type, IEnumerable<FieldInfo>> _fieldMap = new Dictionary<Type, IEnumerable<FieldInfo>>();

            private static IEnumerable<FieldInfo> GetAllFields(Type a)
            {
                IEnumerable<FieldInfo> fields = null;
                if (!_fieldMap.TryGetValue(a, out fields))
                {
                    fields = ObjectProducer.GetCloneFields(a).Where(qf => SpecialField.HasSpecialField(qf.FieldType));
                    _fieldMap.Add(a, fields);
                }

                return fields;
            }

            /// <summary>
            /// Counts any reference type except string; value types and strings cannot hold nested
            /// objects that need restoring.
            /// </summary>
            private static bool HasSpecialField(Type a)
            {
                return (a.IsValueType == false &&
                        a != typeof(string) &&
                        a != typeof(String));
            }

            private SpecialField()
            {
                SubFields = new List<SpecialField>();
            }

            /// <summary>
            /// hs is the set of objects already visited in this walk. It is shared by every node,
            /// so each object is entered once and cycles end. Index is -1 unless the node is a list
            /// item; dkey is null unless it is a dictionary value.
            /// </summary>
            public SpecialField(Dictionary<object, bool> hs, object parent, FieldInfo fi, object val, object dkey, int index) : this()
            {
                NeedsRestore = true;
                var valueType = val.GetType();
                Index = index;
                DictionaryKey = dkey;
                Field = fi;

                // Stays true when the node's own fields must be walked. It is cleared when the
                // value is detached or its items were handled as a collection.
                var isSpecialField = true;

                // List items and dictionary values have no field of their own: keep the value and
                // walk its nested fields below.
                if (Index >= 0 || DictionaryKey != null)
                {
                    Value = val;
                }
                else
                {
                    // Find the attribute in the declaring class (which for fields added by attached properties is a different class from the type of the container)
                    var zz = ObjectProducer.GetCloneFieldNames(fi.DeclaringType);

                    // Membership is tested against the exact FieldInfo. A field inherited from
                    // another class therefore matches only through its declaring type's summary.
                    CloneByReference = ((zz.CloneFields != null) && zz.CloneFields.Contains(fi));
                    NeverClone = ((zz.IgnoreFields != null) && zz.IgnoreFields.Contains(fi));

                    // A NonSerialized field without either clone attribute is dropped entirely: no
                    // node, no suspension and no descent.
                    if (CloneByReference == false && NeverClone == false &&
                        zz.IgnoreFieldNames != null && zz.IgnoreFieldNames.Contains(fi.Name))
                    {
                        NeedsRestore = false;
                        return;
                    }

                    // Only values held in object fields are checked for the callback interface;
                    // list items and dictionary values are not suspended.
                    IsCloneSerializeCallback = typeof(ICloneSerializeCallback).IsAssignableFrom(valueType);

                    if (IsCloneSerializeCallback)
                        (val as ICloneSerializeCallback).SuspendDeserializationCallback();

                    // CloneByReference takes precedence over NeverClone when both are present. The
                    // value is kept and the field nulled, so restore gives the copy the same
                    // instance.
                    if (CloneByReference)
                    {
                        Value = val;
                        fi.SetValue(parent, null);
                        isSpecialField = false;
                    }
                    else if (NeverClone || val is IEnumerable)
                    {
                        if (NeverClone)
                        {
                            Value = val;
                            // Never-clone values are detached too; restore gives the copy a
                            // fresh collection holding the same items, or the same other value.
                            fi.SetValue(parent, null);
                            isSpecialField = false;
                        }
                        else
                        {
                            // A list records a child only for items that are non-string reference
                            // objects, keeping their positions. For example, objects at 0 and 2
                            // become children with Index 0 and 2.
                            var listVal = val as IList;
                            if (listVal != null)
                            {
                                for (var i = 0; i < listVal.Count; ++i)
                                {
                                    var v = listVal[i];
                                    if (v != null && HasSpecialField(v.GetType()))
                                    {
                                        SpecialField sf = new SpecialField(hs, null, null, v, null, i);

                                        if (sf.NeedsRestore)
                                            SubFields.Add(sf);
                                    }
                                }
                                isSpecialField = false;
                            }
                            else
                            {
                                // An enumerable that is neither IList nor IDictionary falls
                                // through with isSpecialField still true. It is then walked
                                // through its fields like any other object.
                                var dictVal = val as IDictionary;

                                if (dictVal != null)
                                {

                                    // Dictionary values are recorded by key; keys themselves are
                                    // not walked.
                                    var enumeratorTicket = dictVal.GetEnumerator();
                                    try
                                    {
                                        while (enumeratorTicket.MoveNext())
                                        {
                                            DictionaryEntry ent = (DictionaryEntry)enumeratorTicket.Current;
                                            if (ent.Value != null && HasSpecialField(ent.Value.GetType()))
                                            {
                                                SpecialField sf = new SpecialField(hs, null, null, ent.Value, ent.Key, -1);

                                                if (sf.NeedsRestore)
                                                    SubFields.Add(sf);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (enumeratorTicket is IDisposable) ((IDisposable)enumeratorTicket).Dispose();
                                    }

                                    isSpecialField = false;
                                }
                            }
                        }
                    }
                }


                if (isSpecialField)
                {
                    foreach (var f in GetAllFields(valueType))
                    {
                        var v = f.GetValue(val);

                        if (v != null)
                        {
                            bool ignore;
                            // An object already seen elsewhere in the graph becomes a
                            // back-reference node instead of being walked again.
                            if (hs.TryGetValue(v, out ignore) == false)
                            {
                                hs.Add(v, true);

                                SpecialField sf = new SpecialField(hs, val, f, v, null, -1);

                                if (sf.NeedsRestore)
                                    SubFields.Add(sf);
                            }
                            else
                            {
                                // For objects that we've already cloned, just fix up the references
                                SubFields.Add(new SpecialField(val, f, v));
                            }
                        }
                    }
                }

                // NeedsRestore is still true at this point, so every node that reaches this line
                // is kept by its parent.
                NeedsRestore = NeedsRestore | (CloneByReference || NeverClone || SubFields.Count > 0);
            }

            /// <summary>
            /// Builds a back-reference node. Restore writes this exact instance into the field on
            /// both objects, as for CloneByReference.
            /// </summary>
            public SpecialField(object a, FieldInfo c, Object d) : this()
            {
                NeedsRestore = true;
                CloneByReference = true;
                Value = d;
                Field = c;
            }

            /// <summary>
            /// Walks the root's reference fields. The root goes into the visited set first, so a
            /// field pointing back at it becomes a back-reference node.
            /// </summary>
            public static List<SpecialField> GetSpecialFields(object a)
            {
                var rv = new List<SpecialField>();

                var t = a.GetType();
                var hs = new Dictionary<object, bool>();

                hs.Add(a, true);

                foreach (var f in GetAllFields(t))
                {
                    var v = f.GetValue(a);

                    if (v != null)
                    {
                        bool ignore;
                        if (hs.TryGetValue(v, out ignore) == false)
                        {
                            hs.Add(v, true);

                            SpecialField sf = new SpecialField(hs, a, f, v, null, -1);

                            if (sf.NeedsRestore)
                                rv.Add(sf);
                        }
                        else
                        {
                            // For objects that we've already cloned, just fix up the references
                            rv.Add(new SpecialField(a, f, v));
                        }
                    }
                }

                return rv;
            }

            /// <summary>
            /// Replays this node against matching positions in the original and the copy. It then
            /// recurses with the values found there, so children line up in both graphs.
            /// </summary>
            public void RestoreSpecialValue(object orig, object newObj)
            {
                // Copy-side branch may be null when the serializer dropped it; only the original
                // is restored then.
                if (newObj == null)
                {
                    // Passing orig as both sides makes every branch write the original value back
                    // onto the original. For NeverClone, the last assignment to orig restores the
                    // detached instance.
                    if (orig != null)
                        RestoreSpecialValue(orig, orig);
                    return;
                }

                object ov = null;
                object nv = null;

                if (CloneByReference)
                {
                    nv = Value;
                    ov = Value;
                    Field.SetValue(newObj, Value);
                    Field.SetValue(orig, Value);
                }
                else if (NeverClone)
                {
                    ov = Value;
                    // For a never-cloned collection, the copy gets a new collection of the same
                    // runtime type holding the same items, built through its parameterless
                    // constructor. The original gets its own instance back.
                    nv = (ov is IEnumerable) ? CreateNewObject(ov.GetType()) : ov;

                    var newList = nv as IList;
                    if (newList != null)
                    {
                        foreach (var item in ov as IList)
                            newList.Add(item);
                    }
                    else
                    {
                        var newDict = nv as IDictionary;
                        if (newDict != null)
                        {
                            foreach (DictionaryEntry ent in ov as IDictionary)
                                newDict.Add(ent.Key, ent.Value);
                        }
                        else
                        {
                            // For an enumerable that is neither list nor dictionary, the freshly
                            // created object is discarded and both sides share the original.
                            nv = ov;
                        }
                    }

                    Field.SetValue(newObj, nv);
                    Field.SetValue(orig, ov);
                }
                else if (Index >= 0)
                {
                    // Relies on the copy's list holding the corresponding item at the same index
                    // as the original.
                    var origVal = orig as IList;
                    var newVal = newObj as IList;
                    ov = origVal[Index];
                    nv = newVal[Index];
                }
                else if (DictionaryKey != null)
                {
                    var origVal = orig as IDictionary;
                    var newVal = newObj as IDictionary;
                    ov = origVal[DictionaryKey];
                    nv = newVal[DictionaryKey];
                }
                else
                {
                    nv = Field.GetValue(newObj);
                    ov = Field.GetValue(orig);
                }

                // Children receive this node's values as their parents. For example, a list node
                // passes both lists, so each item child can index into them.
                if (SubFields != null && SubFields.Count > 0)
                {
                    foreach (var sf in SubFields)
                    {
                        sf.RestoreSpecialValue(ov, nv);
                    }
                }

                // Each suspended object is resumed and notified. The copy is notified separately
                // unless it is the same instance as the original, as with CloneByReference or a
                // failed clone.
                if (IsCloneSerializeCallback && nv != null)
                {
                    var origCallback = ov as ICloneSerializeCallback;
                    var newCallback = nv as ICloneSerializeCallback;

                    if (origCallback != null)
                    {
                        origCallback.ResumeDeserializationCallback();
                        origCallback.OnDeserialized();
                    }

                    if (newCallback != null && newCallback != origCallback)
                    {
                        newCallback.ResumeDeserializationCallback();
                        newCallback.OnDeserialized();
                    }
                }
            }
        }
    }

}
