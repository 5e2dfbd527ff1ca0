/*
 * Produces flashing ease curves by splitting the duration into amplitude steps: odd-numbered steps
 * run from 0 to 1 and even ones run back from 1 to 0. Each step is shaped as linear, quadratic in,
 * quadratic out or quadratic in-out. All four public methods share the same step arithmetic and
 * then pass the step's value to WeightedEase, which blends it by step position according to period
 * and caps it at 1.
 */
using UnityEngine;
using System;

namespace Velvero
{
    public static class xTweenEaseFlash
    {
        public static float Ease(float time, float duration, float amplitude, float period)
        {
            // calculate step duration
            float stepDuration    = duration / amplitude;
            // Steps are numbered from 1; for duration 1 and amplitude 2, time 0.75 lands in step 2
            // with a step duration of 0.5.
            int stepIndex         = Mathf.CeilToInt(time / duration * amplitude);
            // adjust time by step
            time                 -= stepDuration * (stepIndex - 1);
            // reverse per step
            float dir             = (stepIndex % 2 != 0) ? 1 : -1;
            // Even steps count from minus one step up to zero, so the value falls. Tracing time
            // 0.75: 0.25 minus 0.5 gives -0.25, which times -1 and divided by 0.5 yields 0.5; at
            // time 1 the value reaches 0.
            if (dir < 0) time    -= stepDuration;
            float res             = (time * dir / stepDuration);
            // weighted result
            return WeightedEase(amplitude, period, stepIndex, stepDuration, dir, res);
        }

        public static float EaseIn(float time, float duration, float amplitude, float period)
        {
            // calculate step duration
            float stepDuration    = duration / amplitude;
            int stepIndex         = Mathf.CeilToInt(time / duration * amplitude);
            // adjust time by step
            time                 -= stepDuration * (stepIndex - 1);
            // reverse per step
            float dir             = (stepIndex % 2 != 0) ? 1 : -1;
            if (dir < 0) time    -= stepDuration;
            // Quad.EaseIn
            time                 *= dir;
            time                  = (time /= stepDuration);
            float res             = (time * time);
            // weighted result
            return WeightedEase(amplitude, period, stepIndex, stepDuration, dir, res);
        }

        public static float EaseOut(float time, float duration, float amplitude, float period)
        {
            // calculate step duration
            float stepDuration    = duration / amplitude;
            int stepIndex         = Mathf.CeilToInt(time / duration * amplitude);
            // adjust time by step
            time                 -= stepDuration * (stepIndex - 1);
            // reverse per step
            float dir             = (stepIndex % 2 != 0) ? 1 : -1;
            if (dir < 0) time    -= stepDuration;
            // Quad.EaseOut
            time                 *= dir;
            time                  = (time /= stepDuration);
            float res             = - time * (time - 2);
            // weighted result
            return WeightedEase(amplitude, period, stepIndex, stepDuration, dir, res);
        }

        public static float EaseInOut(float time, float duration, float amplitude, float period)
        {
            // calculate step duration
            float stepDuration    = duration / amplitude;
            int stepIndex         = Mathf.CeilToInt(time / duration * amplitude);
            // adjust time by step
            time                 -= stepDuration * (stepIndex - 1);
            // reverse per step
            float dir             = (stepIndex % 2 != 0) ? 1 : -1;
            if (dir < 0) time    -= stepDuration;
            // Quad.EaseInOut
            time                 *= dir;
            float res;
            // Time is measured in half steps here, so the first half of each step accelerates and
            // the second half decelerates.
            if ((time = time / (stepDuration* 0.5f)) < 1)
                res = 0.5f * time * time;
            else
                res = -0.5f * ((--time) * (time - 2) - 1);
            // weighted result
            return WeightedEase(amplitude, period, stepIndex, stepDuration, dir, res);
        }

        // Local methods:
        private static float WeightedEase(float amplitude, float period, int stepIndex, float stepDuration, float dir, float res)
        {
            float resMin          = 0;
            // calculate result
            float weightedDelta   = 0;
            // The step index is bumped on forward steps when the integer amplitude is even, and on
            // backward steps when it is odd.
            if(dir > 0 && (int)amplitude % 2 == 0 || dir < 0 && (int)amplitude % 2 != 0)
                stepIndex         += 1;
            if (period > 0) { // Start weaker, end stronger
                float intAmplitude    = (float)Math.Truncate(amplitude);
                weightedDelta         = amplitude - intAmplitude;
                if (intAmplitude % 2 > 0) weightedDelta = 1 - weightedDelta;
                weightedDelta         = weightedDelta * stepIndex / amplitude;
                resMin                = res * (amplitude - stepIndex) / amplitude;
            } else if (period < 0) { // Start stronger, end weaker
                // A negative period gives no fractional offset and uses its absolute value as the
                // blend factor; for amplitude 3 and period -1, step 1 keeps stepIndex 1 and
                // returns a third of the raw value.
                period                = -period;
                weightedDelta         = 0;
                resMin                = res * stepIndex / amplitude;
            }
            // With period 0, resMin and weightedDelta both stay 0 and the blend factor is 0, so
            // the raw step value is returned unchanged.
            float resDelta      = (resMin - res);
            res                += resDelta * period + weightedDelta;
            // Only the upper bound is clamped; no lower limit is applied.
            if (res > 1) res = 1;
            return res;
        }
    }
}
