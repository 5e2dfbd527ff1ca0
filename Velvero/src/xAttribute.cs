/*
 * Field attributes that tag fields with keys for data sent to or received from a server, or with a
 * type whose constants name a field's string or int values. The receive and send attributes each
 * have a lookup that returns a field's attribute or null. The int variant also turns any object's
 * named field into text for display.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Velvero
{
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public class xRecvAttribute : PropertyAttribute
  {
    /// <summary>
    /// 서버로부터 데이타를 받을때 사용되는 Key
    /// </summary>
    public string Key { get; private set; }

    public xRecvAttribute(string Key)
    {
      this.Key = Key;
    }

    /// <summary>
    /// Returns the first matching attribute, inherited ones included, or null when the field has
    /// none; AllowMultiple is false, so at most one is expected.
    /// </summary>
    public static xRecvAttribute GetAttribute(FieldInfo Info)
    {
      object[] Attributes = Info.GetCustomAttributes(typeof(xRecvAttribute), true);
      foreach (var Attribute in Attributes)
      {
        return (xRecvAttribute)Attribute;
      }

      return null;
    }
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public class xSendAttribute : PropertyAttribute
  {
    /// <summary>
    /// 서버로 데이타를 보낼때 사용되는 Key
    /// </summary>
    public string Key { get; private set; }

    public xSendAttribute(string Key)
    {
      this.Key = Key;
    }

    public static xSendAttribute GetAttribute(FieldInfo Info)
    {
      object[] Attributes = Info.GetCustomAttributes(typeof(xSendAttribute), true);
      foreach (var Attribute in Attributes)
      {
        return (xSendAttribute)Attribute;
      }

      return null;
    }
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public class xConstStringEnumAttribute : PropertyAttribute
  {
    public xConstStringEnumAttribute (Type Type, bool Sort = true)
    {
      this.Type = Type;
      this.Sort = Sort;
    }

    public Type Type;
    public bool Sort = true;
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public class xConstIntEnumAttribute : PropertyAttribute
  {
    public xConstIntEnumAttribute(Type Type, bool Sort = true)
    {
      this.Type = Type;
      this.Sort = Sort;
    }

    public Type Type;
    public bool Sort = true;

    /// <summary>
    /// Finds a public field by name through reflection. It returns "" when the field is missing or
    /// holds null. If the field carries xConstIntEnum, it returns what xObject.ConstName gives for
    /// the value in the attribute's Type; otherwise it returns the value converted by xConvert with
    /// "" as the fallback.
    /// </summary>
    public static string ConvertString(object Object, string FieldName)
    {
      FieldInfo Member = Object.GetType().GetField(FieldName);
      if (Member != null)
      {
        object Value = Member.GetValue(Object);
        if (Value != null)
        {
          xConstIntEnumAttribute[] Attributes = (xConstIntEnumAttribute[])Member.GetCustomAttributes(typeof(xConstIntEnumAttribute), true);
          if (Attributes.Length != 0)
          {
            return xObject.ConstName(Attributes[0].Type, Value);
          }
          else
          {
            return xConvert.ToString(Value, "");
          }
        }
      }
      return "";
    }
  }
}
