/*
 * Converts an object to and from a string table holding a type, a name and a data string built
 * from its public fields. The data string has the form {field=value,...}. GetItems writes every
 * public field, Type and Name included. SetItems parses such a string and sets each named field
 * that exists.
 */
using System;
using System.Text;
using UnityEngine;

namespace Velvero
{
  public class xUnityNetworkObject : xMonoBehaviour
  {
    public int Type;
    public string Name;

    public xUnityNetworkObject(int Type, string Name)
    {
      this.Type = Type;
      this.Name = Name;
    }

    public xUnityNetworkObject(xStringTable Table)
    {
      Type = xConvert.ToInt32(Table["OBJECT_TYPE"]);
      Name = Table["OBJECT_NAME"];

      SetItems(Table["OBJECT_DATA"]);
    }

    /// <summary>
    /// Example: "{Hp=10, Speed=2.5}" loses its braces and is split at commas, then at '=', giving
    /// Hp with 10 and Speed with 2.5; names with no public field are skipped.
    /// </summary>
    private void SetItems(string ItemData)
    {
      ItemData = ItemData.TrimStart('{').TrimEnd('}');
      string[] Items = ItemData.Split(',');
      foreach (var item in Items)
      {
        var split = item.Trim().Split('=');

        var fieldInfo = GetType().GetField(split[0]);
        if (fieldInfo != null)
        {
          // The text is converted to the type of the field's current value, as xConfig does.
          fieldInfo.SetValue(this, xType.StringToObject(fieldInfo.GetValue(this), split[1]));
        }
      }
    }

    private string GetItems()
    {
      StringBuilder builder = new StringBuilder();
      builder.Append("{");
      var itemInfos = GetType().GetFields();
      if (itemInfos != null)
      {
        for (int i = 0; i < itemInfos.Length; i++)
        {
          if (i > 0) builder.Append(',');

          var itemInfo = itemInfos[i];
          // Each value is appended in its ToString form, with no quoting.
          builder.Append(itemInfo.Name).Append('=').Append(itemInfo.GetValue(this));
        }
      }
      builder.Append("}");

      return builder.ToString();
    }

    public virtual xStringTable ToHashTable()
    {
      var table = new xStringTable();
      table.Add("OBJECT_TYPE", xConvert.ToString(Type));
      table.Add("OBJECT_NAME", Name);
      table.Add("OBJECT_DATA", GetItems());
      return table;
    }

    public override string ToString()
    {
      // The COUNT label shows the whole data string.
      return string.Format("[{0}] TYPE:{1}, NAME:{2}, COUNT:{3}", GetType().Name, Type, Name, GetItems());
    }
  }
}
