using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Velvero;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    /// <summary>What the action steps in ActionTests reach by reflection.</summary>
    public class ActionProbe : MonoBehaviour
    {
        /// <summary>
        /// Score is written directly by a field step. Go and Ready are read by the goto and wait
        /// steps. Calls records every method call in order, so tests compare whole sequences.
        /// </summary>
        public int Score;
        public bool Go, Ready;
        public List<string> Calls = new List<string>();
        /// <summary>
        /// Returns its sum so a later step can link to it: in the click test, Add(2,3) gives 5,
        /// which Twice then receives.
        /// </summary>
        public int Add(int A, int B) { Calls.Add("Add(" + A + "," + B + ")"); return A + B; }
        public int Twice(int Value) { Calls.Add("Twice(" + Value + ")"); return Value * 2; }
        public void Mark(string Text) { Calls.Add(Text); }
    }

    public class ActionTests
    {
        ActionProbe Probe;

        /// <summary>
        /// Builds a fresh scene for one test. The managers' object comes first, then the probe
        /// object, whose ActionProbe is kept in Probe for the assertions.
        /// </summary>
        GameObject Scene()
        {
            new GameObject("Managers", typeof(xActionManager), typeof(xInputManager));
            var go = new GameObject("Probe");
            Probe = go.AddComponent<ActionProbe>();
            return go;
        }

        // A step as the editor makes it: member picked by its listed name, values stored per parameter.
        static xActionParam Param(GameObject Target, string Compo, string Member, float Delay, params object[] Values)
        {
            // Member names take the form "Component/Member/(ParamTypes)" for methods and
            // "Component/Member" for fields, as in "ActionProbe/Score". Values are stored per
            // parameter index after Initialize.
            var p = new xActionParam { Target = Target, ComponentName = Compo, MemberName = Member, Delay = Delay };
            p.Initialize();
            for (int i = 0; i < Values.Length; i++)
                p[i] = Values[i];
            return p;
        }

        /// <summary>
        /// Spawn, from TestSupport, applies the callback to the new action. Steps keep the order
        /// given here, which is the order the tests expect them to run in.
        /// </summary>
        static xAction Action(string Name, xAction.eType Type, float Cycle, params xActionParam[] Steps) =>
            Spawn<xAction>(Name, action =>
            {
                action.Type = Type;
                action.Cycle = Cycle;
                action.Params.AddRange(Steps);
            });

        [Fact]
        public void ClickRunsStepsInOrderAfterTheirDelays()
        {
            // The engine is one per process, so each test begins with Reset to drop the objects
            // and logs of earlier tests.
            EngineHost.Reset();
            var probe = Scene();
            var twice = Param(probe, "ActionProbe", "ActionProbe/Twice/(Int32)", 0.5f, 0);
            // Links Twice's first parameter to step 1, the Add step, so it receives 5 rather than
            // its stored 0.
            twice.Link[0] = 1;
            var button = Action("Button", xAction.eType.OnClick, 1f,
                Param(probe, "ActionProbe", "ActionProbe/Score", 0f, 7),
                Param(probe, "ActionProbe", "ActionProbe/Add/(Int32,Int32)", 0.5f, 2, 3),
                twice).gameObject;

            // xActionTrigger's path: SendMessage("OnClick") on the clicked object.
            xInputManager.I.Active = false;
            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            EngineHost.RunFor(2f);
            // With xInputManager.I.Active false the click does nothing, even after two seconds.
            Assert.Equal(0, Probe.Score);
            Assert.Empty(Probe.Calls);

            xInputManager.I.Active = true;
            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            EngineHost.Step();
            Assert.Equal(7, Probe.Score);
            Assert.Empty(Probe.Calls);
            // Each delay counts from the previous step. Add is due 0.5 s after the click, so it
            // has not run at about 0.42 s but has by 0.62 s. Twice is due 0.5 s after Add, so it
            // has run by about 1.12 s.
            EngineHost.RunFor(0.4f);
            Assert.Empty(Probe.Calls);
            EngineHost.RunFor(0.2f);
            Assert.Equal(new[] { "Add(2,3)" }, Probe.Calls);
            EngineHost.RunFor(0.5f);
            Assert.Equal(new[] { "Add(2,3)", "Twice(5)" }, Probe.Calls);

            // Each executed step writes one "ACTION :" line. A field write reads
            // "Object/Component/Member=value", and a call lists its arguments in braces and its
            // result after ⇒.
            var lines = EngineHost.Logs.Where(l => l.Contains("ACTION :")).ToArray();
            Assert.Equal(3, lines.Length);
            Assert.Contains("Probe/ActionProbe/Score=7", lines[0]);
            Assert.Contains("Probe/ActionProbe/Add( {2,3} ) ⇒ 5", lines[1]);
            Assert.Contains("Probe/ActionProbe/Twice( {5} ) ⇒ 10", lines[2]);
        }

        [Fact]
        public void GotoAndWaitStepsFollowTheirConditions()
        {
            EngineHost.Reset();
            var probe = Scene();
            var flow = Action("Flow", xAction.eType.OnClick, 1f);
            var self = flow.gameObject;
            // Steps: 0 is the goto on Go, 1 marks "skipped", 2 waits on Ready with a 0.25 s
            // recheck, and 3 marks "done".
            flow.Params.Add(Param(self, "xAction", "xAction/GotoIfTrue/(GameObject,String,String,Int32)", 0f, probe, "ActionProbe", "Go", 1));
            flow.Params.Add(Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "skipped"));
            flow.Params.Add(Param(self, "xAction", "xAction/WaitIfFalse/(GameObject,String,String,Single)", 0f, probe, "ActionProbe", "Ready", 0.25f));
            flow.Params.Add(Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "done"));

            self.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            EngineHost.RunFor(0.5f);
            // While Go is false the flow gets no further: after 0.5 s neither Mark step has run.
            Assert.Empty(Probe.Calls);

            // The goto to index 1 goes on at step 2, which holds while Ready is false.
            Probe.Go = true;
            EngineHost.RunFor(0.5f);
            Assert.Empty(Probe.Calls);

            Probe.Ready = true;
            EngineHost.RunFor(0.5f);
            // Only "done" appears; "skipped" never runs, because the goto jumped past step 1.
            Assert.Equal(new[] { "done" }, Probe.Calls);

            // A wait step on a misspelt member fails: its action goes on, and later actions run.
            var broken = Action("Broken", xAction.eType.OnClick, 1f);
            broken.Params.Add(Param(broken.gameObject, "xAction", "xAction/WaitIfFalse/(GameObject,String,String,Single)", 0f, probe, "ActionProbe", "Redy", 0.25f));
            broken.Params.Add(Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "went on"));
            broken.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // Created after the broken action was clicked, yet its OnStart step runs in the same
            // 0.5 s, after "went on".
            Action("Later", xAction.eType.OnStart, 1f, Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "later"));
            EngineHost.RunFor(0.5f);
            Assert.Equal(new[] { "done", "went on", "later" }, Probe.Calls);

            // A step that throws in the manager (no member picked) ends its action; later actions still run.
            Action("Empty", xAction.eType.OnStart, 1f, new xActionParam());
            Action("After", xAction.eType.OnStart, 1f, Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "after"));
            EngineHost.RunFor(0.5f);
            Assert.Equal(new[] { "done", "went on", "later", "after" }, Probe.Calls);
        }

        [Fact]
        public void StepsFindTheirComponentByIndexAndConvertLinkedValues()
        {
            EngineHost.Reset();
            var probe = Scene();
            probe.AddComponent<Collider>();
            var other = probe.AddComponent<ActionProbe>();
            var second = Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "second");
            // Index 1 sends this Mark to the second ActionProbe on the object, other, instead of
            // Probe.
            second.ComponentNameIndex = 1;
            // A text parameter with no stored text takes the linked sum as text.
            var text = Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f);
            text.Link[0] = 0;
            Action("Start", xAction.eType.OnStart, 1f, Param(probe, "ActionProbe", "ActionProbe/Add/(Int32,Int32)", 0f, 2, 3), text, second);
            // Two frames are enough for all three zero-delay steps: Probe gets the Add call and
            // the linked "5", and other gets "second".
            EngineHost.Step(2);
            Assert.Equal(new[] { "Add(2,3)", "5" }, Probe.Calls);
            Assert.Equal(new[] { "second" }, other.Calls);
        }

        [Fact]
        public void ObjectParameterGetsItsStoredText()
        {
            EngineHost.Reset();
            var probe = Scene();
            var set = Action("Set", xAction.eType.OnStart, 1f);
            // Score is an int but the stored value is the text "7". The test expects SetValue to
            // convert it to the field's type.
            set.Params.Add(Param(set.gameObject, "xAction", "xAction/SetValue/(GameObject,String,String,Object)", 0f, probe, "ActionProbe", "Score", "7"));
            EngineHost.Step(2);
            Assert.Equal(7, Probe.Score);
        }

        [Fact]
        public void EnableTimerAndDestroyActionsRun()
        {
            EngineHost.Reset();
            var probe = Scene();
            Action("Popup", xAction.eType.OnEnable, 1f, Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "shown"));
            // An OnEnable action runs once as soon as it is created and enabled.
            EngineHost.Step(2);
            Assert.Equal(new[] { "shown" }, Probe.Calls);
            // Calling EnableAction by name runs Popup's steps again, giving a second "shown".
            xActionManager.I.EnableAction("Popup");
            EngineHost.Step(2);
            Assert.Equal(new[] { "shown", "shown" }, Probe.Calls);

            Probe.Calls.Clear();
            Action("Timer", xAction.eType.OnTimer, 0.5f, Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "tick"));
            // With a 0.5 s cycle the timer fires at 0.5, 1.0 and 1.5 s: nothing by 0.45 s, then
            // three ticks by 1.6 s.
            EngineHost.RunFor(0.45f);
            Assert.Empty(Probe.Calls);
            EngineHost.RunFor(1.15f);
            Assert.Equal(new[] { "tick", "tick", "tick" }, Probe.Calls);

            Probe.Calls.Clear();
            var bye = Action("Bye", xAction.eType.OnDestroy, 1f, Param(probe, "ActionProbe", "ActionProbe/Mark/(String)", 0f, "bye"));
            // Object.Destroy takes effect at the end of a frame, so the OnDestroy step is only
            // seen after stepping.
            Object.Destroy(bye.gameObject);
            EngineHost.Step(2);
            Assert.Equal(new[] { "bye" }, Probe.Calls);
        }
    }
}
