// Stand-in for iTween, the tween library: only the members this project calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutCubic }

    float fromX, toX, time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Puts the object at the given local x at once, then eases it back to where it stood.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.toX = target.transform.localPosition.x;
        tween.fromX = Convert.ToSingle(args["x"]);
        tween.time = Convert.ToSingle(args["time"]);
        tween.SetX(tween.fromX);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float left = 1 - Mathf.Min(elapsed / time, 1);
        SetX(toX + (fromX - toX) * left * left * left);
        if (left == 0) Destroy(this);
    }

    void SetX(float x)
    {
        transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
    }
}
