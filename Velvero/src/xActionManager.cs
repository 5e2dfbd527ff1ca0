using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Velvero
{
    /// <summary>
    /// Runs queued actions one at a time. Update starts the next only after IsRunning has been
    /// cleared.
    /// </summary>
    public class xActionManager : xMonoBehaviour
    {
        private Dictionary<string, xAction> EnableActions = new Dictionary<string, xAction>();
        private Queue<xAction> RunQueue = new Queue<xAction>();
        /// <summary>
        /// Only the first instance to run Awake becomes I, and later ones leave it unchanged.
        /// </summary>
        public static xActionManager I;
        private bool IsRunning = false;

        /// <summary>
        /// Only OnEnable actions are stored, keyed by object name. A later action with the same
        /// name replaces the earlier one.
        /// </summary>
        public void RegisterEnableAction(xAction Action)
        {
            if (Action.Type == xAction.eType.OnEnable)
                EnableActions[Action.name] = Action;
        }

        public void UnregisterEnableAction(xAction Action)
        {
            if (Action.Type == xAction.eType.OnEnable)
                EnableActions.Remove(Action.name);
        }

        public xAction GetEnableAction(string ObjectName)
        {
            xAction Action = null;
            if (EnableActions.TryGetValue(ObjectName, out Action))
                return Action;

            xDebug.Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(string.Format("EnableAction( {0} )=>null", ObjectName), xHTMLColor.Red));
            return null;
        }

        public void EnableAction(string ObjectName)
        {
            xAction Action = GetEnableAction(ObjectName);
            if (Action == null)
                return;

            Action.enabled = true;
        }

        public void Run(xAction Action)
        {
            RunQueue.Enqueue(Action);
        }

        protected override void Awake()
        {
            base.Awake();
            if (I == null)
                I = this;
        }

        public void Update()
        {
            if (IsRunning)
                return;

            try
            {
                if (RunQueue.Count > 0)
                {
                    xAction Action = RunQueue.Dequeue();
                    // A destroyed OnDestroy action still runs its steps; only a missing one is an error.
                    if (Action is null)
                        throw new Exception("xActionManager.Update().Queue.Dequeue()==null");

                    IsRunning = true;
                    StartCoroutine(OnAction(Action));
                }
            }
            catch (Exception e)
            {
                // Clears the flag so the next frame can dequeue again, then rethrows so the error
                // still reaches Unity.
                IsRunning = false;
                Log(xDebug.eLogLevel.Release, xUnityTag.FontColor(e.Message, xHTMLColor.Red));
                throw e;
            }
        }

        /// <summary>
        /// Walks Params in order, waiting Delay seconds before each step when Delay is positive.
        /// </summary>
        private IEnumerator OnAction(xAction Action)
        {
            // The finally lets Update start the next queued action, also when a step throws.
            try
            {
                for (int i = 0; i < Action.Params.Count; ++i)
                {
                    xActionParam Param = Action.Params[i];

                    if (Param.Delay > 0.0f)
                        yield return new WaitForSeconds(Param.Delay);

                    // A goto/wait step whose call failed leaves Return null; the action goes on to the next.
                    // GotoIfTrue re-runs the step every frame until Return is true. It then sets i to
                    // Int32s[3], and after the loop's ++i the next step is Int32s[3]+1. Example:
                    // Int32s[3]=4 continues at step 5.
                    if (Param.MemberName.StartsWith("xAction/GotoIfTrue/"))
                    {
                        while (true)
                        {
                            Param.OnAction(Action);
                            if (!(Param.Return is bool))
                                break;
                            if ((bool)Param.Return)
                            {
                                i = Param.Int32s[3];
                                break;
                            }

                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else if (Param.MemberName.StartsWith("xAction/GotoIfFalse/"))
                    {
                        // GotoIfFalse makes the same jump once Return becomes false.
                        while (true)
                        {
                            Param.OnAction(Action);
                            if (!(Param.Return is bool))
                                break;
                            if (!(bool)Param.Return)
                            {
                                i = Param.Int32s[3];
                                break;
                            }

                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else if (Param.MemberName.StartsWith("xAction/WaitIfTrue/"))
                    {
                        // WaitIfTrue repeats the step every Singles[3] seconds while Return stays
                        // true, then moves to the next step.
                        while (true)
                        {
                            Param.OnAction(Action);
                            if (!(Param.Return is true))
                                break;

                            yield return new WaitForSeconds(Param.Singles[3]);
                        }
                    }
                    else if (Param.MemberName.StartsWith("xAction/WaitIfFalse/"))
                    {
                        // WaitIfFalse repeats while Return stays false.
                        while (true)
                        {
                            Param.OnAction(Action);
                            if (!(Param.Return is false))
                                break;

                            yield return new WaitForSeconds(Param.Singles[3]);
                        }
                    }
                    else
                    {
                        Param.OnAction(Action);
                    }
                }
            }
            finally
            {
                IsRunning = false;
            }
        }
    }
}
