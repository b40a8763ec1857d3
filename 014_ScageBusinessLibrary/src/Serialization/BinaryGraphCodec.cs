/*
 * Turns an object graph into a byte stream and back while keeping object identity. Write decides
 * from the declared type whether a value goes inline or behind a flag; WriteType gives each type
 * once, and WriteContent lays out the content by kind, recursing through WriteFields. The reader
 * methods undo these steps in the same order. Writer and reader number objects as they first meet
 * them and never clear their tables, so calls on both ends must follow the same sequence with the
 * same skip predicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SydeNo.ModelUtils;

namespace ScageBusinessLibrary.Serialization
{
    /// <summary>
    /// Writes an object graph with a BinaryWriter (little-endian) and reads it back with the exact
    /// mirror reader, field by field, for two processes that run the same assemblies (the desktop
    /// program and the calculation kernel).
    /// <para>
    /// Every reference is preceded by a flag: 0 null, 1 a new object (its type, then its content), 2
    /// an object already written (its number), so shared objects and parent links come back shared.
    /// Value types declared as such are written inline. Dictionaries and hash sets are written as
    /// their items, lists and arrays as their elements. Delegates and events are not written (they
    /// come back null), except the calculation of a LockableValue, which comes back as the value it
    /// gave when written.
    /// </para>
    /// </summary>
    internal sealed class BinaryGraphCodec
    {
        private const byte NullFlag = 0;
        private const byte NewObjectFlag = 1;
        private const byte ReferenceFlag = 2;

        /// <summary>
        /// Shared by every codec instance and thread, so GetFields reads and fills it under a lock.
        /// </summary>
        private static readonly Dictionary<Type, FieldInfo[]> FieldsCache = new();

        /// <summary>
        /// Called with each field's declared type; a match makes the writer put a null flag and the
        /// reader read and drop it, so both ends must use the same predicate or the stream falls
        /// out of step.
        /// </summary>
        private readonly Func<Type, bool> _skipFieldType;

        public BinaryGraphCodec(Func<Type, bool> skipFieldType = null)
        {
            _skipFieldType = skipFieldType ?? (_ => false);
        }

        #region Writer
        /// <summary>
        /// Reference equality keeps two distinct objects that compare Equal from being merged. Each
        /// new object's id is the count before it was added (0, 1, 2 in order of first write), and
        /// the count carries on across Write calls.
        /// </summary>
        private readonly Dictionary<object, int> _writtenObjects = new(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// Maps each written type to its index in order of first appearance, so a type name is
        /// written only once per instance.
        /// </summary>
        private readonly Dictionary<Type, int> _writtenTypes = new();

        /// <summary>
        /// The declared type, not the runtime type, sets the layout. Example: an int field writes
        /// its 4 bytes alone, while an object field holding a boxed 5 writes flag 1, the Int32
        /// type, then the 4 bytes. A Nullable&lt;int&gt; holding 5 is not inline and boxes to an
        /// int, so it takes the second path.
        /// </summary>
        public void Write(BinaryWriter writer, object value, Type declaredType)
        {
            if (IsInline(declaredType))
            {
                WriteInline(writer, value, declaredType);
                return;
            }

            if (value == null || value is Delegate)
            {
                writer.Write(NullFlag);
                return;
            }

            // Boxed value types never get an id, because boxing one value twice gives two objects;
            // the reader registers none either, which keeps the numbering aligned.
            if (!value.GetType().IsValueType && _writtenObjects.TryGetValue(value, out var id))
            {
                writer.Write(ReferenceFlag);
                writer.Write(id);
                return;
            }

            writer.Write(NewObjectFlag);
            var type = value.GetType();
            WriteType(writer, type);
            if (!type.IsValueType)
            {
                // The id is taken before the content is written, so a field pointing back to this
                // object, such as a parent link, is written as a reference instead of recursing
                // forever.
                _writtenObjects.Add(value, _writtenObjects.Count);
            }

            WriteContent(writer, value, type);
        }

        /// <summary>
        /// Example: the first object of a type writes -1 and its assembly-qualified name and gets
        /// index 0; every later object of that type writes just 0.
        /// </summary>
        private void WriteType(BinaryWriter writer, Type type)
        {
            if (_writtenTypes.TryGetValue(type, out var index))
            {
                writer.Write(index);
                return;
            }

            writer.Write(-1);
            writer.Write(type.AssemblyQualifiedName);
            _writtenTypes.Add(type, _writtenTypes.Count);
        }

        /// <summary>
        /// The order of these tests is mirrored in ReadContent; anything not matched is written as
        /// its fields.
        /// </summary>
        private void WriteContent(BinaryWriter writer, object value, Type type)
        {
            if (type.IsValueType)
            {
                WriteInline(writer, value, type);
            }
            else if (value is string text)
            {
                writer.Write(text);
            }
            else if (value is Type typeValue)
            {
                writer.Write(typeValue.AssemblyQualifiedName);
            }
            else if (type.IsArray)
            {
                var array = (Array)value;
                // Only single-dimension arrays have a layout here; any other rank stops the write
                // with an exception.
                if (array.Rank != 1)
                {
                    throw new NotSupportedException($"Arrays of rank {array.Rank} are not written.");
                }

                var elementType = type.GetElementType();
                // Elements are written against the element type, so an int[] stores bare ints
                // while an object[] stores a flag and a type per element.
                writer.Write(array.Length);
                foreach (var item in array)
                {
                    Write(writer, item, elementType);
                }
            }
            else if (IsLockableValue(type))
            {
                var valueType = type.GetGenericArguments()[0];
                // Writes, in this order, the current Value, the lock flag and the private user
                // value; the reader reads the same three in the same order.
                Write(writer, type.GetProperty(nameof(LockableValue<int>.Value)).GetValue(value), valueType);
                writer.Write((bool)type.GetProperty(nameof(LockableValue<int>.IsLocked)).GetValue(value));
                Write(writer, type.GetField("_userValue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(value), valueType);
            }
            else if (value is IDictionary dictionary)
            {
                // Keys and values are declared as object, so each carries its own flag and type.
                writer.Write(dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                {
                    Write(writer, entry.Key, typeof(object));
                    Write(writer, entry.Value, typeof(object));
                }
            }
            else if (IsHashSet(type))
            {
                var items = ((IEnumerable)value).Cast<object>().ToList();
                writer.Write(items.Count);
                foreach (var item in items)
                {
                    Write(writer, item, typeof(object));
                }
            }
            else
            {
                WriteFields(writer, value, type);
            }
        }

        private void WriteInline(BinaryWriter writer, object value, Type type)
        {
            if (type.IsEnum)
            {
                // Every enum takes 8 bytes whatever its underlying type; ReadInline turns the
                // number back with Enum.ToObject.
                writer.Write(Convert.ToInt64(value));
                return;
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: writer.Write((bool)value); return;
                case TypeCode.Byte: writer.Write((byte)value); return;
                case TypeCode.SByte: writer.Write((sbyte)value); return;
                case TypeCode.Char: writer.Write((char)value); return;
                case TypeCode.Int16: writer.Write((short)value); return;
                case TypeCode.UInt16: writer.Write((ushort)value); return;
                case TypeCode.Int32: writer.Write((int)value); return;
                case TypeCode.UInt32: writer.Write((uint)value); return;
                case TypeCode.Int64: writer.Write((long)value); return;
                case TypeCode.UInt64: writer.Write((ulong)value); return;
                case TypeCode.Single: writer.Write((float)value); return;
                case TypeCode.Double: writer.Write((double)value); return;
                case TypeCode.Decimal: writer.Write((decimal)value); return;
                case TypeCode.DateTime: writer.Write(((DateTime)value).ToBinary()); return;
            }

            if (type == typeof(IntPtr) || type == typeof(UIntPtr))
            {
                return;
            }

            // Any other struct, such as a UnitsNet quantity, is written as its fields with no flag
            // or type.
            WriteFields(writer, value, type);
        }

        private void WriteFields(BinaryWriter writer, object value, Type type)
        {
            foreach (var field in GetFields(type))
            {
                // A skipped field still takes one null flag byte, whatever its type, so the reader
                // has a byte to consume.
                if (_skipFieldType(field.FieldType))
                {
                    Write(writer, null, typeof(object));
                    continue;
                }

                Write(writer, field.GetValue(value), field.FieldType);
            }
        }
        #endregion

        #region Reader
        /// <summary>
        /// The position in this list equals the writer's id: objects are added in the order the
        /// writer numbered them, and value types are never added.
        /// </summary>
        private readonly List<object> _readObjects = new();
        private readonly List<Type> _readTypes = new();

        public object Read(BinaryReader reader, Type declaredType)
        {
            if (IsInline(declaredType))
            {
                return ReadInline(reader, declaredType);
            }

            var flag = reader.ReadByte();
            switch (flag)
            {
                case NullFlag:
                    return null;
                case ReferenceFlag:
                    // An id may name an object whose fields are still being read, which is how
                    // cycles and parent links come back as the same instance.
                    return _readObjects[reader.ReadInt32()];
                case NewObjectFlag:
                    break;
                default:
                    throw new InvalidDataException($"Unknown object flag {flag}.");
            }

            var type = ReadType(reader);
            return ReadContent(reader, type);
        }

        private Type ReadType(BinaryReader reader)
        {
            var index = reader.ReadInt32();
            if (index >= 0)
            {
                return _readTypes[index];
            }

            var name = reader.ReadString();
            // The name must resolve in this process, otherwise Type.GetType throws.
            var type = Type.GetType(name, throwOnError: true);
            _readTypes.Add(type);
            return type;
        }

        private object ReadContent(BinaryReader reader, Type type)
        {
            if (type.IsValueType)
            {
                return ReadInline(reader, type);
            }

            if (type == typeof(string))
            {
                return Register(reader.ReadString());
            }

            if (typeof(Type).IsAssignableFrom(type))
            {
                return Register(Type.GetType(reader.ReadString(), throwOnError: true));
            }

            if (type.IsArray)
            {
                var elementType = type.GetElementType();
                var array = Array.CreateInstance(elementType, reader.ReadInt32());
                // Registered before its elements, so an element that refers back to the array gets
                // this instance.
                Register(array);
                for (var i = 0; i < array.Length; i++)
                {
                    array.SetValue(Read(reader, elementType), i);
                }

                return array;
            }

            if (IsLockableValue(type))
            {
                var valueType = type.GetGenericArguments()[0];
                // The lockable can only be built after its two inner values are read, yet the
                // writer numbered it before them, so a slot is reserved now and filled at the end;
                // until then it holds null.
                var index = Reserve();
                var value = Read(reader, valueType);
                var isLocked = reader.ReadBoolean();
                var userValue = Read(reader, valueType);
                // The calculation gives back the value it gave when written.
                var getCalculatedValue = Expression(valueType, value);
                // The constructor gets the compiled function and the user value; the lock flag is
                // set afterwards through its property.
                var lockable = Activator.CreateInstance(type, getCalculatedValue, userValue);
                type.GetProperty(nameof(LockableValue<int>.IsLocked)).SetValue(lockable, isLocked);
                _readObjects[index] = lockable;
                return lockable;
            }

            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                var dictionary = (IDictionary)Activator.CreateInstance(type);
                Register(dictionary);
                var count = reader.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    var key = Read(reader, typeof(object));
                    dictionary.Add(key, Read(reader, typeof(object)));
                }

                return dictionary;
            }

            if (IsHashSet(type))
            {
                var set = Activator.CreateInstance(type);
                Register(set);
                var add = type.GetMethod("Add");
                var count = reader.ReadInt32();
                for (var i = 0; i < count; i++)
                {
                    add.Invoke(set, new[] { Read(reader, typeof(object)) });
                }

                return set;
            }

            // No constructor or field initializer runs, so each field gets only what the stream
            // holds; fields left out by GetFields, such as delegates, stay null.
            var instance = RuntimeHelpers.GetUninitializedObject(type);
            Register(instance);
            ReadFields(reader, instance, type);
            return instance;
        }

        private object ReadInline(BinaryReader reader, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.ToObject(type, reader.ReadInt64());
            }

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return reader.ReadBoolean();
                case TypeCode.Byte: return reader.ReadByte();
                case TypeCode.SByte: return reader.ReadSByte();
                case TypeCode.Char: return reader.ReadChar();
                case TypeCode.Int16: return reader.ReadInt16();
                case TypeCode.UInt16: return reader.ReadUInt16();
                case TypeCode.Int32: return reader.ReadInt32();
                case TypeCode.UInt32: return reader.ReadUInt32();
                case TypeCode.Int64: return reader.ReadInt64();
                case TypeCode.UInt64: return reader.ReadUInt64();
                case TypeCode.Single: return reader.ReadSingle();
                case TypeCode.Double: return reader.ReadDouble();
                case TypeCode.Decimal: return reader.ReadDecimal();
                case TypeCode.DateTime: return DateTime.FromBinary(reader.ReadInt64());
            }

            if (type == typeof(IntPtr))
            {
                return IntPtr.Zero;
            }

            if (type == typeof(UIntPtr))
            {
                return UIntPtr.Zero;
            }

            // For a struct this is a boxed instance; ReadFields sets the fields on that box, which
            // is what is returned.
            var instance = RuntimeHelpers.GetUninitializedObject(type);
            ReadFields(reader, instance, type);
            return instance;
        }

        private void ReadFields(BinaryReader reader, object instance, Type type)
        {
            foreach (var field in GetFields(type))
            {
                if (_skipFieldType(field.FieldType))
                {
                    // Consumes the null flag the writer put in place of the field; the field keeps
                    // its default.
                    Read(reader, typeof(object));
                    continue;
                }

                field.SetValue(instance, Read(reader, field.FieldType));
            }
        }

        private object Register(object value)
        {
            _readObjects.Add(value);
            return value;
        }

        private int Reserve()
        {
            _readObjects.Add(null);
            return _readObjects.Count - 1;
        }

        /// <summary>
        /// Example: valueType double and value 2.5 give a compiled Func&lt;double&gt; that always
        /// returns 2.5.
        /// </summary>
        private static Delegate Expression(Type valueType, object value)
        {
            var body = System.Linq.Expressions.Expression.Constant(value, valueType);
            return System.Linq.Expressions.Expression.Lambda(typeof(Func<>).MakeGenericType(valueType), body).Compile();
        }
        #endregion

        /// <summary>
        /// Value types other than Nullable are written inline, without a flag or a type.
        /// </summary>
        private static bool IsInline(Type declaredType) =>
            declaredType.IsValueType && Nullable.GetUnderlyingType(declaredType) == null;

        private static bool IsLockableValue(Type type) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == typeof(LockableValue<>);

        private static bool IsHashSet(Type type) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == typeof(HashSet<>);

        /// <summary>
        /// Every instance field, from the base type down, in name order within a type; delegates
        /// are left out.
        /// </summary>
        private static FieldInfo[] GetFields(Type type)
        {
            lock (FieldsCache)
            {
                if (FieldsCache.TryGetValue(type, out var fields))
                {
                    return fields;
                }

                var chain = new List<Type>();
                // Walks from the type up to, but not including, object or ValueType; inserting at
                // 0 puts the base type first.
                for (var current = type; current != null && current != typeof(object) && current != typeof(ValueType); current = current.BaseType)
                {
                    chain.Insert(0, current);
                }

                // DeclaredOnly on each type of the chain reaches private fields of base types,
                // which the derived type alone does not return; ordinal name order gives both
                // processes the same field order.
                fields = chain
                    .SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .OrderBy(f => f.Name, StringComparer.Ordinal))
                    .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    .ToArray();
                FieldsCache.Add(type, fields);
                return fields;
            }
        }
    }
}
