/*
 * Field attributes that carry lists of strings or mark a field read-only, as used on
 * xInputManager._Active and xNetworkManager.RequestingTime. Each holds only its constructor
 * arguments.
 */
using UnityEngine;
using System;

namespace Velvero
{
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public class xStringEnumAttribute : PropertyAttribute
  {
    public string[] Items { get; private set; }

    public xStringEnumAttribute(params string[] Items)
    {
      this.Items = Items;
    }
  }
  
  /// <summary>
  /// This attribute and xIndexEnum allow several on one field, unlike xStringEnum.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
  public class xReadOnlyAttribute : PropertyAttribute
  {
    public xReadOnlyAttribute()
    {
    }
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
  public class xIndexEnumAttribute : PropertyAttribute
  {
    public string[] Items { get; private set; }

    public xIndexEnumAttribute(params string[] Items)
    {
      this.Items = Items;
    }
  }
}
