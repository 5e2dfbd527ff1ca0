/*
 * Defines serializable key/value pair types and three list wrappers over a public List: plain
 * string pairs, pairs whose value is an xXorString, and string pairs with a Check flag. Each
 * wrapper searches linearly and stops at the first match. ContainKey, SetValue, the indexer and
 * Remove compare keys with case-sensitive String.Equals, while InsertValue ignores case. Keys that
 * differ only in case can therefore coexist after SetValue, but InsertValue updates the first of
 * them. The xXorString list converts between string and xXorString on every write and read.
 */
namespace Velvero
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 키 쌍
    /// </summary>
    [Serializable]
    public class xKeyPair<T, V>
    {
        public T Key;
        public V Value;

        public xKeyPair(){}
        public xKeyPair(T Key, V Value) { this.Key = Key; this.Value = Value; }
    }

    /// <summary>
    /// 문자열 쌍
    /// </summary>
    [Serializable]
    public class xStringKeyPair : xKeyPair<string, string>
    {
        public xStringKeyPair(){}
        public xStringKeyPair(string Key, string Value) : base(Key, Value){}
    }

    /// <summary>
    /// 암호화된 문자열 쌍
    /// </summary>
    [Serializable]
    public class xXorStringKeyPair : xKeyPair<string, xXorString>
    {
        public xXorStringKeyPair(){}
        /// <summary>
        /// The plain string passes through the (xXorString) conversion before it is stored.
        /// </summary>
        public xXorStringKeyPair(string Key, string Value) : base(Key, (xXorString)Value){}
        public xXorStringKeyPair(string Key, xXorString Value) : base(Key, Value){}
    }

    /// <summary>
    /// 문자열 쌍 리스트
    /// </summary>
    [Serializable]
    public class xStringKeyPairList
    {
        public List<xStringKeyPair> Items;

        public xStringKeyPairList(){ Items = new List<xStringKeyPair>(); }
        public void Clear(){ Items.Clear(); }
        /// <summary>
        /// Exposes the List's struct enumerator so foreach works directly on the wrapper; changing
        /// Items inside that loop makes the enumerator throw.
        /// </summary>
        public List<xStringKeyPair>.Enumerator GetEnumerator(){ return Items.GetEnumerator(); }

        public bool ContainKey(string Key)
        {
            foreach (var Node in Items)
            {
                // Node.Key is dereferenced, so a stored pair with a null key throws here, while a
                // null argument simply gives false.
                if (Node.Key.Equals(Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An exact key match gets the new value in place. Otherwise the pair is appended only when
        /// Append is true, so with Append false a missing key does nothing.
        /// </summary>
        public void SetValue(string Key, string Value, bool Append)
        {
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key))
                {
                    Node.Value = Value;
                    return;
                }
            }

            if (Append)
                this.Items.Add(new xStringKeyPair(Key, Value));
        }

        public void InsertValue(int Index, string Key, string Value)
        {
            // This list ignores null or empty keys entirely; the xXorString and Check versions do
            // not.
            if(string.IsNullOrEmpty(Key))
                return;

            xStringKeyPair FoundNode = null;
            foreach (var Node in this.Items)
            {
                // Example: with "Name" stored, InsertValue(0, "NAME", "x") updates that pair and
                // ignores Index.
                if (Node.Key.Equals(Key, StringComparison.OrdinalIgnoreCase))
                {
                    FoundNode = Node;
                    break;
                }
            }

            // List.Insert throws when Index is negative or above Count; an Index equal to Count
            // appends.
            if(FoundNode == null)
                this.Items.Insert(Index, new xStringKeyPair(Key, Value));
            else
                FoundNode.Value = Value;
        }

        public string this[string Key]
        {
            get
            {
                foreach (var Node in this.Items)
                {
                    if (Node.Key.Equals(Key))
                        return Node.Value;
                }

                // A missing key yields an empty string, which looks the same as a stored empty
                // value; ContainKey tells them apart.
                return "";
            }
            // Assigning through the indexer always appends when the key is new.
            set { SetValue(Key, value, true); }
        }

        public void Remove(string Key)
        {
            int i = 0;
            foreach (var Node in this.Items)
            {
                // RemoveAt inside the foreach is followed by an immediate return, so the
                // enumerator never advances after the list changes; only the first match is
                // removed.
                if (Node.Key.Equals(Key))
                {
                    Items.RemoveAt(i);
                    return;
                }
                i++;
            }
        }
    }

    /// <summary>
    /// 암호화된 문자열 쌍 리스트
    /// </summary>
    [Serializable]
    public class xXorStringKeyPairList
    {
        public List<xXorStringKeyPair> Items;

        public xXorStringKeyPairList(){ Items = new List<xXorStringKeyPair>(); }
        public void Clear(){ Items.Clear(); }
        public List<xXorStringKeyPair>.Enumerator GetEnumerator(){ return Items.GetEnumerator(); }

        public bool ContainKey(string Key)
        {
            foreach (var Node in Items)
            {
                if (Node.Key.Equals(Key))
                {
                    return true;
                }
            }
            return false;
        }

        public void SetValue(string Key, string Value, bool Append)
        {
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key))
                {
                    // Replaces the stored xXorString with a fresh conversion of Value.
                    Node.Value = (xXorString)Value;
                    return;
                }
            }

            if(Append)
                this.Items.Add(new xXorStringKeyPair(Key, Value));
        }

        public void InsertValue(int Index, string Key, string Value)
        {
            xXorStringKeyPair FoundNode = null;
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key, StringComparison.OrdinalIgnoreCase))
                {
                    FoundNode = Node;
                    break;
                }
            }

            if(FoundNode == null)
                this.Items.Insert(Index, new xXorStringKeyPair(Key, Value));
            else
                FoundNode.Value = (xXorString)Value;
        }

        public string this[string Key]
        {
            get
            {
                foreach (var Node in this.Items)
                {
                    if (Node.Key.Equals(Key))
                        return (string)Node.Value;
                }

                return "";
            }
            set { SetValue(Key, value, true); }
        }

        public void Remove(string Key)
        {
            int i = 0;
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key))
                {
                    Items.RemoveAt(i);
                    return;
                }
                i++;
            }
        }
    }

    [Serializable]
    public class xXorTableKeyValue
    {
        public int Row;
        public string Column;
        public xXorString Value;
    }

    /// <summary>
    /// 값 체크 키 쌍
    /// </summary>
    [Serializable]
    public class xCheckKeyPair<T, V> : xKeyPair<T, V>
    {
        public bool Check;

        /// <summary>
        /// Check starts as true, and derived parameterless constructors such as
        /// xStringCheckKeyPair's inherit that default.
        /// </summary>
        public xCheckKeyPair(){ this.Check = true; }
        public xCheckKeyPair(bool Check, T Key, V Value) : base(Key, Value) { this.Check = Check; }
    }

    [Serializable]
    public class xStringCheckKeyPair : xCheckKeyPair<string, string>
    {
        public xStringCheckKeyPair(){}
        public xStringCheckKeyPair(bool Check, string Key, string Value) : base(Check, Key, Value){}
    }

    /// <summary>
    /// 문자열 체크 쌍 리스트
    /// </summary>
    [Serializable]
    public class xStringCheckKeyPairList
    {
        public List<xStringCheckKeyPair> Items;

        public xStringCheckKeyPairList() { Items = new List<xStringCheckKeyPair>(); }
        public void Clear() { Items.Clear(); }
        public List<xStringCheckKeyPair>.Enumerator GetEnumerator() { return Items.GetEnumerator(); }

        public bool ContainKey(string Key)
        {
            foreach (var Node in Items)
            {
                if (Node.Key.Equals(Key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check applies only when a new pair is added; an existing key keeps its current flag and
        /// only its Value changes.
        /// </summary>
        public void SetValue(bool Check, string Key, string Value, bool Append)
        {
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key))
                {
                    Node.Value = Value;
                    return;
                }
            }

            if (Append)
                this.Items.Add(new xStringCheckKeyPair(Check, Key, Value));
        }

        public void InsertValue(int Index, bool Check, string Key, string Value)
        {
            xStringCheckKeyPair FoundNode = null;
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key, StringComparison.OrdinalIgnoreCase))
                {
                    FoundNode = Node;
                    break;
                }
            }

            // As in SetValue, Check is used only for a newly inserted pair.
            if (FoundNode == null)
                this.Items.Insert(Index, new xStringCheckKeyPair(Check, Key, Value));
            else
                FoundNode.Value = Value;
        }

        public string this[string Key]
        {
            get
            {
                foreach (var Node in this.Items)
                {
                    if (Node.Key.Equals(Key))
                        return Node.Value;
                }

                return "";
            }
            // New keys added through the indexer get Check = true.
            set { SetValue(true, Key, value, true); }
        }

        public void Remove(string Key)
        {
            int i = 0;
            foreach (var Node in this.Items)
            {
                if (Node.Key.Equals(Key))
                {
                    Items.RemoveAt(i);
                    return;
                }
                i++;
            }
        }
    }
}
