// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.DatabaseServices): only what the add-in
// calls, plus SetAt to put data in a drawing.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database
    {
        readonly DBDictionary namedObjects = new DBDictionary();

        public ObjectId NamedObjectsDictionaryId { get { return new ObjectId(namedObjects); } }

        public TransactionManager TransactionManager { get; } = new TransactionManager();
    }

    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() { return new Transaction(); }
    }

    /// <summary>Opens objects by id; changes are made in place, so there is nothing to undo.</summary>
    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode) { return id.Object; }

        public void Dispose() { }
    }

    public enum OpenMode { ForRead, ForWrite }

    /// <summary>Refers to an object of a drawing; a default id refers to none.</summary>
    public struct ObjectId
    {
        internal ObjectId(DBObject obj) { Object = obj; }
        internal DBObject Object { get; }
        public bool IsNull { get { return Object == null; } }
    }

    public class DBObject { }

    public class DBDictionary : DBObject
    {
        readonly Dictionary<string, DBObject> entries = new Dictionary<string, DBObject>();

        public bool Contains(string key) { return entries.ContainsKey(key); }

        public ObjectId GetAt(string key) { return new ObjectId(entries[key]); }

        public ObjectId SetAt(string key, DBObject value)
        {
            entries[key] = value;
            return new ObjectId(value);
        }
    }

    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
    }

    public class ResultBuffer
    {
        readonly TypedValue[] values;

        public ResultBuffer(params TypedValue[] values) { this.values = values; }

        public TypedValue[] AsArray() { return (TypedValue[])values.Clone(); }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }

        public short TypeCode { get; }
        public object Value { get; }
    }
}
