// Stand-in for NGUI, the UI widget library: only the members this project calls. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public float fillAmount = 1;
}

public class UITexture : UIWidget
{
    public Color color;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UIScrollView : MonoBehaviour { }

/// <summary>Moves its object from `from` to `to` over `duration` seconds while enabled.</summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1;
    float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0;
        transform.localPosition = from;
    }

    void Update()
    {
        elapsed = Mathf.Min(elapsed + Time.deltaTime, duration);
        float t = elapsed / duration;
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
    }
}
