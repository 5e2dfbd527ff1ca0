/*
 * Unity component that loads a keyed table of rows and named columns at Awake and serves typed
 * lookups from it. Data comes either from one XML string parsed into rows or from a serialized
 * list of row, column and value entries; when MappingTable is assigned, that data goes to it
 * instead of Table. After loading, the XML string is dropped, and outside the editor the entry
 * list is too, so loading happens once per instance. Lookup, conversion and search calls all
 * delegate to the xTable held in Table.
 */
namespace Velvero {

    using System;
    using System.Xml;
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    public class xUnityTable : xMonoBehaviour {
        /// <summary>
        /// The first instance to wake becomes I; later instances still load but are reached only
        /// through their own reference.
        /// </summary>
        public static xUnityTable I;

        public string FilePath = "FilePath";
        public string TableName = "TableName";
        [xIndexEnum("String", "KeyValue")]
        public int DataType;
        public List<xXorTableKeyValue> XmlNodes = new List<xXorTableKeyValue>();
        public xXorString XmlString = new xXorString();

        public int PrefabViewBegin;
        public int PrefabViewCount = 100;
        public xUnityObjectTable MappingTable;

        public string SearchString = "";
        public xTable<int, string, xXorString> Table = new xTable<int, string, xXorString>();

        protected override void Awake() {
            base.Awake();

            if (xUnityTable.I == null) {
                xUnityTable.I = this;
            }

            xStopWatch Watch = new xStopWatch(0, "StopWatch");

            // DataType 0 parses XmlString; any other value loads from XmlNodes.
            if (DataType == 0) {
                ParseXML(this.XmlString);
                this.XmlString = null;
            } else {
                if(this.MappingTable == null){
                    foreach(xXorTableKeyValue TKV in this.XmlNodes){
                        Table[TKV.Row, TKV.Column] = TKV.Value;
                    }
                    if(Application.isEditor == false){
                        // In the editor the list is kept; in a player it is cleared and nulled
                        // after copying.
                        XmlNodes.Clear();
                        XmlNodes = null;
                    }
                } else {
                    MappingTable.preload = false;
                    MappingTable.Import(XmlNodes);
                }
            }

            Log(Watch.data.GetSectionString(string.Format("'{0}' Loading",this.TableName)));
        }

        void ParseXML(string XmlString){
            XmlDocument Doc  = new XmlDocument();

            Doc.LoadXml(XmlString);
            // The first element named TableName starts the walk; if none exists, a message is
            // logged and Table stays empty.
            XmlNodeList nodeList = Doc.GetElementsByTagName(this.TableName);

            if(nodeList != null && nodeList.Count==0){
                nodeList = null;

                string Msg = string.Format("({0})테이블 정보를 읽어올 내용이 없음",this.TableName);
                Log(xUnityTag.FontColor(Msg, xHTMLColor.Red));

                return;
            }

            XmlNode Series = nodeList[0];
            XmlNode Element = null;
            
            if(this.MappingTable == null){
                while (true) {
                    // Walks every child of the current row element, then moves to the row's next
                    // sibling, whatever its name, until none is left. The row key is the inner
                    // text of the row's first child, and that child is stored as a column too.
                    // Example: <Item><Id>5</Id><Name>Sword</Name></Item> gives Table[5,"Id"]="5"
                    // and Table[5,"Name"]="Sword".
                    Element = (Element == null) ? Series.FirstChild : Element.NextSibling;
                    
                    if (Element == null) {
                        Series = Series.NextSibling;
                        if (Series == null) return;
                        Element = null;
                        continue;
                    } else {
                        Table[xConvert.ToInt32(Series.FirstChild.InnerText), Element.Name] = Element.InnerText;
                    }
                }
            }else{
                // With a MappingTable the first matching element is handed over whole and Table is
                // not filled.
                MappingTable.Import(Series);
            }

            
        }
        

        public IEnumerator<KeyValuePair<int, Dictionary<string, xXorString>>> GetEnumerator() {
            return this.Table.GetEnumerator();
        }

        public Dictionary<string, xXorString> this[int Row] {
            get { 
                return this.Table[Row]; 
            }
        }

        public string this[int Row, string Column] {
            get { 
                return this.GetValue(Row, Column); 
            }
            set { 
                this.SetValue(Row, Column, value); 
            }
        }


        #region Common
        public Dictionary<string, xXorString> GetRow(int Row) {
            return Table[Row];
        }
        /// <summary>
        /// T needs a public parameterless constructor for Activator.CreateInstance; the new
        /// instance is then filled from the row's columns by xObject.Mapping.
        /// </summary>
        public T GetRow<T>(int Row) {
            T Target = Activator.CreateInstance<T>();
            return GetRow(Row, ref Target);
        }
        public T GetRow<T>(int Row, ref T Target) {
            xObject.Mapping(Table[Row], Target);
            return Target;
        }

        public string GetValue(int Row, string Column) {
            return this.Table[Row, Column];
        }

        /// <summary>
        /// Row can be any object and is turned into an int by xConvert.ToInt32 before the lookup.
        /// </summary>
        public string GetValue(object Row, string Column) {
            return this.GetValue(xConvert.ToInt32(Row), Column);
        }

        /// <summary>
        /// Typed overloads pass the stored cell and Default to the matching xConvert conversion;
        /// the overload is chosen by the type of Default, e.g. passing 0 selects the int version
        /// and 0L the long one.
        /// </summary>
        public int GetValue(int Row, string Column, int Default) {
            return xConvert.ToInt32(this.Table[Row, Column], Default);
        }

        public long GetValue(int Row, string Column, long Default) {
            return xConvert.ToInt64(this.Table[Row, Column], Default);
        }

        public float GetValue(int Row, string Column, float Default) {
            return xConvert.ToSingle(this.Table[Row, Column], Default);
        }

        public double GetValue(int Row, string Column, double Default) {
            return xConvert.ToDouble(this.Table[Row, Column], Default);
        }

        public string GetValue(int Row, string Column, string Default) {
            return xConvert.ToString(this.Table[Row, Column], Default);
        }

        public xXorString GetValue(int Row, string Column, xXorString Default) {
            return xConvert.ToString(this.Table[Row, Column], Default);
        }

        public DateTime GetValue(int Row, string Column, DateTime Default) {
            return xConvert.ToDateTime(this.Table[Row, Column], Default);
        }

        public void SetValue(object Row, string Column, string Value) {
            this.SetValue(xConvert.ToInt32(Row), Column, Value);
        }

        public void SetValue(object Row, string Column, object Value) {
            this.SetValue(xConvert.ToInt32(Row), Column, Value);
        }

        public void SetValue(int Row, string Column, string Value) {
            // String and object values are wrapped as xXorString before storing, through a cast or
            // the constructor that takes an object.
            this.Table[Row, Column] = (xXorString)Value;
        }

        public void SetValue(int Row, string Column, xXorString Value) {
            this.Table[Row, Column] = Value;
        }

        public void SetValue(int Row, string Column, object Value) {
            this.Table[Row, Column] = new xXorString(Value);
        }

        public bool ContainsKey(int Row, string Column) {
            return this.Table.ContainsKey(Row, Column);
        }
        #endregion

        #region Search
        /// <summary>
        /// Row searches are answered entirely by xTable; these overloads only forward their
        /// arguments.
        /// </summary>
        public int GetKey(string ColumnName, xXorString ColumnValue, int DefaultValue){
            return this.Table.GetKey(ColumnName, ColumnValue, DefaultValue);
        }
        public int GetKey(string[] ColumnNames, xXorString[] ColumnValues, int DefaultValue){
            return this.Table.GetKey(ColumnNames, ColumnValues, DefaultValue);
        }
        public List<int> GetKeys(string[] ColumnNames, xXorString[] ColumnValues){
            return this.Table.GetKeys(ColumnNames, ColumnValues);
        }
        public List<int> GetKeys(string ColumnName, xXorString ColumnValue){
            return this.Table.GetKeys(ColumnName, ColumnValue);
        }
        #endregion
    }
}
