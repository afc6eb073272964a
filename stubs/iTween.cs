// Stand-in for iTween (outside tweening code): MoveTo moves the object to x,y,z over "time"
// seconds with easeOutExpo, a new call replacing the running one; PunchScale ends where it began,
// so it leaves the scale as it is. Only the members the scripts call.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutExpo }

    Vector3 from, to;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        Vector3 p = target.transform.position;
        tween.from = p;
        tween.to = new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
        tween.duration = Get(args, "time", 1f);
        tween.elapsed = 0;
        tween.running = true;
    }

    public static void PunchScale(GameObject target, Hashtable args) { }

    static float Get(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    bool running;

    void Update()
    {
        if (!running) return;
        elapsed += Time.deltaTime;
        float t = Math.Min(1f, elapsed / duration);
        float eased = t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
        transform.position = from + (to - from) * eased;
        if (t >= 1f) running = false;
    }
}
