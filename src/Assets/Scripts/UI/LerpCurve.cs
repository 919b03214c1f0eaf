/*
 * Holds a min and max bounded by limits given to the constructor, plus a curve that reshapes t
 * before Lerp interpolates between them; the default curve is the straight line from (0,0) to
 * (1,1).
 */
using System;
using UnityEngine;

[Serializable]
public class LerpCurve
{
    public float min;
    public float max;

    private readonly float minLimit;
    private readonly float maxLimit;

    public AnimationCurve curve = new AnimationCurve(new[] { new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0) });

    public LerpCurve(float minValue, float maxValue)
    {
        minLimit = minValue;
        maxLimit = maxValue;
    }

    public void OnValidate()
    {
        // Clamps in this order: with limits 0 to 10, min 12 and max 5 end as 10 and 10.
        if (max < min) max = min;

        if (min < minLimit) min = minLimit;

        if (max > maxLimit) max = maxLimit;

        if (max < minLimit) max = minLimit;

        if (min > maxLimit) min = maxLimit;

        // Moves any key outside the unit square onto its edge, keeping only its time and value,
        // then restarts the scan.
        for (int i = 0; i < curve.keys.Length; i++)
        {
            if (curve.keys[i].time < 0)
            {
                curve.MoveKey(i, new Keyframe(0, curve.keys[i].value));
                i = 0;
            }

            if (curve.keys[i].time > 1)
            {
                curve.MoveKey(i, new Keyframe(1, curve.keys[i].value));
                i = 0;
            }

            if (curve.keys[i].value < 0)
            {
                curve.MoveKey(i, new Keyframe(curve.keys[i].time, 0));
                i = 0;
            }

            if (curve.keys[i].value > 1)
            {
                curve.MoveKey(i, new Keyframe(curve.keys[i].time, 1));
                i = 0;
            }
        }
    }


    public float Lerp(float t)
    {
        if (float.IsNaN(t)) return max;
        // For example, min 2, max 6 and a curve value of 0.5 give 4.
        return Mathf.Lerp(min, max, curve.Evaluate(t));
    }
}
