using System;
using System.Collections;
using System.Collections.Generic;
using Valteren.Util;
using UnityEngine;
using VELVOTEC_RUNNER;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Includes util functions	designed specifically for this project.
/// </summary>
public static partial class GameHelperTycoon
{
    public static Coroutine wait_to_call(this MonoBehaviour script, Action action, float delay = 0, bool end_of_frame = false)
    {
        if (!script.gameObject.activeInHierarchy)
        {
            return null;
        }

        return script.StartCoroutine(wait_time_coroutine(action, delay, end_of_frame));
    }

    private static IEnumerator wait_time_coroutine(Action action, float delay, bool end_of_frame)
    {
        if (delay > 0)
        {
            if (delay.approximately(0.1f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_DECISECOND;
            }
            else if (delay.approximately(0.5f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_HALF_SECOND;
            }
            else if (delay.approximately(1.0f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_SECOND;
            }
            else if (delay.approximately(2.0f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_SECONDS_02;
            }
            else if (delay.approximately(3.0f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_SECONDS_03;
            }
            else if (delay.approximately(4.0f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_SECONDS_04;
            }
            else if (delay.approximately(5.0f, WAIT_TOLERANCE))
            {
                yield return WAIT_FOR_SECONDS_05;
            }
            else
            {
                yield return new WaitForSeconds(delay);
            }
        }
        else
        {
            yield return null;
        }

        if (end_of_frame)
        {
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;
        }

        action.Invoke();
    }

    private static float WAIT_TOLERANCE = 0.01f;

    public static Coroutine wait_x_frames(this MonoBehaviour script, Action action, int frame_count, bool end_of_frame = false)
    {
        if (!script.gameObject.activeInHierarchy)
        {
            return null;
        }

        return script.StartCoroutine(wait_x_frames_coroutine(action, frame_count, end_of_frame));
    }

    private static IEnumerator wait_x_frames_coroutine(Action action, int frame_count, bool end_of_frame)
    {
        for (int i = 0; i < frame_count; ++i)
        {
            yield return null;
        }

        if (end_of_frame)
        {
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;
        }

        action.Invoke();
    }
}
