using System;
using System.Collections.Generic;

namespace Velvero
{
    /// <summary>
    /// 데이터 테이블
    /// </summary>
    public class xDataTable<T> : xSchemaTable<T>
    {
        public xSafeDictionary<string, T> Rows { get; protected set; }
        public string RowKey { get; protected set; }
        public int Count { get { return Rows.Count; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public xDataTable() : this(null)
        {
        }

        public xDataTable(xDataTable<T> SchemaTable)
            : base(SchemaTable)
        {
            // Reset runs before Rows is assigned, so RemoveDataAll sees a null Rows and skips the
            // clear; swapping these two lines would clear an empty dictionary for nothing.
            Reset();
            Rows = new xSafeDictionary<string,T>();
        }

        /// <summary>
        /// 초기화
        /// </summary>
        public virtual void Reset()
        {
            RowKey = null;
            RemoveDataAll();
        }

        /// <summary>
        /// Row
        /// </summary>
        /// <param name="RowKey"> Row Key</param>
        /// <returns> Row </returns>
        public T this[object RowKey]
        {
            get
            {
                try
                {
                    // Any failure here, including a missing key or a null RowKey, returns
                    // default(T) instead of throwing, so callers must check for null.
                    return Rows[RowKey.ToString()];
                }
                catch
                {
                    return default(T);
                }
            }
        }
        /// <summary>
        /// Row
        /// </summary>
        /// <param name="Index"> Row Index</param>
        /// <returns> Row </returns>
        public T GetValue(int Index)
        {
            try
            {
                // An out-of-range index returns default(T) instead of throwing.
                return Rows.Values[Index];
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Primary Key 확인
        /// </summary>
        /// <param name="Row"></param>
        /// <returns></returns>
        public string GetPrimaryKey(xDataRow Row)
        {
            int count = 0;
            System.Text.StringBuilder Builder = new System.Text.StringBuilder();
            // Null column values are skipped without a placeholder, so keys with a missing part
            // are shorter and can collide, e.g. (1,null,3) gives "1.3".
            foreach (xDataColumn Column in PrimaryKey.Values)
            {
                xDataObject Data = Row[Column.Name];
                if (Data != null)
                {
                    if (count > 0)
                        Builder.Append('.');
                    Builder.Append(Data.Value);
                    ++count;
                }
            }
            return Builder.ToString();
        }

        /// <summary>
        /// 인덱스 키 string 생성
        /// </summary>
        /// <param name="IndexKey"></param>
        /// <returns></returns>
        public static string IndexKeyToString(params object[] IndexKey)
        {
            int count = 0;
            System.Text.StringBuilder Builder = new System.Text.StringBuilder();

            // Parts are joined with '.', e.g. (7, "a", 2) gives "7.a.2"; a part that itself
            // contains '.' cannot be split back by StringToIndexKey.
            foreach (var key in IndexKey)
            {
                if (count > 0)
                    Builder.Append('.');
                Builder.Append(key);
                ++count;
            }
            return Builder.ToString();
        }
        /// <summary>
        /// 인덱스 키 생성
        /// </summary>
        /// <param name="IndexKey"></param>
        /// <param name="StringKey"></param>
        /// <returns></returns>
        public object[] StringToIndexKey(xSafeDictionary<string, xDataColumn> IndexKey, string StringKey)
        {
            // "."로 스트링을 짜름
            string[] Keys = StringKey.Split(new char[] { '.' });
            // The split count must match the index column count exactly, so "1.2" against a
            // three-column key throws.
            if (Keys.Length != IndexKey.Count)
                throw new xException(Name + " : Keys.Length(" + Keys.Length + ") != IndexKey.Count(" + IndexKey.Count + ")");

            object[] Key = new object[Keys.Length];

            int Index = -1;
            // Parsing relies on IndexKey.Values enumerating in the same order as the joined
            // string; a column type not listed here leaves its slot null.
            foreach (xDataColumn FInfo in IndexKey.Values)
            {
                ++Index;
                if (FInfo.DataType == typeof(xDataSByte)) 
                    Key[Index] = sbyte.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataByte))
                    Key[Index] = byte.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataShort))
                    Key[Index] = short.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataUShort))
                    Key[Index] = ushort.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataInt))
                    Key[Index] = int.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataUInt))
                    Key[Index] = uint.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataLong))
                    Key[Index] = long.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataULong))
                    Key[Index] = ulong.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataFloat))
                    Key[Index] = float.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataDouble))
                    Key[Index] = double.Parse(Keys[Index]);
                else if (FInfo.DataType == typeof(xDataString))
                    Key[Index] = Keys[Index];
                else if (FInfo.DataType == typeof(xDataDateTime))
                    Key[Index] = DateTime.Parse(Keys[Index]);
            }
            return Key;
        }

        /// <summary>
        /// Row 생성
        /// </summary>
        /// <returns></returns>
        public xDataRow CreateRow()
        {
            // T must derive from xDataRow and have a public parameterless constructor, or the cast
            // or Activator call throws.
            xDataRow Row = (xDataRow)(object)Activator.CreateInstance(typeof(T));

            // 기본키 컬럼 값을 디폴트값으로 설정
            int PriKeyIndex = 0;
            object[] IdxKey = new object[PrimaryKey.Count];
            foreach (xDataColumn Column in PrimaryKey.Values)
            {
                IdxKey[PriKeyIndex] = Column.DefaultValue.Value;
                // Only primary key columns are filled; other columns keep whatever the row
                // constructor set.
                Row[Column.Name] = xDataObject.CreateDataObject(Column.DataType, IdxKey[PriKeyIndex], true);
                ++PriKeyIndex;
            }

            return Row;
        }

        /// <summary>
        /// Row 추가
        /// </summary>
        /// <param name="StringKey">삽입할 기본키</param>
        public T InsertRow(string StringKey = "")
        {
            // Row 모델 생성
            T Instance = (T)Activator.CreateInstance(typeof(T));

            xDataRow Row = (xDataRow)(object)Instance;

            // 스트링 키가 없는경우
            if (StringKey.Length == 0)
            {
                // 기본키 컬럼 값을 디폴트값으로 설정
                int PriKeyIndex = 0;
                object[] IdxKey = new object[PrimaryKey.Count];
                foreach (xDataColumn Column in PrimaryKey.Values)
                {
                    IdxKey[PriKeyIndex] = Column.DefaultValue.Value;
                    Row[Column.Name] = xDataObject.CreateDataObject(Column.DataType, IdxKey[PriKeyIndex], true);
                    ++PriKeyIndex;
                }
                // All rows inserted without a key share the same default key, so each new one
                // replaces the last.
                StringKey = IndexKeyToString(IdxKey);
            }
            // 스트링 키가 있는 경우
            else
            {
                // 스트링 키의 값으로 기본키 컬럼 값을 설정
                int PriKeyIndex = 0;
                // Parse failures from a malformed key propagate as exceptions.
                object[] IdxKey = StringToIndexKey(PrimaryKey, StringKey);

                foreach (xDataColumn Column in PrimaryKey.Values)
                {
                    Row[Column.Name] = xDataObject.CreateDataObject(Column.DataType, IdxKey[PriKeyIndex], true);
                    ++PriKeyIndex;
                }
            }

            // Row 속성을 Insert 상태로 설정
            Row.State = xDataRow.eState.Insert;

            // 기존의 RowKey 에 해당하는 Row 삭제
            RemoveRow(StringKey);

            // Row 추가
            Rows[StringKey] = Instance;

            // 추가된 키값 저장
            RowKey = StringKey;

            return Instance;
        }
        /// <summary>
        /// Row 의 기본키 값으로 Row 추가
        /// </summary>
        /// <param name="Instance"></param>
        /// <param name="DBUpdate"></param>
        public void InsertRow(T Instance, bool DBUpdate)
        {
            xDataRow Row = (xDataRow)(object)Instance;

            // RowKey 확인
            int PriKeyIndex = 0;
            object[] IdxKey = new object[PrimaryKey.Count];
            foreach (xDataColumn Column in PrimaryKey.Values)
            {
                // The key is built from the row's current values, so changing key columns after
                // insert leaves the row filed under its old key.
                IdxKey[PriKeyIndex] = Row[Column.Name];
                ++PriKeyIndex;
            }
            string newRowKey = IndexKeyToString(IdxKey);

            // With DBUpdate false the row keeps its existing state, so rows loaded from storage
            // are not marked for insertion.
            if (DBUpdate)
                Row.State = xDataRow.eState.Insert;

            // Row 삭제
            RemoveRow(newRowKey);

            // Row 추가
            Rows[newRowKey] = Instance;

            // 추가된 키값 저장
            RowKey = newRowKey;
        }

        /// <summary>
        /// Row 삭제 상태로 설정
        /// </summary>
        /// <param name="RowKey"></param>
        public void DeleteRow(string RowKey)
        {
            (Rows[RowKey] as xDataRow).State = xDataRow.eState.Delete;
            if (this.RowKey == RowKey)
                this.RowKey = null;
        }

        /// <summary>
        /// Row 삭제
        /// </summary>
        /// <param name="RowKey"></param>
        public void RemoveRow(string RowKey)
        {
            // RowKey 에 해당하는 Row 삭제
            Rows.Remove(RowKey);
            // Clearing the current RowKey keeps it from pointing at a removed row.
            if (this.RowKey == RowKey)
                this.RowKey = null;
        }

        /// <summary>
        /// Row 모두 삭제
        /// </summary>
        public void RemoveDataAll()
        {
            // Rows is still null during the first constructor call, which goes through Reset.
            if (Rows != null)
                Rows.Clear();
        }

        #region << Read/Write 스트림>>
        /// <summary>
        /// Values만 전송
        /// </summary>
        /// <param name="Stream"> Stream</param>
        /// <param name="ColumnNames"> ColumnNames </param>
        public virtual void WriteStream(xBitStream Stream, params string[] ColumnNames)
        {
            // 출력 Row 수 출력
            Stream.WriteByte((byte)Rows.Count);
            // Rows.Keys and Rows.Count are read on every pass, so rows added or removed during the
            // write shift the indexes.
            for (int i = 0; i != Rows.Count; ++i)
            {
                // RowKey 출력
                string RowKey = Rows.Keys[i];
                Stream.WriteString(RowKey);

                // Row 출력
                WriteStream(RowKey, Stream, ColumnNames);
            }
        }
        /// <summary>
        /// Values만 전송
        /// </summary>
        /// <param name="RowKey"> RowKey</param>
        /// <param name="Stream"> Stream</param>
        /// <param name="ColumnNames"> ColumnNames </param>
        public virtual void WriteStream(object RowKey, xBitStream Stream, params string[] ColumnNames)
        {
            // Row 출력
            xDataRow Row = (xDataRow)(object)this[RowKey];

            // 컬럼명이 없는 경우
            if (ColumnNames.Length == 0)
            {
                // 컬럼 수만큼 출력
                foreach (xDataColumn Column in Columns.Values)
                    Stream.WriteObject(Row[Column.Name].Value);
            }
            // 컬럼명이 있는 경우
            else
            {
                // 컬럼명을 출력
                foreach (string ColName in ColumnNames)
                {
                    // Unknown column names are skipped silently, so sender and receiver must pass
                    // the same name list or the value stream falls out of step.
                    xDataColumn Column = Columns[ColName];
                    if (Column != null)
                        Stream.WriteObject(Row[Column.Name].Value);
                }
            }
        }

        /// <summary>
        /// Keys, Values 전송
        /// </summary>
        /// <param name="Stream"> Stream</param>
        /// <param name="ColumnNames"> ColumnNames </param>
        public virtual void WriteStreamKeyValues(xBitStream Stream, params string[] ColumnNames)
        {
            // 출력 Row 수 출력
            Stream.WriteByte((byte)Rows.Count);
            for (int i = 0; i != Rows.Count; ++i)
            {
                // RowKey 출력
                string RowKey = Rows.Keys[i];
                Stream.WriteString(RowKey);

                // Row 출력
                WriteStreamKeyValues(RowKey, Stream, ColumnNames);
            }
        }
        /// <summary>
        /// Keys, Values 전송
        /// </summary>
        /// <param name="RowKey"> RowKey</param>
        /// <param name="Stream"> Stream</param>
        /// <param name="ColumnNames"> ColumnNames </param>
        public virtual void WriteStreamKeyValues(object RowKey, xBitStream Stream, params string[] ColumnNames)
        {
            // Row 출력
            xDataRow Row = (xDataRow)(object)this[RowKey];

            // 컬럼명이 없을 경우
            if (ColumnNames.Length == 0)
            {
                // 컬럼 수만큼 출력
                Stream.WriteByte((byte)Columns.Count);

                // Each value goes as "name=value" text; the reader splits at the first '='.
                foreach (xDataColumn Column in Columns.Values)
                    Stream.WriteString(string.Format("{0}={1}", Column.Name, Row[Column.Name].Value));
            }
            // 컬럼명이 있는 경우
            else
            {
                // 컬럼 수만큼 출력
                Stream.WriteByte((byte)Array.FindAll(ColumnNames, Name => Columns[Name] != null).Length);

                // 컬럼명을 출력
                foreach (string ColName in ColumnNames)
                {
                    xDataColumn Column = Columns[ColName];
                    if (Column != null)
                        Stream.WriteString(string.Format("{0}={1}", Column.Name, Row[Column.Name].Value));
                }
            }
        }
        /// <summary>
        /// Values만 수신
        /// </summary>
        /// <param name="Stream"></param>
        /// <param name="ColumnNames"></param>
        public virtual void ReadStream(xBitStream Stream, params string[] ColumnNames)
        {
            // Row 수 읽기
            byte RowCount = Stream.ReadByte();
            for (int i = 0; i < RowCount; ++i)
            {
                // RowKey 확인
                string RowKey = Stream.ReadString();

                // 테이블에 RowKey가 없을 시 신규 생성
                this.RowKey = RowKey;
                // A missing row is created with InsertRow, which parses the key and marks the row
                // as Insert.
                if (Rows[RowKey] == null)
                    InsertRow(RowKey);

                // Row 수신
                ReadStream(RowKey, Stream, ColumnNames);
            }
        }
        /// <summary>
        /// Values만 수신
        /// </summary>
        /// <param name="RowKey"></param>
        /// <param name="Stream"></param>
        /// <param name="ColumnNames"></param>
        public virtual void ReadStream(object RowKey, xBitStream Stream, params string[] ColumnNames)
        {
            // 수신받을 Row 참조
            xDataRow Row = (xDataRow)(object)this[RowKey];

            // 컬럼명이 없는 경우
            object Value;
            // With no names given, columns are read in Columns order, which must match the
            // sender's schema order.
            if (ColumnNames.Length == 0)
            {
                foreach (xDataColumn Column in Columns.Values)
                {
                    Value = Stream.ReadObject(Column.DataType);
                    // The false flag is passed for received values, while values from local
                    // inserts and key text pass true.
                    Row[Column.Name] = xDataObject.CreateDataObject(Column.DataType, Value, false);
                }
            }
            // 컬럼명이 있는 경우
            else
            {
                foreach (string ColumnName in ColumnNames)
                {
                    xDataColumn Column = Columns[ColumnName];
                    if (Column != null)
                    {
                        Value = Stream.ReadObject(Column.DataType);
                        Row[Column.Name] = xDataObject.CreateDataObject(Column.DataType, Value, false);
                    }
                }
            }
        }

        /// <summary>
        /// Keys, Values 수신
        /// </summary>
        /// <param name="Stream"></param>
        public virtual void ReadStreamKeyValues(xBitStream Stream)
        {
            // Row 수 읽기
            byte RowCount = Stream.ReadByte();
            for (int i = 0; i < RowCount; ++i)
            {
                // RowKey 확인
                string RowKey = Stream.ReadString();

                // 테이블에 RowKey가 없을 시 신규 생성
                this.RowKey = RowKey;
                // A missing key reads as default(T), so a null check is enough here for a
                // reference-type row.
                T Instance = Rows[RowKey];
                if (Instance == null)
                    Instance = InsertRow(RowKey);

                // Row 수신
                ReadStreamKeyValues(Stream, RowKey);
            }
        }
        /// <summary>
        /// Keys, Values 수신
        /// </summary>
        /// <param name="Stream"></param>
        /// <param name="RowKey"></param>
        public virtual void ReadStreamKeyValues(xBitStream Stream, object RowKey)
        {
            // 수신받을 Row 참조
            xDataRow Row = (xDataRow)(object)this[RowKey];

            // Column 수 읽기
            byte ColumnCount = Stream.ReadByte();
            for(int i =0;i <ColumnCount; ++i)
            {
                // Key=Value 로 읽기
                string [] KeyValues = Stream.ReadString().Split(new char[]{'='}, 2);
                if (KeyValues.Length == 2)
                {
                    // 해당 컬럼 데이터 참조
                    xDataColumn Column = Columns[KeyValues[0]];
                    // Unknown column names are skipped, but the string is still consumed, so the
                    // stream stays aligned.
                    if (Column != null)
                    {
                        // 읽어온 값을 설정
                        Row[Column.Name] = xDataObject.CreateDataObject(Column.DataType, KeyValues[1], true);
                    }
                }
            }
        }
        #endregion
    }
}
