/*
 * Restricts this UI Image's raycast hits to the shape of the PolygonCollider2D on the same object,
 * so pointer events register only inside that polygon. Awake caches the collider, and each hit
 * test converts the screen point to world space through the event camera and asks the collider for
 * an overlap. ContainsPoint gives the same kind of answer from a raw point array using even-odd
 * crossings.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PolygonCollider2D))]
public class CustomButtonArea : UnityEngine.UI.Image
{
    PolygonCollider2D mCollider;

    protected override void Awake()
    {
        mCollider = GetComponent<PolygonCollider2D>();
    }
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        bool r = mCollider.OverlapPoint(eventCamera.ScreenToWorldPoint(sp));
        print(name + "...................................................................................................................." + r);
        return r;
    }
    bool ContainsPoint(Vector2[] polyPoints, Vector2 p)
    {
        var j = polyPoints.Length - 1;
        var inside = false;
        var inside_index = 0;

        // j trails i, so each pass tests the edge from polyPoints[j] to polyPoints[i], and the
        // first pass covers the closing edge from the last point to the first.
        for (int i = 0, e = polyPoints.Length; i < e; j = i++)
        {
            var ip = polyPoints[i];
            var jp = polyPoints[j];
            // The edge must straddle p.y, which also guarantees jp.y differs from ip.y, so the
            // division below never divides by zero.
            if ((ip.y <= p.y && jp.y > p.y) || (ip.y > p.y && jp.y <= p.y))
            {
                if (p.x < ip.x + ((p.y - ip.y) / (jp.y - ip.y)) * (jp.x - ip.x))
                    inside_index++;
            }
        }

        // An odd count of crossings to the right means inside. For the square
        // (0,0),(1,0),(1,1),(0,1) and p (0.5,0.5), only the edge at x 1 lies right of p, giving a
        // count of 1.
        inside = (inside_index & 1) == 1;
        
        print(name + "......................................................................" + inside);
        return inside;
    }
}
