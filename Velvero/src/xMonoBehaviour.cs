/*
 * Base behaviour for the classes here, adding name-based field access, constant lookups, logging
 * and assertion helpers, JSON mapping, and helpers that create or reparent child objects. Field
 * access and constant lookups go to xObject with this object's runtime type, so each subclass
 * exposes its own members by name. The logging helpers prefix each message with the game object,
 * type and calling method. Every Awake override shown here calls base.Awake.
 */
using System;
using System.Text;
using UnityEngine;

namespace Velvero
{
  public class xMonoBehaviour : MonoBehaviour
  {
    #region Member
    [ContextMenu("LogMembers")]
    public void LogMembers()
    {
      // Reformats the member string for the console: each brace block gets its own lines and a
      // green color tag, and each "," between quoted entries starts a new line.
      Log(xObject.MemberString(this)
        .Replace("{", "\r\n<color=#00ff00ff>{\r\n ")
        .Replace("}", "\r\n}</color>\n")
        .Replace("\",\"", "\",\r\n \"")
        .Replace("\":\"", "\" : \""));
    }

    /// <summary>
    /// Indexer by field name, e.g. obj["Speed"]; it goes through the virtual GetValue and SetValue,
    /// so overriding those changes the indexer too.
    /// </summary>
    public virtual object this[string Name]
    {
      get { return GetValue(Name); }
      set { SetValue(Name, value); }
    }

    public virtual object GetValue(string Name)
    {
      return xObject.GetValue(this, Name);
    }

    public virtual void SetValue(string Name, object Value)
    {
      xObject.SetValue(this, Name, Value);
    }

    public virtual string GetValueString(string Name)
    {
      return xObject.GetValueString(this, Name);
    }

    public virtual bool IsValue(string Name)
    {
      return xObject.IsValue(this, Name);
    }
    #endregion

    #region Enum
    public string ConstName(object ConstValue)
    {
      return xObject.ConstName(GetType(), ConstValue);
    }

    public string ConstName<T>(object ConstValue)
    {
      return xObject.ConstName<T>(ConstValue);
    }

    public object ConstValue(string ConstString)
    {
      return xObject.ConstValue(GetType(), ConstString);
    }

    public object ConstValue<T>(string ConstString)
    {
      return xObject.ConstValue<T>(ConstString);
    }
    #endregion

    #region Debug
    /// <summary>
    /// Logs an error naming the member when it is null; execution continues either way.
    /// </summary>
    protected void Assert(string memberName)
    {
      if (xObject.GetValue(this, memberName) == null)
      {
        var message = memberName + " == null";
        xDebug.LogError(3, LogToString(new object[] { message }));
      }
    }

    protected void AssertString(string memberName)
    {
      var value = xObject.GetValueString(this, memberName);
      if (string.IsNullOrEmpty(value))
      {
        // Separates null from empty in the message, e.g. "Title == Empty".
        var message = memberName + " == " + (value == null ? "null" : "Empty");
        xDebug.LogError(3, LogToString(new object[] { message }));
      }
    }

    protected void Assert(object value, params object[] message)
    {
      if (value == null)
      {
        xDebug.LogError(3, LogToString(message));
      }
    }

    protected void Assert(bool isTrue, params object[] message)
    {
      if (!isTrue)
      {
        xDebug.LogError(3, LogToString(message));
      }
    }

    /// <summary>
    /// Builds "[object] [type] [method] a,b,c", with the values joined by commas and no spaces.
    /// When xDebug.IsOutLog is false it returns an empty string and formats nothing.
    /// </summary>
    protected virtual string LogToString(params object[] Values)
    {
      StringBuilder builder = new StringBuilder();
      if (xDebug.IsOutLog)
      {
        builder.Append("[").Append(gameObject.name).Append("] ");
        builder.Append("[").Append(GetType().Name).Append("] ");
        builder.Append("[").Append(xDebug.ThisMethodName(3)).Append("] ");
        if (Values.Length > 0)
        {
          builder.Append(Values[0]);
          for (int i = 1; i < Values.Length; i++)
          {
            builder.Append(',').Append(Values[i]);
          }
        }
      }
      return builder.ToString();
    }

    protected virtual void Trace(params object[] Values)
    {
      // Passes a depth of 1000, where the other wrappers pass 3 or the caller's value.
      xDebug.Log(xDebug.eLogLevel.DebugNormal, 1000, LogToString(Values));
    }

    protected virtual void Log(params object[] Values)
    {
      xDebug.Log(xDebug.eLogLevel.DebugNormal, 3, LogToString(Values));
    }

    protected virtual void Log(xDebug.eLogLevel LegLevel, params object[] Values)
    {
      xDebug.Log(LegLevel, 3, LogToString(Values));
    }

    protected virtual void Log(xDebug.eLogLevel LegLevel, int StartDepth, params object[] Values)
    {
      xDebug.Log(LegLevel, StartDepth, LogToString(Values));
    }

    protected virtual void Log(int StartDepth, params object[] Values)
    {
      xDebug.Log(xDebug.eLogLevel.DebugNormal, StartDepth, LogToString(Values));
    }

    protected virtual void Warning(params object[] Values)
    {
      xDebug.LogWarning(3, LogToString(Values));
    }

    protected virtual void Error(params object[] Values)
    {
      xDebug.LogError(3, LogToString(Values));
    }
    #endregion

    #region Unity
    protected virtual void Awake()
    {
      // Turns off the GUILayout pass for every derived behaviour, so their OnGUI code cannot use
      // GUILayout.
      useGUILayout = false;
    }
    #endregion

    #region Utility
    /// <summary>
    /// Fills this object's fields from JSON through xJsonData.Mapping.
    /// </summary>
    public void Init(string JsonString)
    {
      xJsonData.Mapping(this, JsonString);
    }

    public void Init(xJsonData JsonData)
    {
      xJsonData.Mapping(this, JsonData);
    }

    /// <summary>
    /// Creates a new object carrying a T and attaches it under parent with a reset transform.
    /// </summary>
    public static T CreateChild<T>(GameObject parent, string name = null) where T : Component
    {
      GameObject go = new GameObject(name, typeof(T));
      return AttachChild(parent, go).GetComponent<T>();
    }
    public static T CreateChild<T>(GameObject parent, GameObject prefab, string name = null) where T : Component
    {
      return CreateChild(parent, prefab, name).GetComponent<T>();
    }

    public static GameObject CreateChild(GameObject Parent, GameObject Prefab, string Name = null)
    {
      var go = GameObject.Instantiate(Prefab);
      // Keeps the prefab's name when Name is null or empty, which also drops the "(Clone)" suffix
      // Unity adds.
      go.name = (Name == null || Name.Length == 0) ? Prefab.name : Name;
      return AttachChild(Parent, go);
    }

    /// <summary>
    /// Reparents Child and resets its local position, rotation and scale, so it sits at the
    /// parent's origin. The parent's layer is copied to Child only, not to its descendants.
    /// </summary>
    public static GameObject AttachChild(GameObject Parent, GameObject Child)
    {
      var transform = Child.transform;
      transform.parent = Parent.transform;
      transform.localPosition = Vector3.zero;
      transform.localRotation = Quaternion.identity;
      transform.localScale = Vector3.one;
      Child.layer = Parent.layer;

      return Child;
    }
    #endregion
  }
}
