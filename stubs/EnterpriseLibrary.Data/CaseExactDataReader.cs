// Part of the stand-in for Microsoft Enterprise Library Data: the reader that ExecuteReader returns.
// It hands every call on to MySqlConnector's reader, but looks a column up by name as SqlClient does,
// an exact-case match first and a case-insensitive one after, so that columns such as "account" and
// "Account" in one result set stay apart.
using System;
using System.Data;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    internal sealed class CaseExactDataReader : IDataReader
    {
        private readonly IDataReader reader;

        public CaseExactDataReader(IDataReader reader)
        {
            this.reader = reader;
        }

        public int GetOrdinal(string name)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetName(i) == name)
                {
                    return i;
                }
            }
            return reader.GetOrdinal(name);
        }

        public object this[string name] { get { return reader.GetValue(GetOrdinal(name)); } }
        public object this[int i] { get { return reader[i]; } }
        public int Depth { get { return reader.Depth; } }
        public bool IsClosed { get { return reader.IsClosed; } }
        public int RecordsAffected { get { return reader.RecordsAffected; } }
        public int FieldCount { get { return reader.FieldCount; } }
        public void Close() { reader.Close(); }
        public void Dispose() { reader.Dispose(); }
        public DataTable GetSchemaTable() { return reader.GetSchemaTable(); }
        public bool NextResult() { return reader.NextResult(); }
        public bool Read() { return reader.Read(); }
        public bool GetBoolean(int i) { return reader.GetBoolean(i); }
        public byte GetByte(int i) { return reader.GetByte(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) { return reader.GetBytes(i, fieldOffset, buffer, bufferOffset, length); }
        public char GetChar(int i) { return reader.GetChar(i); }
        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) { return reader.GetChars(i, fieldOffset, buffer, bufferOffset, length); }
        public IDataReader GetData(int i) { return reader.GetData(i); }
        public string GetDataTypeName(int i) { return reader.GetDataTypeName(i); }
        public DateTime GetDateTime(int i) { return reader.GetDateTime(i); }
        public decimal GetDecimal(int i) { return reader.GetDecimal(i); }
        public double GetDouble(int i) { return reader.GetDouble(i); }
        public Type GetFieldType(int i) { return reader.GetFieldType(i); }
        public float GetFloat(int i) { return reader.GetFloat(i); }
        public Guid GetGuid(int i) { return reader.GetGuid(i); }
        public short GetInt16(int i) { return reader.GetInt16(i); }
        public int GetInt32(int i) { return reader.GetInt32(i); }
        public long GetInt64(int i) { return reader.GetInt64(i); }
        public string GetName(int i) { return reader.GetName(i); }
        public string GetString(int i) { return reader.GetString(i); }
        public object GetValue(int i) { return reader.GetValue(i); }
        public int GetValues(object[] values) { return reader.GetValues(values); }
        public bool IsDBNull(int i) { return reader.IsDBNull(i); }
    }
}
