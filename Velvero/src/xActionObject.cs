/*
 * Keeps a static registry from object names to the first GameObject of that name that woke with
 * this component, so other code can look one up by name or fetch one of its components. Awake adds
 * an entry and OnDestroy removes it, so a lookup finds an object only between those two calls.
 * Instances also offer overloaded value comparisons and helpers that create named children under a
 * parent or destroy a parent's children, either all of them or by name. The static ActiveInput
 * flag is shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
    [System.Obsolete]
    public class xActionObject : xMonoBehaviour
    {
        public static bool ActiveInput = true;

        /// <summary>
        /// Shared by all instances and static, so entries outlive any one scene object until
        /// OnDestroy removes them.
        /// </summary>
        protected static Dictionary<string, GameObject> ActionObjects = new Dictionary<string, GameObject>();

        protected override void Awake()
        {
            base.Awake();

            // The first object with a given name wins: for two objects both named "Door", the
            // second Awake leaves the first one's entry in place.
            if (ActionObjects.ContainsKey(name) == false)
            {
                ActionObjects[name] = gameObject;
            }
        }

        protected virtual void OnDestroy()
        {
            // Only the entry this object registered is removed; a duplicate-named object leaves the
            // first one's entry in place.
            if (ActionObjects.ContainsKey(name) == true && ActionObjects[name] == gameObject)
            {
                ActionObjects.Remove(name);
            }
        }

        public static GameObject GetActionObject(string Name)
        {
            // An unknown name gives null rather than throwing.
            if (ActionObjects.ContainsKey(Name))
            {
                return ActionObjects[Name];
            }

            return null;
        }

        public static T GetActionComponent<T>(string Name)
        {
            GameObject obj = GetActionObject(Name);

            if (obj == null)
            {
                return default(T);
            }

            // The component is found by the simple type name, such as "Rigidbody", through the
            // string overload of GetComponent. The result is then cast to T through object.
            return (T)(object)obj.GetComponent(typeof(T).Name);
        }

        public virtual void OnClick()
        {
            // The warning is logged on every call that reaches this base method. It says the
            // method must be inherited and overridden.
            Warning("주의사항 : 이 함수는 반드시 상속하여 사용한다.");

            if (ActiveInput == false) return;
        }

        #region --- Equal ---
        /// <summary>
        /// Each overload delegates to the type's own Equals. For float and double this means NaN
        /// equals NaN, unlike the == operator.
        /// </summary>
        public bool Equal(bool Value1, bool Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(sbyte Value1, sbyte Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(byte Value1, byte Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(short Value1, short Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(ushort Value1, ushort Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(int Value1, int Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(uint Value1, uint Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(long Value1, long Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(ulong Value1, ulong Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(float Value1, float Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(double Value1, double Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(string Value1, string Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(System.DateTime Value1, System.DateTime Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(System.Enum Value1, System.Enum Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Color Value1, UnityEngine.Color Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Rect Value1, UnityEngine.Rect Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Vector2 Value1, UnityEngine.Vector2 Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Vector3 Value1, UnityEngine.Vector3 Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Vector4 Value1, UnityEngine.Vector4 Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Bounds Value1, UnityEngine.Bounds Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.AnimationCurve Value1, UnityEngine.AnimationCurve Value2)
        {
            return Value1.Equals(Value2);
        }

        public bool Equal(UnityEngine.Object Value1, UnityEngine.Object Value2)
        {
            return Value1.Equals(Value2);
        }
        #endregion

        #region --- Item ---
        public virtual GameObject AddItem(GameObject Item)
        {
            // The item's own name becomes the child's name.
            return AddItem(Item, Item.name);
        }

        public virtual GameObject AddItem(GameObject Item, string ItemName)
        {
            // Children are placed under this component's GameObject.
            return AddItem(gameObject, Item, ItemName);
        }

        public virtual GameObject AddItem(GameObject Parent, GameObject Item, string ItemName)
        {
            // A null or empty name falls back to the item's name, so the created child is never
            // given an empty name here.
            if (ItemName == null || ItemName.Length == 0)
            {
                ItemName = Item.name;
            }

            return CreateChild(Parent, Item, ItemName);
        }

        public virtual void RemoveItems()
        {
            RemoveItems(gameObject);
        }

        public virtual void RemoveItems(GameObject Target)
        {
            // The children are copied into a list first, because detaching them while enumerating
            // the transform would change the collection being iterated.
            List<Transform> children = new List<Transform>();
            foreach (Transform child in Target.transform)
            {
                children.Add(child);
            }

            foreach (Transform t in children)
            {
                // Detaching first removes the child from the hierarchy at once, since Destroy only
                // takes effect later in the frame.
                t.transform.parent = null;
                Destroy(t.gameObject);
            }
        }

        public virtual void RemoveItem(string ItemName)
        {
            RemoveItem(gameObject, ItemName);
        }

        public virtual void RemoveItem(GameObject Target, string ItemName)
        {
            // The loop searches again after each removal until no child of that name remains. It
            // depends on the detach below: a destroyed child would otherwise still be attached and
            // be found again, so the loop would never end.
            for (Transform item = Target.transform.FindChild(ItemName); item != null; item = Target.transform.FindChild(ItemName))
            {
                item.transform.parent = null;
                Destroy(item.gameObject);
            }
        }
        #endregion
    } 
}
