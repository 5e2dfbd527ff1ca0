/*
 * A Unity component that runs one action through xActionManager when the event named by its Type
 * occurs. Unity lifecycle messages, trigger contacts, a repeating timer and input callbacks each
 * call OnAction with their own event kind, and only a match with the Type field reaches
 * xActionManager.I.Run. Awake registers the component with the manager and OnDestroy unregisters
 * it, so the registration lasts for the component's whole life. The remaining public methods are
 * helpers that action parameters can call. They compare values and switch on a branch action,
 * read, write or copy component fields through xUnityValueInfo, and invoke component methods by
 * name through reflection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
public class xAction : xActionNode
{
    /// <summary>
    /// Each value names the event that fires this action; OnAction compares it with the Type field,
    /// so an action reacts to exactly one kind of event.
    /// </summary>
    public enum eType
    {
        OnClick,            // 一 Click

        OnSelect,           // 一 Check State

        OnHover,            // 一 MouseOver State

        OnAwake,            // 一 Only Once

        OnStart,            // 一 Only Once

        OnDestroy,          // 一 Only Once

        OnEnable,           // 一 Enable == true

        OnDisable,          // 一 Enable == false

        OnTriggerEnter,

        OnTimer,            // 一 Every Cycle
    }

    public string Title;       // * Please do not repeat title
    public eType Type;
    /// <summary>
    /// Used as both the first delay and the repeat interval of the OnTimer invocation: with 1.0,
    /// the first run comes one unit after enabling, then one every unit.
    /// </summary>
    public float Cycle = 1.0f; // * Every set cycle

    /// <summary>
    /// SetFinishAction searches this list by each parameter's Title.
    /// </summary>
    public List<xActionParam> Params = new List<xActionParam>();

    //--------------------------------------------------------------------------------
    // Common
    //--------------------------------------------------------------------------------

    protected override void Reset()
    {
        base.Reset();

        // An OnEnable action starts disabled, so it runs only when something enables it later, for
        // example StateAction below.
        if (Type == eType.OnEnable)
            enabled = false;
    }

    protected override void Awake()
    {
        base.Awake();

        // Registration happens before the OnAwake run, and Awake runs even while this component is
        // disabled, so disabled OnEnable actions are registered too.
        xActionManager.I.RegisterEnableAction(this);

        OnAction(eType.OnAwake);
    }

    protected virtual void Start()
    {
        OnAction(eType.OnStart);
    }

    private void OnEnable()
    {
        OnAction(eType.OnEnable);

        // InvokeRepeating calls OnTimer by name; it is set up on each enable and cancelled on each
        // disable, so a re-enabled timer waits a full Cycle again.
        if (Type == eType.OnTimer)
            InvokeRepeating("OnTimer", Cycle, Cycle);
    }

    private void OnDisable()
    {
        OnAction(eType.OnDisable);

        if (Type == eType.OnTimer)
            CancelInvoke("OnTimer");
    }

    private void OnDestroy()
    {
        OnAction(eType.OnDestroy);

        // Unregistering comes after the OnDestroy run so that run still happens while the action
        // is registered.
        xActionManager.I.UnregisterEnableAction(this);
    }

    private void OnTriggerEnter(Collider Other)
    {
        // The Collider argument is not checked, so any collider entering fires the action.
        OnAction(eType.OnTriggerEnter);
    }

    //--------------------------------------------------------------------------------
    // On Function
    //--------------------------------------------------------------------------------

    private void OnClick()
    {
        // Input-driven events are dropped while the input manager is inactive; lifecycle and timer
        // events have no such gate.
        if (!xInputManager.I.Active)
            return;

        OnAction(eType.OnClick);
    }

    private void OnSelect()
    {
        if (!xInputManager.I.Active)
            return;

        OnAction(eType.OnSelect);
    }

    private void OnHover()
    {
        if (!xInputManager.I.Active)
            return;

        OnAction(eType.OnHover);
    }

    private void OnTimer()
    {
        OnAction(eType.OnTimer);
    }

    //--------------------------------------------------------------------------------
    // Core Function
    //--------------------------------------------------------------------------------

    public void OnAction(eType Type)
    {
        // The parameter shadows the field, so this.Type is the configured trigger. Example: with
        // Type = OnStart, the call from Awake does nothing and the call from Start runs the
        // action.
        if (this.Type == Type)
        {
            xActionManager.I.Run(this);

            // Turning itself off again after an OnEnable run lets the next enable fire it once
            // more. The OnDisable call that follows does not match, because Type is OnEnable.
            if (Type == eType.OnEnable)
                DoDisable();
        }
    }

    private void DoDisable()
    {
        enabled = false;
    }


// <-- Conditional operations ===================================================

    public bool Equal(bool Value1,    bool Value2)      => Value1.Equals(Value2);
    /// <summary>
    /// Overloads are picked by the static argument types and each uses that type's Equals. For
    /// float and double this is an exact comparison where NaN equals NaN. For Vector2, Vector3 and
    /// Vector4 Equals compares components exactly, unlike Unity's approximate ==. Enum values are
    /// equal only when both the enum type and the value match. For the reference-type overloads, a
    /// null first argument throws NullReferenceException.
    /// </summary>
    public bool Equal(sbyte Value1,   sbyte Value2)     => Value1.Equals(Value2);
    public bool Equal(byte Value1,    byte Value2)      => Value1.Equals(Value2);
    public bool Equal(short Value1,   short Value2)     => Value1.Equals(Value2);
    public bool Equal(ushort Value1,  ushort Value2)    => Value1.Equals(Value2);
    public bool Equal(int Value1,     int Value2)       => Value1.Equals(Value2);
    public bool Equal(uint Value1,    uint Value2)      => Value1.Equals(Value2);
    public bool Equal(long Value1,    long Value2)      => Value1.Equals(Value2);
    public bool Equal(ulong Value1,   ulong Value2)     => Value1.Equals(Value2);
    public bool Equal(float Value1,   float Value2)     => Value1.Equals(Value2);
    public bool Equal(double Value1,  double Value2)    => Value1.Equals(Value2);
    public bool Equal(string Value1,  string Value2)    => Value1.Equals(Value2);
    public bool Equal(System.DateTime Value1,   System.DateTime Value2) => Value1.Equals(Value2);
    public bool Equal(System.Enum Value1,       System.Enum Value2)     => Value1.Equals(Value2);
    public bool Equal(Color Value1,             Color Value2)           => Value1.Equals(Value2);
    public bool Equal(Rect Value1,              Rect Value2)            => Value1.Equals(Value2);
    public bool Equal(Vector2 Value1,           Vector2 Value2)         => Value1.Equals(Value2);
    public bool Equal(Vector3 Value1,           Vector3 Value2)         => Value1.Equals(Value2);
    public bool Equal(Vector4 Value1,           Vector4 Value2)         => Value1.Equals(Value2);
    public bool Equal(Bounds Value1,            Bounds Value2)          => Value1.Equals(Value2);
    public bool Equal(AnimationCurve Value1,    AnimationCurve Value2)  => Value1.Equals(Value2);
    public bool Equal(UnityEngine.Object Value1,UnityEngine.Object Value2)  => Value1.Equals(Value2);

    /// <summary>
    /// Each overload compares with the matching Equal and passes the result to StateAction.
    /// </summary>
    public void EqualAction(bool State1,   bool State2,     xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(sbyte State1,  sbyte State2,    xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(byte State1,   byte State2,     xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(short State1,  short State2,    xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(ushort State1, ushort State2,   xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(int State1,    int State2,      xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(uint State1,   uint State2,     xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(long State1,   long State2,     xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(ulong State1,  ulong State2,    xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(float State1,  float State2,    xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(double State1, double State2,   xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(string State1, string State2,   xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(System.DateTime State1, System.DateTime State2, xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(System.Enum State1,     System.Enum State2,     xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(Color State1,           Color State2,           xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(Rect State1,            Rect State2,            xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(Vector2 State1,         Vector2 State2,         xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(Vector3 State1,         Vector3 State2,         xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(Vector4 State1,         Vector4 State2,         xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(Bounds State1,          Bounds State2,          xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(AnimationCurve State1,  AnimationCurve State2,  xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);
    public void EqualAction(UnityEngine.Object State1,  UnityEngine.Object State2,      xAction TrueAction, xAction FalseAction) => StateAction(Equal(State1, State2), TrueAction, FalseAction);

    /// <summary>
    /// This only switches on the chosen branch's component and its GameObject; it never calls Run.
    /// The branch then fires through its own Unity messages, for example OnEnable for an
    /// OnEnable-type action. The other branch is left as it is, and a null branch is skipped. If
    /// the branch is already enabled and active, Unity sends no new OnEnable, so nothing new
    /// happens.
    /// </summary>
    protected void StateAction(bool State, xAction TrueAction, xAction FalseAction)
    {
        if (State)
        {
            if (TrueAction != null)
            {
                TrueAction.enabled = true;
                // When the object is already active, setting enabled above raises OnEnable at
                // once. Otherwise it arrives when SetActive activates the object.
                TrueAction.gameObject.SetActive(true);
            }
        }
        else
        {
            if (FalseAction != null)
            {
                FalseAction.enabled = true;
                FalseAction.gameObject.SetActive(true);
            }
        }
    }


//  <-- Logical Operator---------------------------------------------------------------------

    public bool GotoIfTrue(GameObject If_Obj, string If_Compo, string If_Field, int GotoIndex)
    {
        // The unboxing cast throws NullReferenceException when the field yields null and
        // InvalidCastException when it is not a bool.
        return (bool)GetValue(If_Obj, If_Compo, If_Field);
    }

    public bool GotoIfFalse(GameObject If_Obj, string If_Compo, string If_Field, int GotoIndex)
    {
        return (bool)GetValue(If_Obj, If_Compo, If_Field);
    }

    public bool WaitIfTrue(GameObject If_Obj, string If_Compo, string If_Field, float CheckCycle)
    {
        return (bool)GetValue(If_Obj, If_Compo, If_Field);
    }

    public bool WaitIfFalse(GameObject If_Obj, string If_Compo, string If_Field, float CheckCycle)
    {
        return (bool)GetValue(If_Obj, If_Compo, If_Field);
    }


// <-- Utility Function =========================================================

    public void SetFinishAction(string ParamTitle, xAction FinishAction)
    {
        // Takes the first parameter whose Title matches. When none matches, nothing changes and no
        // error is raised.
        var Param = Params.Find((item) => item.Title.Equals(ParamTitle));
        if (Param != null)
            Param.Finish = FinishAction;
    }


// <-- Property Control ===============================================================

    public object GetValue(GameObject FromObj, string FromCompo, string FromField)
    {
        // The lookup is done inside xUnityValueInfo. This overload identifies the object by
        // reference, and the string overload below identifies it by name.
        var From = new xUnityValueInfo();
        From.GameObject = FromObj;
        From.CompoName = FromCompo;
        From.FieldName = FromField;

        return From.Value;
    }

    public object GetValue(string FromObj, string FromCompo, string FromField)
    {
        var From = new xUnityValueInfo();
        From.ObjectName = FromObj;
        From.CompoName = FromCompo;
        From.FieldName = FromField;

        return From.Value;
    }

    public void SetValue(GameObject Obj, string Compo, string Field, object Value)
    {
        var To = new xUnityValueInfo();
        To.GameObject = Obj;
        To.CompoName = Compo;
        To.FieldName = Field;
        // Assigning Value performs the write; the info object is discarded afterwards.
        To.Value = Value;
    }

    public void SetValue(string Obj, string Compo, string Field, object Value)
    {
        var To = new xUnityValueInfo();
        To.ObjectName = Obj;
        To.CompoName = Compo;
        To.FieldName = Field;
        To.Value = Value;
    }


    public void CopyValue(GameObject FromObj, string FromCompo, string FromField, GameObject ToObj, string ToCompo, string ToField)
    {
        var From = new xUnityValueInfo();
        From.GameObject = FromObj;
        From.CompoName = FromCompo;
        From.FieldName = FromField;

        var To = new xUnityValueInfo();
        To.GameObject = ToObj;
        To.CompoName = ToCompo;
        To.FieldName = ToField;

        // The value passes through as object with no conversion here, so both fields must accept
        // the same value type.
        To.Value = From.Value;
    }

    public void CopyValue(string FromObj, string FromCompo, string FromField, string ToObj, string ToCompo, string ToField)
    {
        var From = new xUnityValueInfo();
        From.ObjectName = FromObj;
        From.CompoName = FromCompo;
        From.FieldName = FromField;

        var To = new xUnityValueInfo();
        To.ObjectName = ToObj;
        To.CompoName = ToCompo;
        To.FieldName = ToField;

        To.Value = From.Value;
    }


	// <-- Event Invoker --------------------------------------------------------
	public object Execute(GameObject GameObject, string CompoName, string MethodName)
	{
		// The Execute overloads fix the argument count at zero to four and forward to the params
		// versions of ExecuteMethod.
		return ExecuteMethod(GameObject, CompoName, MethodName);
	}

	public object Execute(string ObjectName, string CompoName, string MethodName)
	{
		return ExecuteMethod(ObjectName, CompoName, MethodName);
	}

	public object Execute(GameObject GameObject, string CompoName, string MethodName, object Param)
	{
		return ExecuteMethod(GameObject, CompoName, MethodName, Param);
	}

	public object Execute(string ObjectName, string CompoName, string MethodName, object Param)
	{
		return ExecuteMethod(ObjectName, CompoName, MethodName, Param);
	}

	public object Execute(GameObject GameObject, string CompoName, string MethodName, object Param1, object Param2)
	{
		return ExecuteMethod(GameObject, CompoName, MethodName, Param1, Param2);
	}

	public object Execute(string ObjectName, string CompoName, string MethodName, object Param1, object Param2)
	{
		return ExecuteMethod(ObjectName, CompoName, MethodName, Param1, Param2);
	}

	public object Execute(GameObject GameObject, string CompoName, string MethodName, object Param1, object Param2, object Param3)
	{
		return ExecuteMethod(GameObject, CompoName, MethodName, Param1, Param2, Param3);
	}

	public object Execute(string ObjectName, string CompoName, string MethodName, object Param1, object Param2, object Param3)
	{
		return ExecuteMethod(ObjectName, CompoName, MethodName, Param1, Param2, Param3);
	}

	public object Execute(GameObject GameObject, string CompoName, string MethodName, object Param1, object Param2, object Param3, object Param4)
	{
		return ExecuteMethod(GameObject, CompoName, MethodName, Param1, Param2, Param3, Param4);
	}

	public object Execute(string ObjectName, string CompoName, string MethodName, object Param1, object Param2, object Param3, object Param4)
	{
		return ExecuteMethod(ObjectName, CompoName, MethodName, Param1, Param2, Param3, Param4);
	}
	// ---------------------------------------------------------------------------
	public object ExecuteMethod(GameObject GameObject, string CompoName, string MethodName, params object[] Params)
	{
		try
		{
			// GetComponent(string) resolves the component by type name, and GetMethod with only a
			// name finds public methods. GetMethod throws AmbiguousMatchException when the name is
			// overloaded. If Invoke gets the wrong argument count it throws
			// TargetParameterCountException. Each failure is logged in red and the method returns
			// null. A void method also returns null, so a null result does not show whether the
			// call succeeded.
			var Target = GameObject.GetComponent(CompoName);
			var Method = Target.GetType().GetMethod(MethodName);
			return Method.Invoke(Target, Params);
		}
		catch (System.Exception Ex)
		{
			xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : " + Ex.Message, xHTMLColor.Red));
		}
		return null;
	}

	public object ExecuteMethod(string ObjectName, string CompoName, string MethodName, params object[] Params)
	{
		try
		{
			// GameObject.Find returns null when no active object has that name, and that null
			// fails on GetComponent and is caught below.
			var Target = GameObject.Find(ObjectName).GetComponent(CompoName);
			var Method = Target.GetType().GetMethod(MethodName);
			return Method.Invoke(Target, Params);
		}
		catch (System.Exception Ex)
		{
			xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : " + Ex.Message, xHTMLColor.Red));
		}
		return null;
	}


	// <-- Find GameObject ------------------------------------------------------
	public GameObject FindGameObject(string ObjectName)
	{
		try
		{
			// GameObject.Find returns null, rather than throwing, when no active object matches.
			return GameObject.Find(ObjectName);
		}
		catch (System.Exception Ex)
		{
			xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : " + Ex.Message, xHTMLColor.Red));
		}
		return null;
	}

	// <-- Find Component -------------------------------------------------------
	public Component FindComponent(string ObjectName, string CompoName)
	{
		try
		{
			// A missing object or component ends in the catch block and a null return.
			return GameObject.Find(ObjectName).GetComponent(CompoName);
		}
		catch (System.Exception Ex)
		{
			xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor("Exception : " + Ex.Message, xHTMLColor.Red));
		}
		return null;
	}

	public void Mapping(Component From, Component To)
    {
        // The work is left to xObject.Mapping.
        xObject.Mapping(From, To);
    }
}
}
