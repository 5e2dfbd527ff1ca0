/*
 * Drives the tween components through EngineHost's simulated frames and checks positions, colors
 * and float values at set points of each tween. Each test resets the host, builds a scene with an
 * xTweenManager and steps time in exact 0.125-second frames. Half- and full-duration checkpoints
 * therefore land on whole frames, so values can be compared exactly instead of with a tolerance.
 * The manager's TweenFloat and TweenVector3 calls are covered too, including reuse of the owner's
 * tween component, Back and the Flash ease.
 */
using System.Linq;
using UnityEngine;
using Velvero;
using Xunit;
using static Velvero.Tests.TestSupport;

namespace Velvero.Tests
{
    public class TweenTests
    {
        // A scene with the tween manager, and time steps exact in binary (8 frames a second).
        static void Scene()
        {
            EngineHost.DeltaTime = 0.125f;
            new GameObject("Tweens").AddComponent<xTweenManager>();
        }

        /// <summary>
        /// Steps until Condition turns false, capped at 1000 frames (125 simulated seconds), so a
        /// tween that never ends fails the next assert instead of hanging the run.
        /// </summary>
        static void StepWhile(System.Func<bool> Condition)
        {
            for (int i = 0; i < 1000 && Condition(); i++)
                EngineHost.Step();
        }

        [Fact]
        public void TransformMoveReachesItsTargetLinearlyAndStops()
        {
            EngineHost.Reset();
            Scene();
            var go = Spawn<xTweenTransformMove>("Mover", move =>
            {
                move.transform.position = new Vector3(1f, 0f, 0f);
                move.targetVector = new Vector3(0f, 2f, 0f);
                move.duration = 1f;
            }).gameObject;

            EngineHost.Step();
            var tween = go.GetComponent<xTweenVector3>();
            Assert.True(tween.isPlay);
            // Four frames of 0.125 reach exactly 0.5, half the 1-second duration; linear from y 0
            // to 2 gives y = 1.
            StepWhile(() => tween.time < 0.5f);
            Assert.Equal(0.5f, tween.time);
            Assert.Equal(1f, go.transform.position.y);

            // The final position (1, 2, 0) is the start (1, 0, 0) plus targetVector (0, 2, 0).
            // Five more frames leave y at 2, so the tween stays stopped at its end.
            StepWhile(() => tween.isPlay);
            Assert.Equal(1f, go.transform.position.x);
            Assert.Equal(2f, go.transform.position.y);
            EngineHost.Step(5);
            Assert.Equal(2f, go.transform.position.y);
        }

        [Fact]
        public void SpriteColorTweensToAbsoluteAndRelativeTargets()
        {
            EngineHost.Reset();
            Scene();
            // The object stays inactive until valueType, duration and both targets are set, so the
            // component is enabled with its final settings; the renderer it colors sits on a
            // child.
            SpriteRenderer Make(xValueType type)
            {
                var go = new GameObject(type.ToString());
                go.SetActive(false);
                var child = new GameObject("Sprite");
                child.transform.SetParent(go.transform, false);
                var renderer = child.AddComponent<SpriteRenderer>();
                renderer.color = new Color(1f, 1f, 1f, 1f);
                var tween = go.AddComponent<xTweenSpriteColor>();
                tween.valueType = type;
                tween.duration = 0.5f;
                tween.targetColor = new Color(0f, 0.5f, 0f, 1f);
                tween.targetRelativeColor = new Vector4(-0.25f, 0f, 0.5f, -1f);
                go.SetActive(true);
                return renderer;
            }
            var absolute = Make(xValueType.absolute);
            var relative = Make(xValueType.relative);

            // 0.25 s is half of the 0.5 s duration, so green must lie strictly between its start 1
            // and target 0.5.
            EngineHost.RunFor(0.25f);
            Assert.InRange(absolute.color.g, 0.51f, 0.99f);
            EngineHost.RunFor(1f);
            Assert.Equal(new Color(0f, 0.5f, 0f, 1f), absolute.color);
            // Relative adds targetRelativeColor to the white start: red 1 - 0.25 = 0.75, green 1,
            // alpha 1 - 1 = 0, while blue 1 + 0.5 ends at 1, held within the 0..1 range.
            Assert.Equal(new Color(0.75f, 1f, 1f, 0f), relative.color);
        }

        [Fact]
        public void ManagerTweenFloatEasesReportsPlayAndGoesBack()
        {
            EngineHost.Reset();
            Scene();
            var owner = new GameObject("Owner").transform;
            float value = 0f;
            // InQuad from 0 to 4 over 1 s: at half time 0.5² = 0.25 of the way, so value is 1.
            // IsPlay is asked with the owner's instance id.
            xTweenManager.I.TweenFloat(owner, () => value, v => value = v, xTweenEase.Type.InQuad, 4f, 1f);
            var tween = owner.GetComponent<xTweenFloat>();
            Assert.True(xTweenManager.I.IsPlay(owner.GetInstanceID()));
            StepWhile(() => tween.time < 0.5f);
            Assert.Equal(1f, value);
            StepWhile(() => tween.isPlay);
            Assert.Equal(4f, value);
            Assert.False(xTweenManager.I.IsPlay(owner.GetInstanceID()));

            // Flash with amplitude 2: up to the target by half time, back to the start at the end.
            value = 0f;
            xTweenManager.I.TweenFloat(owner, () => value, v => value = v, xTweenEase.Type.Flash, 1f, 1f, 2f, 0f);
            // A second TweenFloat on the same owner reuses its existing xTweenFloat.
            Assert.Same(tween, owner.GetComponent<xTweenFloat>());
            StepWhile(() => tween.time < 0.5f);
            Assert.Equal(1f, value);
            StepWhile(() => tween.isPlay);
            Assert.Equal(0f, value);

            // A negative period starts stronger, ends weaker: amplitude 4 and period -0.5 make the first peak 3/4.
            xTweenManager.I.TweenFloat(owner, () => value, v => value = v, xTweenEase.Type.Flash, 1f, 1f, 4f, -0.5f);
            StepWhile(() => tween.time < 0.25f);
            Assert.Equal(0.75f, value);

            value = 3f;
            // Linear from 3 to 5: two frames move value above 3, then Back restores 3 at once and
            // stops the tween, so later frames leave it there.
            xTweenManager.I.TweenFloat(owner, () => value, v => value = v, xTweenEase.Type.Linear, 5f, 1f);
            EngineHost.Step(2);
            Assert.True(value > 3f);
            tween.Back();
            Assert.Equal(3f, value);
            Assert.False(xTweenManager.I.IsPlay(owner.GetInstanceID()));
            EngineHost.Step(2);
            Assert.Equal(3f, value);

            // The same owner tweened as a Vector3 gets a tween of its own; its float tween is kept for later calls.
            xTweenManager.I.TweenVector3(owner, () => owner.position, v => owner.position = v, xTweenEase.Type.Linear, new Vector3(0f, 2f, 0f), 0.5f);
            StepWhile(() => xTweenManager.I.IsPlay(owner.GetInstanceID()));
            Assert.Equal(new Vector3(0f, 2f, 0f), owner.position);
            xTweenManager.I.TweenFloat(owner, () => value, v => value = v, xTweenEase.Type.Linear, 5f, 0.5f);
            Assert.Same(tween, owner.gameObject.GetComponents<xTweenFloat>().Single());
        }
    }
}
