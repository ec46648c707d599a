/*
 * Turns an object graph into a sequence of calls to abstract write hooks, and rebuilds a graph
 * from a sequence of read hooks, so the concrete format is left to subclasses. WriteObject
 * recurses through the graph. Nulls, value types and strings become WriteValue leaves, arrays and
 * IList instances become nodes of their elements, and other objects become nodes of their
 * serializable fields or of the entries their GetObjectData adds. Reading mirrors this: readAny
 * pulls one Entry from ReadNext, returns leaves directly, collects children until readAny yields
 * null, and then calls ReadObjectEnd. Entry carries the name, value and runtime type of one node
 * between these steps.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace Renraro.Formatters
{
    /// <summary>
    /// Subclasses implement the hooks. Each WriteObjectBegin is matched by one WriteObjectEnd for
    /// the same Entry, and WriteObjectEmpty stands for a node with no children. ReadNext must fill
    /// the Entry's Name, Type and Value, and return false once the current node has no more
    /// children.
    /// </summary>
    public abstract class AnyFormatter : IFormatter
    {



        /// <summary>
        /// One node of the graph. On writing, its Type comes from the value. On reading, ReadNext
        /// fills it, and Type then decides how readAny treats it.
        /// </summary>
        public class Entry
        {

            public Entry()
            {
            }

            /// <summary>
            /// Type is taken from the value's runtime type, so a null value leaves Type null, and
            /// readAny treats a null Type as a leaf.
            /// </summary>
            public Entry(string name, object value)
            {
                this.name = name;
                this.value = value;
                this.type = value != null ? value.GetType() : null;
            }

            public Entry(string name, object value, bool persistType)
                : this(name, value)
            {
                this.persistType = persistType;
            }

            private string name;
            private object value;
            private bool persistType;
            private Type type;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public object Value
            {
                get { return value; }
                set { this.value = value; }
            }

            public bool PersistType
            {
                get { return persistType; }
                set { persistType = value; }
            }

            public Type Type
            {
                get { return type; }
                set { type = value; }
            }

            /// <summary>
            /// Created on first access to ArrayInfo and then kept, so once an array value has been
            /// analysed, later changes to Value are not reflected.
            /// </summary>
            ArrayInfoClass arrayInfo;

            public ArrayInfoClass ArrayInfo
            {
                get
                {
                    if (arrayInfo == null)
                    {
                        arrayInfo = new ArrayInfoClass(this);
                    }
                    return arrayInfo;
                }
            }

            /// <summary>
            /// Derives an element type name, a dimension count and a nesting flag from the runtime
            /// type name of the entry's array value, such as 'Int32[]' or 'Int32[][]'.
            /// </summary>
            public class ArrayInfoClass
            {

                Entry entry;
                string innerTypeName;
                bool isSubDimension = false;
                int dimensions = 0;

                bool arrayInfoIsInitialized = false;

                internal ArrayInfoClass(Entry entry)
                {
                    this.entry = entry;
                }

                public string InnerTypeName
                {
                    get { initArrayInfo(); return innerTypeName; }
                }

                public bool IsSubDimension
                {
                    get { initArrayInfo(); return isSubDimension; }
                }

                /// <summary>
                /// Throws for a value that is not an array, so callers check the value first.
                /// </summary>
                public int GetDimensions()
                {
                    if (!(entry.Value is Array))
                        throw new System.Exception("GetArrayDimensions() can only be called on an Array!" + "\r\n" + "Not on a '" + entry.Value.GetType().FullName + "' type.");

                    initArrayInfo();
                    return dimensions;
                }

                void initArrayInfo()
                {
                    // Results are cached only for arrays. For any other value the fields are reset
                    // and the method runs again on every call, and InnerTypeName stays null.
                    if (arrayInfoIsInitialized) return;

                    if (entry.Value is Array)
                    {

                        this.innerTypeName = entry.Value.GetType().Name;
                        // Counts two characters per bracket pair from the first '[' on: 'Int32[]'
                        // gives (7 - 5) / 2 = 1, and 'Int32[][]' gives (9 - 5) / 2 = 2.
                        this.dimensions = (innerTypeName.Length - innerTypeName.IndexOf('[')) / 2;
                        // Cuts at the first '[', so both examples give 'Int32'.
                        this.innerTypeName = innerTypeName.Substring(0, innerTypeName.IndexOf('['));

                        // writeArray names every element with the outer array's InnerTypeName. An
                        // inner Int32[] written from an Int32[][] therefore carries the name
                        // 'Int32', matches its own inner type name, and is flagged as a
                        // sub-dimension.
                        this.isSubDimension = entry.Name == innerTypeName;

                        arrayInfoIsInitialized = true;
                    }
                    else
                    {
                        this.isSubDimension = false;
                        this.dimensions = 0;
                    }
                }


            }


        }


        public abstract void WriteValue(string name, object value);
        public abstract void WriteObjectEmpty(Entry entry);
        public abstract void WriteObjectBegin(Entry entry);
        public abstract void WriteObjectEnd(Entry entry);
        public abstract bool ReadNext(Entry entry);
        public abstract void ReadObjectEnd();
        /// <summary>
        /// Shared by the SerializationInfo objects built in both directions, and by readAny when it
        /// converts text leaves to an array's element type.
        /// </summary>
        protected FormatterConverter Converter = new();
        /// <summary>
        /// Counts open nodes. writeObjectBegin increments after the hook and writeObjectEnd
        /// decrements before it, so both calls for one node see the same Depth: 0 for the root and
        /// 1 for its direct children.
        /// </summary>
        int depth = 0;


        void writeObjectBegin(Entry entry)
        {
            WriteObjectBegin(entry);
            depth++;
        }

        void writeObjectEnd(Entry entry)
        {
            depth--;
            WriteObjectEnd(entry);
        }

        /// <summary>
        /// The root node is named after the graph's runtime type name, and all output goes through
        /// the subclass's write hooks.
        /// </summary>
        public virtual void Serialize(Stream serializationStream, object graph)
        {
            WriteObject(graph.GetType().Name, graph);
        }

        public SerializationBinder Binder
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Each get returns a fresh default StreamingContext. It is passed to GetObjectData, to
        /// GetSerializableMembers and to ISerializable constructors.
        /// </summary>
        public StreamingContext Context
        {
            get { return new StreamingContext(); }
            set { return; }
        }

        public ISurrogateSelector SurrogateSelector
        {
            get { return null; }
            set { return; }
        }

        /// <summary>
        /// Reads one entry from ReadNext and rebuilds the whole subtree under it before returning
        /// its value.
        /// </summary>
        public virtual object Deserialize(Stream serializationStream)
        {
            return readAny().Value;
        }

        public int Depth
        {
            get { return depth; }
        }

        /// <summary>
        /// Expects an object entry whose Type ReadNext has set. All child entries are consumed
        /// first, because both the ISerializable constructor and the field population need the
        /// complete SerializationInfo.
        /// </summary>
        void readObjectTo(Entry entry)
        {
            SerializationInfo si = new(entry.Type, Converter);

            Entry e;
            while ((e = readAny()) != null)
            {
                // AddValue throws a SerializationException for a name it already holds, so a node
                // must not repeat a child name.
                si.AddValue(e.Name, e.Value);
            }

            try
            {
                if (typeof(ISerializable).IsAssignableFrom(entry.Type))
                {
                    // the ISerializable constructor is found whether it is public or not
                    entry.Value = new AnyClass(entry.Type, new object[] { si, Context }).Instance;
                }
                else
                {
                    entry.Value = new AnyClass(entry.Type, null).Instance;
                    // Every serializable field is read by name and converted to its field type.
                    // SerializationInfo.GetValue throws when a name is missing, so the input must
                    // contain every field.
                    var members = FormatterServices.GetSerializableMembers(entry.Type);
                    var objects = new object[members.Length];
                    for (int i = 0; i < members.Length; i++)
                    {
                        objects[i] = si.GetValue(members[i].Name, ((FieldInfo)members[i]).FieldType);
                    }
                    FormatterServices.PopulateObjectMembers(entry.Value, members, objects);
                }

                // The callback runs only after all fields are set, so it sees a complete object.
                if (entry.Value is IDeserializationCallback callback)
                    callback.OnDeserialization(this);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the class name prepended, and the original
                // exception is kept as the inner exception.
                throw new Exception("Deserialization error for class '" + entry.Type.FullName + "'" + "\r\n" + ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns null when ReadNext reports no further entry at the current level, which ends the
        /// child loops here and in readObjectTo.
        /// </summary>
        Entry readAny()
        {
            Entry entry = new Entry();
            if (ReadNext(entry))
            {
                // Leaves keep whatever Value ReadNext set, and no ReadObjectEnd is called for
                // them.
                if ((entry.Type == null) || entry.Type.IsValueType || entry.Type == typeof(string))
                    return entry;

                else if (entry.Type.IsArray)
                {
                    Type elementType = entry.Type.GetElementType();
                    ArrayList items = new();
                    Entry e;
                    while ((e = readAny()) != null)
                        // Leaf elements are read back as text, so they are converted to the element type.
                        items.Add(e.Value is string && elementType != typeof(string) ? Converter.Convert(e.Value, elementType) : e.Value);
                    // Closes the array node only after its last child, matching the begin that
                    // writeArray wrote.
                    ReadObjectEnd();
                    // Builds a typed one-dimensional array: three converted Int32 children give an
                    // int[3]. It fails if a child value can't be stored as elementType.
                    entry.Value = items.ToArray(elementType);
                    return entry;
                }
                else
                {
                    // Fields are read before ReadObjectEnd, so the subclass closes the node after
                    // its last child.
                    readObjectTo(entry);
                    ReadObjectEnd();
                    return entry;
                }
            }
            return null;
        }

        protected void WriteObject(string name, object graph)
        {
            // Value types, including boxed structs, are written whole through WriteValue rather
            // than split into fields.
            if ((graph == null) || graph.GetType().IsValueType || graph is string)
            {
                WriteValue(name, graph);
                return;
            }

            // Arrays are tested before IList because arrays also implement IList.
            if (graph is Array array)
            {
                writeArray(name, array);
            }
            else if (graph is IList list)
            {
                writeList(name, list);
            }
            else
            {
                Entry entry = new(name, graph);
                // ISerializable objects decide their own entries, and these are written in the
                // order GetObjectData added them.
                if (graph is ISerializable iser)
                {
                    Type type = graph.GetType();
                    SerializationInfo si = new(type, Converter);
                    iser.GetObjectData(si, Context);
                    // With no entries, WriteObjectEmpty replaces the begin/end pair.
                    if (si.MemberCount > 0)
                    {
                        writeObjectBegin(entry);
                        var e = si.GetEnumerator();
                        while (e.MoveNext())
                        {
                            var se = e.Current;
                            WriteObject(se.Name, se.Value);
                        }
                        writeObjectEnd(entry);
                    }
                    else
                        WriteObjectEmpty(entry);
                }
                else
                {
                    // Lists the type's serializable members for this Context, and each is written
                    // under its member name.
                    MemberInfo[] mi = FormatterServices.GetSerializableMembers(entry.Type, Context);

                    if (mi.Length > 0)
                    {
                        writeObjectBegin(entry);
                        foreach (MemberInfo m in mi)
                        {
                            object o = null;
                            if (m is PropertyInfo pi)
                                o = pi.GetValue(graph, null);
                            else if (m is FieldInfo fi)
                                o = fi.GetValue(graph);

                            WriteObject(m.Name, o);
                        }
                        writeObjectEnd(entry);
                    }
                    else
                        WriteObjectEmpty(entry);
                }
            }
        }

        void writeArray(string name, Array array)
        {
            Entry entry = new(name, array);
            if (array.Length > 0)
            {
                writeObjectBegin(entry);
                foreach (object o2 in array)
                    WriteObject(entry.ArrayInfo.InnerTypeName, o2);
                writeObjectEnd(entry);
            }
            else
                WriteObjectEmpty(entry);
        }

        void writeList(string name, IList list)
        {
            Entry entry = new(name, list);
            if (list.Count > 0)
            {
                writeObjectBegin(entry);
                for (int i = 0; i < list.Count; i++)
                    WriteObject("Item" + i.ToString(), list[i]);
                writeObjectEnd(entry);
            }
            else
                WriteObjectEmpty(entry);
        }

    }
}
