/*
 * Holds table rows keyed by long. Each row is an object of the type named by
 * xUnityObjectTableRowAttribute: either a Component added to this GameObject or a plain object
 * built by its parameterless constructor. Import fills rows from key/column cells. It sets fields
 * at once when preload is true, or else queues the cells per row and applies them on first access
 * through GetValue, Table, Values, enumeration or Find. Columns are read and written through
 * xObject or the row component's own GetValue/SetValue. Validate checks every row's links into
 * other tables, its enum values and its ranges, logging colored reports.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using Velvero.Linq;
using System.Text;

#region Velvero
namespace Velvero {
    /// <summary>
    /// A row object can sit in table with default fields while its imported cells still wait in
    /// xmlNodes.
    /// </summary>
    public class xUnityObjectTable : xMonoBehaviour {

        //#fields
        [SerializeField]
        protected xIndexDictionary<long, object> table = new xIndexDictionary<long, object>();
        /// <summary>
        /// Pending cells per row key, filled by the list Import when preload is false. Load applies
        /// a key's list and removes it, so each queued cell is applied once.
        /// </summary>
        private xIndexDictionary<long, List<xXorTableKeyValue>> xmlNodes = new xIndexDictionary<long, List<xXorTableKeyValue>>();
        /// <summary>
        /// SetValue and Add set this flag, but nothing in this class clears it, and Remove and
        /// Clear leave it unchanged.
        /// </summary>
        [xReadOnly]
        public bool Updated;

        /// <summary>
        /// Table, Values and the enumerator apply all pending rows first. Count, Keys, ContainsKey,
        /// TryGetValue and Remove work on table as it is, so TryGetValue can return a row whose
        /// imported fields are not yet set.
        /// </summary>
        public xIndexDictionary<long, object> Table { get { LoadAll(); return table; } }
        /// <summary>
        /// Must be set before Import. True writes cells into rows at once; false defers them.
        /// Switching to true afterwards leaves any queued cells unapplied, because Load and LoadAll
        /// do nothing while preload is true.
        /// </summary>
        public bool preload { get; set; }
        public int Count { get { return table.Count; } }
        public SortedDictionary<long, object>.KeyCollection Keys { get { return table.Keys; } }
        public SortedDictionary<long, object>.ValueCollection Values { get { LoadAll(); return table.Values; } }


        #region indexer
        //======================================================================
        // indexer
        // ex > Table[key]
        //      Table[key] = value
        //======================================================================
        public object this[long Key]
        {
            get { return GetValue(Key); }
            set { SetValue(Key, value); }
        }
        //======================================================================
        public object GetValue(long Key)
        {
            object row = null;
            table.TryGetValue(Key, out row);
            // Only rows present in table are loaded; a missing key returns null and leaves
            // xmlNodes untouched.
            if (row != null)
                Load(Key, row);
            return row;
        }

        //======================================================================
        public void SetValue(long Key, object Value)
        {
            // Replaces the row object. Cells still queued for Key are applied to the new object on
            // its next load.
            table[Key] = Value;
            Updated = true;
        }

        //======================================================================
        public void Add(long key, object value)
        {
            table.Add(key, value);
            Updated = true;
        }

        //======================================================================
        public bool ContainsKey(long key)
        {
            return table.ContainsKey(key);
        }

        //======================================================================
        public bool Remove(long key)
        {
            // Removes only the row. Cells still queued for the key stay in xmlNodes and are
            // applied to any row later stored under that key.
            return table.Remove(key);
        }

        //======================================================================
        public bool TryGetValue(long key, out object value)
        {
            return table.TryGetValue(key, out value);
        }

        //======================================================================
        public void Clear()
        {
            // destroy components
            var attr = xUnityObjectTableRowAttribute.GetAttribute(this);
            // For Component rows, every component of that type on this object and its children is
            // destroyed, not just those held in table. Destroy takes effect at the end of the
            // frame.
            if (attr != null)
            {
                if (attr.Type.IsSubclassOf(typeof(Component)))
                    foreach (var component in GetComponentsInChildren(attr.Type))
                        Destroy(component);
            }

            // empty table
            table.Clear();
        }

        //======================================================================
        public SortedDictionary<long, object>.Enumerator GetEnumerator()
        {
            // Because this method exists, foreach (var pair in this) works, as in Validate, and
            // every pending row is loaded before the loop starts.
            LoadAll();
            return table.GetEnumerator();
        }
        #endregion
        /* ------------------------------------------------
        3차원 인덱서
        ------------------------------------------------*/
        #region 3D indexer
        //======================================================================
        // 3d indexer
        // ex > Table["15001", "type"]
        //      Table["15001", "type"] = "value"
        //======================================================================
        public object this[string Row, string Column]
        {
            get { return GetValue(Row, Column); }
            set { SetValue(Row, Column, value); }
        }
        //======================================================================
        // 3d indexer
        // ex > Table[15001, "type"]
        //      Table[15001, "type"] = "value"
        //======================================================================
        public object this[long Row, string Column]
        {
            get { return GetValue(Row, Column); }
            set { SetValue(Row, Column, value); }
        }
        #endregion
        /* ------------------------------------------------
        인덱스 관련
        ------------------------------------------------*/
        #region by index
        //======================================================================
        public int GetIndex(long Key)
        {
            return table.GetIndex(Key);
        }

        //======================================================================
        public long GetKey(int Index)
        {
            return table.GetKey(Index);
        }

        //======================================================================
        // Index번째 키로 값을 취득함
        // ex > Table.GetValueByIndex(1)
        //======================================================================
        public object GetValueByIndex(int Index)
        {
            // Goes through GetValue, so a row found by position is loaded exactly like a keyed
            // lookup.
            return GetValue(table.GetKey(Index));
        }
        //======================================================================
        // Index번째 키와 컬럼을 사용해 값을 취득함
        // ex > Table.GetValueByIndex(1, "type")
        //======================================================================
        public object GetValueByIndex(int Index, string Column)
        {
            return GetValue(table.GetKey(Index), Column);
        }

        //======================================================================
        // Index번째 값을 설정함
        // ex > Table.SetValueByIndex(1, value);
        //======================================================================
        public void SetValueByIndex(int Index, object Value)
        {
            SetValue(table.GetKey(Index), Value);
        }

        //======================================================================
        // Index번째 키와 컬럼을 사용해 값을 설정함
        // ex > Table.SetValueByIndex(1, "type", "value");
        //======================================================================
        public void SetValueByIndex(int Index, string Column, object Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }

        /// <summary>
        /// This overload and the typed ones after it all bind to SetValue(long, string, object),
        /// the only setter taking a long row. Value types are boxed, and none of them adds behavior
        /// of its own.
        /// </summary>
        public void SetValueByIndex(int Index, string Column, string Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }

        public void SetValueByIndex(int Index, string Column, int Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }

        public void SetValueByIndex(int Index, string Column, float Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }

        public void SetValueByIndex(int Index, string Column, long Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }
        public void SetValueByIndex(int Index, string Column, xXorString Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }
        public void SetValueByIndex(int Index, string Column, xXorInt Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }
        public void SetValueByIndex(int Index, string Column, xXorFloat Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }
        public void SetValueByIndex(int Index, string Column, xXorLong Value)
        {
            SetValue(table.GetKey(Index), Column, Value);
        }
        #endregion
        /* ------------------------------------------------
        key/column 인덱서
        3차원 인덱서보다 빠름
        ------------------------------------------------*/
        #region by [key/column]
        //======================================================================
        // string 타입으로 값을 취득함
        //======================================================================
        public object GetValue(string Row, string Column)
        {
            // Passes 0 as the fallback of xConvert.ToInt64 when converting the text key.
            return GetValue(xConvert.ToInt64(Row, 0L), Column);
        }

        //======================================================================
        // 키와 컬럼을 사용하여 값을 취득함
        //======================================================================
        public object GetValue(long Row, string Column)
        {
            // Component rows must derive from xMonoBehaviour, since the row is cast to it and read
            // through its own GetValue. A missing component row yields null.
            if (IsComponent)
            {
                var comp = (xMonoBehaviour)GetValue(Row);
                if (comp != null)
                    return comp.GetValue(Column);
            }
            else
                return xObject.GetValue(GetValue(Row), Column);

            // Reached only when a component row is missing.
            return null;
        }

        //======================================================================
        // string 타입으로 값을 설정함
        //======================================================================
        public void SetValue(string Row, string Column, object Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        /// <summary>
        /// Each string-row overload converts the key the same way and ends in SetValue(long,
        /// string, object).
        /// </summary>
        public void SetValue(string Row, string Column, string Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, int Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, float Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, long Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, xXorString Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, xXorInt Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, xXorFloat Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }
        public void SetValue(string Row, string Column, xXorLong Value)
        {
            SetValue(xConvert.ToInt64(Row, 0L), Column, Value);
        }

        //======================================================================
        // 키와 컬럼을 사용하여 값을 설정함
        //======================================================================
        public void SetValue(long Row, string Column, object Value)
        {
            // For component rows, the value is written and Updated set only when the row exists.
            // For plain rows, xObject.SetValue is called and Updated set even if the lookup
            // returned null.
            if (IsComponent)
            {
                // get row
                xMonoBehaviour comp = (xMonoBehaviour)GetValue(Row);
                if (comp != null)
                {   // set value
                    comp.SetValue(Column, Value);
                    Updated = true;
                }
            }
            else
            {
                xObject.SetValue(GetValue(Row), Column, Value);
                Updated = true;
            }
        }

        //======================================================================
        /// <returns>component table의 경우 true 반환</returns>
        bool IsComponent
        {
            // Calls GetAttribute on every access, so each column read or write repeats the lookup.
            get
            {
                var attr = xUnityObjectTableRowAttribute.GetAttribute(this);
                return (attr != null && attr.Type.IsSubclassOf(typeof(Component)));
            }
        }
        #endregion

        //======================================================================
        private void Load(long Key, object row)
        {
            // With preload true there is nothing to do, because Import has already set the fields.
            if (!preload)
            {
                // load
                List<xXorTableKeyValue> list = null;
                if (xmlNodes.TryGetValue(Key, out list))
                {
                    foreach (var value in list)
                        xObject.SetValue(row, value.Column, value.Value);
                    // Removing the list marks the row as loaded, so later lookups skip straight to
                    // it.
                    xmlNodes.Remove(Key);
                }
            }
        }


        //======================================================================
        private void LoadAll()
        {
            // The Count check makes LoadAll cost nothing more once every queue is drained.
            if (!preload && xmlNodes.Count > 0)
                foreach (var pair in table)
                    Load(pair.Key, pair.Value);
        }
        //======================================================================

        public T Find<T>(string FieldName, object FieldValue) {
            // Pending rows are loaded first; otherwise their imported values would be invisible to
            // the field search.
            LoadAll();
            return (T)table.Find(FieldName, FieldValue);
        }
        public T Find<T>(string[] FieldNames, object[] FieldValues) {
            LoadAll();
            return (T)table.Find(FieldNames, FieldValues);
        }
        public List<T> Finds<T>(string FieldName, object FieldValue) {
            LoadAll();
            return table.Finds(FieldName, FieldValue).Select(i => (T)i).ToList();
        }
        public List<T> Finds<T>(string[] FieldNames, object[] FieldValues) {
            LoadAll();
            return table.Finds(FieldNames, FieldValues).Select(i => (T)i).ToList();
        }

        #region 할당 & 파싱.
        //======================================================================
        public object Allocate()
        {
            // Returns null without the attribute, or for a non-Component type with no public
            // parameterless constructor. Import then stores that null as the row.
            var attr = xUnityObjectTableRowAttribute.GetAttribute(this);
            if (attr != null) {
                // Component rows are added to this GameObject itself, so a table of N rows carries
                // N such components.
                if (attr.Type.IsSubclassOf(typeof(Component)))  { 
                    // 컴포넌트인 경우
                    return gameObject.AddComponent(attr.Type);
                }
                else {
                    // 일반 클래스인 경우
                    var ctor = attr.Type.GetConstructor(Type.EmptyTypes);
                    // GetConstructor(Type.EmptyTypes) matches only public instance constructors.
                    if (ctor != null)
                        return ctor.Invoke(new object[] { });
                }
            }

            return null;
        }

        //======================================================================
        public void Import(List<xXorTableKeyValue> XmlNodes)
        {
            // -1 is the starting sentinel. Cells with Row -1 at the very start of the list match
            // it before any row is fetched, so row stays null for them.
            var currRow = -1;
            object row = null;

            foreach (var value in XmlNodes) {
                // A row is fetched or allocated only when Row changes between consecutive cells.
                // Cells need not be grouped: for example, rows 5, 5, 7, 5 allocate 5 and 7 once
                // each and then find 5 again in table.
                if (currRow != value.Row) {
                    currRow = value.Row;

                    if (!TryGetValue(currRow, out row)) {
                        row = Allocate();
                        table[currRow] = row;
                    }
                }

                // With preload, fields are written now; otherwise the cell is queued for Load.
                if (preload)
                    xObject.SetValue(row, value.Column, value.Value);
                else {
                    List<xXorTableKeyValue> list = null;
                    xmlNodes.TryGetValue(currRow, out list);
                    if (list == null) {
                        list = new List<xXorTableKeyValue>();
                        xmlNodes[currRow] = list;
                    }
                    // Cells are queued in input order and Load applies them in that order.
                    list.Add(value);
                }
            }
        }
        //======================================================================
        public void Import(XmlNode RowNode)
        {
            // Treats RowNode and each of its following siblings as rows and every child element as
            // a cell. Unlike the list Import, it always sets fields immediately, whatever preload
            // is.
            object row = null;
            var currRow = -1;
            XmlNode cellNode = null;
            while (RowNode != null) {
                // A null cellNode means a row is starting, so its first child is taken; otherwise
                // the walk steps to the next cell.
                cellNode = (cellNode == null) ? RowNode.FirstChild : cellNode.NextSibling;
                // When a row's cells run out, the walk moves to the next row node and loops so
                // cellNode restarts at that row's first child. A row with no children is skipped
                // the same way.
                if (cellNode == null) {
                    RowNode = RowNode.NextSibling;
                    if (RowNode == null)
                        break;
                }
                if (cellNode == null)
                    continue;

                // The key is the first child's text, read again for every cell, with 0 as the
                // fallback when it cannot be converted. The key cell is itself written as a field.
                // For example, <id>15001</id><type>3</type> sets id and type on row 15001.
                var newRow = xConvert.ToInt32(RowNode.FirstChild.InnerText, 0);
                if (currRow != newRow) {
                    currRow = newRow;
                    if (!table.TryGetValue(currRow, out row)) {
                        row = Allocate();
                        table[currRow] = row;
                    }
                }

                // Each cell is written as its raw InnerText string, into the field named by its
                // element name.
                xObject.SetValue(row, cellNode.Name, cellNode.InnerText);
            }
        }
        #endregion
        /* ------------------------------------------------
        유효성 관련
        ------------------------------------------------*/
        #region validator
        //======================================================================
        public bool Validate(List<xUnityObjectTable> LinkTables)
        {
            // ID counts rows in enumeration order from 0, so reports show a position, not the row
            // key. Every row is checked, even after a failure.
            var report = false;
            var ID = 0;

            foreach (var pair in this)
            {
                if (!ValidateObject(pair.Value, LinkTables, ID))
                    report = true;

                ID++;
            }

            return (!report);
        }

        //======================================================================
        public static bool ValidateObject(object Obj, List<xUnityObjectTable> LinkTables, int ID = 0)
        {
            // A null row fails without logging.
            if (Obj == null)
                return false;

            try {
                var report = false;
                // Only public fields are inspected; properties and non-public fields are not
                // checked.
                foreach (FieldInfo fieldInfo in Obj.GetType().GetFields()) {
                    var value = fieldInfo.GetValue(Obj);
                    if (value != null) {
                        // table link
                        var linkAttrs = (xTableLinkAttribute[])fieldInfo.GetCustomAttributes(typeof(xTableLinkAttribute), true);
                        // GetCustomAttributes returns an empty array rather than null, so the real
                        // gate here is LinkTables being non-null.
                        if (linkAttrs != null && LinkTables != null) {
                            var key = value.ToString();
                            if (key.Length > 0) {
                                // An empty or "0" value means no link and is skipped.
                                if (key != "0") {
                                    if(linkAttrs.Length > 0) {
                                        var success = false;
                                        var err = new StringBuilder();
                                        var errCount = 0;
                                        // Each link attribute names a candidate table type and
                                        // field. The loop stops at the first attribute whose table
                                        // holds the value.
                                        foreach (var linkAttr in linkAttrs) {
                                            if (success)
                                                break;

                                            foreach (var linkTable in LinkTables) {
                                                if (linkTable == null)
                                                    continue;

                                                // Tables match only by exact runtime type. An
                                                // attribute whose type has no table in LinkTables
                                                // adds no error.
                                                if (linkAttr.Type == linkTable.GetType()) {
                                                    // Find on the linked table loads its pending rows,
                                                    // then looks for a row whose Field equals value.
                                                    success = (linkTable.Find<object>(linkAttr.Field, value) != null);
                                                    if (success)
                                                        break;

                                                    // With several attributes, misses before the last
                                                    // one are silent, and a miss on the last reports
                                                    // every candidate. Example with A and B: A misses
                                                    // with errCount 0, and 0+1<2 moves on; B misses with
                                                    // errCount 1, and 1+1<2 fails, so one error listing
                                                    // A|B is built.
                                                    if (linkAttrs.Length > 1) {
                                                        // try find all table
                                                        if (errCount + 1 < linkAttrs.Length)
                                                            break;      // 다음 테이블에서 찾기

                                                        // 모든 테이블에서 찾지 못한 경우
                                                        err.Append(xUnityTag.FontColor("[", xHTMLColor.White))
                                                            .Append(xUnityTag.FontColor("TABLE LINK ERROR", xHTMLColor.Red))
                                                            .Append(xUnityTag.FontColor(string.Concat(" : [", ID, "]", fieldInfo.DeclaringType.Name, ".", fieldInfo.Name, "{"), xHTMLColor.White))
                                                            .Append(xUnityTag.FontColor(key, xHTMLColor.Yellow))
                                                            .Append(xUnityTag.FontColor("}", xHTMLColor.White))
                                                            .Append(xUnityTag.FontColor(" ---x--> ", xHTMLColor.Red));

                                                        StringBuilder tables = new StringBuilder();
                                                        var tableIndex = 0;
                                                        foreach (xTableLinkAttribute attr in linkAttrs) {
                                                            if (tableIndex > 0)
                                                                tables.Append("|");
                                                            tables.Append(attr.Type.Name).Append(".").Append(attr.Field);
                                                            tableIndex++;
                                                        }
                                                        tables.Append("]");
                                                        err.Append(xUnityTag.FontColor(tables.ToString(), xHTMLColor.White));
                                                        err.Append('\n');
                                                        break;
                                                    }

                                                    // not found
                                                    err.Append(xUnityTag.FontColor("[", xHTMLColor.White))
                                                        .Append(xUnityTag.FontColor("TABLE LINK ERROR", xHTMLColor.Red))
                                                        .Append(xUnityTag.FontColor(string.Concat(" : [", ID, "]", fieldInfo.DeclaringType.Name, ".", fieldInfo.Name, "{"), xHTMLColor.White))
                                                        .Append(xUnityTag.FontColor(key, xHTMLColor.Yellow))
                                                        .Append(xUnityTag.FontColor("}", xHTMLColor.White))
                                                        .Append(xUnityTag.FontColor(" ---x--> ", xHTMLColor.Red))
                                                        .Append(xUnityTag.FontColor(linkAttr.Type.Name + "." + linkAttr.Field + "]", xHTMLColor.White))
                                                        .Append('\n');
                                                    // Only the first table of the matching type is
                                                    // searched for this attribute.
                                                    break;                          // 다음 테이블 찾기 중단
                                                }
                                            }
                                            // Counts attributes tried, including ones whose table
                                            // type was absent from LinkTables.
                                            errCount++;
                                        }

                                        // One log call carries all link errors for this field and
                                        // marks the object as failed.
                                        if (err.Length > 0) {
                                            xDebug.Log(xDebug.eLogLevel.DebugNormal, 3, err);
                                            report = true;
                                        }
                                    }
                                }
                            }
                        }

                        // enum check
                        var type = value.GetType();
                        // Any enum value is checked by the xEnumValidator for its type. A
                        // rejection logs the field, the enum type and the value.
                        if (value is Enum && !xEnumValidator.Create(type).IsValid((int)value)) {
                            var err = new StringBuilder();
                            err.Append(xUnityTag.FontColor("[", xHTMLColor.White))
                                .Append(xUnityTag.FontColor("TABLE ENUM ERROR", xHTMLColor.Red))
                                .Append(xUnityTag.FontColor(string.Concat(" : [", ID, "]", fieldInfo.DeclaringType.Name, ".", fieldInfo.Name, "("), xHTMLColor.White))
                                .Append(xUnityTag.FontColor(value.GetType().ToString(), xHTMLColor.Yellow))
                                .Append(xUnityTag.FontColor(")", xHTMLColor.White))
                                .Append(xUnityTag.FontColor(" ---x--> ", xHTMLColor.Red))
                                .Append(xUnityTag.FontColor(string.Concat(value, "]\n"), xHTMLColor.White));
                            xDebug.Log(xDebug.eLogLevel.DebugNormal, 3, err);
                            report = true;
                        }

                        // range
                        var rangeAttrs = (xRangeAttribute[])fieldInfo.GetCustomAttributes(typeof(xRangeAttribute), true);
                        // Every xRangeAttribute is checked, and each violated one logs separately
                        // with its Min~Max.
                        if (rangeAttrs != null && rangeAttrs.Length != 0) {
                            foreach (xRangeAttribute attr in rangeAttrs) {
                                if (!attr.InRange(value)) {
                                    var err = new StringBuilder();
                                    err.Append(xUnityTag.FontColor("[", xHTMLColor.White))
                                        .Append(xUnityTag.FontColor("TABLE RANGE ERROR", xHTMLColor.Red))
                                        .Append(xUnityTag.FontColor(string.Concat(" : [", ID, "]", fieldInfo.DeclaringType.Name, ".", fieldInfo.Name, "("), xHTMLColor.White))
                                        .Append(xUnityTag.FontColor(attr.Min + "" + '~' + attr.Max, xHTMLColor.Yellow))
                                        .Append(xUnityTag.FontColor(")", xHTMLColor.White))
                                        .Append(xUnityTag.FontColor(" ---x--> ", xHTMLColor.Red))
                                        .Append(xUnityTag.FontColor(string.Concat(value, "]\n"), xHTMLColor.White));
                                    xDebug.Log(xDebug.eLogLevel.DebugNormal, 3, err);
                                    report = true;
                                }
                            }
                        }
                    }
                }
                // True only when no link, enum or range check reported.
                return !report;
            } catch (Exception e) {
                // An exception, for example from reflection or a linked table's Find, logs the row
                // position and fails this object without stopping Validate.
                xDebug.LogError("[" + ID + "] " + e);
                return false;
            }
        }
        #endregion
        //======================================================================
        protected virtual void Update() { }
        //======================================================================

    }
}
#endregion
