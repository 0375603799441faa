// Stand-in for the LeanTween tweening library: linear moves of a GameObject's position in game
// time, ping-pong loops, completion callbacks and cancelling. One hidden updater object drives them
// and survives scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    private static int nextID;

    internal GameObject target;
    internal Vector3 from, to;
    internal float duration, elapsed;
    internal bool pingPong;
    internal Action onComplete;

    public int uniqueId { get; } = ++nextID;

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTween updater;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        if (updater == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            updater = go.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { target = gameObject, from = gameObject.transform.position, to = to, duration = time };
        tweens.Add(tween);
        return tween;
    }

    public static void cancel(int uniqueId) { tweens.RemoveAll(t => t.uniqueId == uniqueId); }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject)); }

    private void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(tween.elapsed / tween.duration);
            if (tween.pingPong)
            {
                float cycle = tween.elapsed / tween.duration % 2;
                t = cycle <= 1 ? cycle : 2 - cycle;
            }
            tween.target.transform.position = Vector3.Lerp(tween.from, tween.to, t);
            if (!tween.pingPong && t >= 1 && tweens.Remove(tween))
                tween.onComplete?.Invoke();
        }
    }
}
