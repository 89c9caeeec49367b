// Stand-in for NGUI: labels, sprites and alpha as plain behaviours, unscaled frame time, and the
// object under the pointer found by hit-testing the enabled BoxColliders.
using System;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;
}

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

public class UICamera : MonoBehaviour
{
    // The active object in front (lowest z) whose enabled box holds the pointer, else null.
    public static GameObject hoveredObject
    {
        get
        {
            UICamera ui = FindObjectsOfType<UICamera>().FirstOrDefault();
            if (ui == null)
            {
                return null;
            }

            Vector3 p = ui.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            return FindObjectsOfType<BoxCollider>()
                .Where(b => b.enabled && Math.Abs(p.x - b.transform.position.x) * 2f <= b.size.x && Math.Abs(p.y - b.transform.position.y) * 2f <= b.size.y)
                .OrderBy(b => b.transform.position.z)
                .Select(b => b.gameObject)
                .FirstOrDefault();
        }
    }
}
