/*
 * Lets subclasses expose their public instance fields as a string-keyed dictionary through
 * reflection. Field lookups ignore case, and failures yield null or default values instead of
 * exceptions. xDynamicTObject<T> layers casts to T over the same indexer and value list.
 */
using System;
using System.Reflection;
using Velvero.Linq;

namespace Velvero
{
    public class xDynamicObject : xObject
    {
        public xDynamicObject() { }

        //--------------------------------------------------
        // property to save setting field
        //--------------------------------------------------
        public FieldInfo[] FInfos
        {
            get
            {
                // The field list is fetched by reflection on each access, not cached.
                return this.GetType().GetFields(BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy);
            }
        }

        //--------------------------------------------------        
        // extend : get and set values by string
        //--------------------------------------------------
        public String[] Keys
        {
            get { return FInfos.Select(i => i.Name).ToArray(); }
        }

        public object this[Object Key]
        {
            get
            {
                // An unknown key makes GetField return null, and the resulting exception is
                // caught, so the getter returns null.
                try   { return this.GetType().GetField(Key.ToString(), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(this); }
                catch { return null; }
            }
            set 
            {
                // A missing field or a value of the wrong type leaves the object unchanged without
                // any error.
                try   { this.GetType().GetField(Key.ToString(), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy).SetValue(this, value); }
                catch { }
            }
        }

        public object[] Values
        {
            get 
            {
                try
                {
                    var Result = new object[FInfos.Length];
                    for (var i = 0; i < FInfos.Length; i++)
                        Result[i] = FInfos[i].GetValue(this);
                    return Result;
                }
                catch
                {
                    return null;
                }
            }
        }
    }

    public class xDynamicTObject<T> : xDynamicObject
    {
        public xDynamicTObject() { }

        public new T this[Object Key]
        {
            get { try { return (T)base[Key]; } catch { return default(T); } }
            set { try { base[Key] = value; } catch { } }
        }

        public new T[] Values
        {
            // If any field value cannot be cast to T, the whole result is null rather than a
            // partial array.
            get { try { return Array.ConvertAll(base.Values, v => (T)v); } catch { return null; } }
        }
    }
}
