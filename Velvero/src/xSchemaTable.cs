/*
 * Derives a table schema from a row type. It instantiates T as an xDataRow and turns each field
 * into an xDataColumn, grouping attribute-marked columns into named indexes, one of which becomes
 * PrimaryKey. Passing an existing schema instead shares its dictionaries by reference.
 */
using System;
using System.Linq;

namespace Velvero
{ 
	/// <summary>
	/// 스키마 테이블
	/// </summary>
    public class xSchemaTable<T> : xObject
    {
        public string Name { get; set; }
        /// <summary>
        /// 컬럼 목록
        /// </summary>
        public xSafeDictionary<string, xDataColumn> Columns { get; private set; }
        /// <summary>
        /// 인덱스 목록
        /// </summary>
        public xSafeDictionary<string, xSafeDictionary<string, xDataColumn>> IndexKeys { get; private set; }
        /// <summary>
        /// Primary 키
        /// </summary>
        public xSafeDictionary<string, xDataColumn> PrimaryKey { get; private set; }

		/// <summary>
		/// 생성자
		/// </summary>
        /// <param name="SchemaTable">스키마를 공유할 테이블</param>
		public xSchemaTable(xSchemaTable<T> SchemaTable = null)
        {
            if (SchemaTable == null)
            {
                // 테이블 인덱스
                IndexKeys = new xSafeDictionary<string, xSafeDictionary<string, xDataColumn>>();

                // 컬럼 목록
                Columns = new xSafeDictionary<string, xDataColumn>();

                // 데이터 Row 생성
                xDataRow Row = (xDataRow)Activator.CreateInstance(typeof(T));
                // T must be an xDataRow type with a public parameterless constructor, or the cast
                // above fails; this instance only supplies names, field infos and default values.
                Row.State = xDataRow.eState.Select;

                // 테이블 이름 설정
                Name = Row.GetType().Name;

                // 모든 컬럼들의 타입을 확인해서 컬럼을 생성
                for (int i = 0; i != Row.Keys.Length; ++i)
                {
                    // Keys, FInfos and Values are read at the same index i, so they must describe
                    // fields in the same order.
                    string ColumnName = Row.Keys[i];

                    // 컬럼 특성 확인
                    xDataAutoIncrementAttribute AIAttribute = xDataAutoIncrementAttribute.GetAttribute(Row.FInfos[i]);
                    xDataIndexKeyAttribute PKAttribyte = xDataIndexKeyAttribute.GetAttribute(Row.FInfos[i]);
                    // The default value is the fresh row's own value object, the length comes from
                    // GetDBLength, and AutoIncrement is set only when the field carries the
                    // auto-increment attribute.
                    xDataColumn Column = new xDataColumn(ColumnName, Row.Values[i].GetDBLength(), Row.Values[i], null != AIAttribute);

                    if (PKAttribyte != null)
                    {
                        // Columns with the same KeyName share one index, filled in field order.
                        // The field that first names a key decides whether that index becomes
                        // PrimaryKey; with no primary attribute, PrimaryKey stays null.
                        xSafeDictionary<string, xDataColumn> Index = IndexKeys[PKAttribyte.KeyName];
                        // 인덱스가 없는 경우
                        if (Index == null)
                        {
                            // 새로운 인덱스를 추가
                            Index = new xSafeDictionary<string, xDataColumn>();
                            if (PKAttribyte is xDataPrimaryKeyAttribute)
                                PrimaryKey = Index;
                            IndexKeys[PKAttribyte.KeyName] = Index;
                        }

                        // 인덱스에 해당 컬럼 추가
                        Index[ColumnName] = Column;
                    }
                    Columns[ColumnName] = Column;
                }
            }
            else
            {
                // Sharing assigns the same dictionary objects, so columns or indexes added through
                // one table appear in the other.
                Name = SchemaTable.Name;
                Columns = SchemaTable.Columns;
                IndexKeys = SchemaTable.IndexKeys;
                PrimaryKey = SchemaTable.PrimaryKey;
            }
        }

        /// <summary>
        /// 스키마 Primary Key 값
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKey()
        {
            int count = 0;
            System.Text.StringBuilder Builder = new System.Text.StringBuilder();

            // Joins the column names of the index stored under "Primary", so Id and Seq give
            // "Id.Seq"; this reads that entry, not the PrimaryKey property.
            foreach (xDataColumn Column in IndexKeys["Primary"].Values)
            {
                if (count > 0)
                    Builder.Append('.');
                Builder.Append(Column.Name);
                ++count;
            }
            return Builder.ToString();
        }
	}
}
