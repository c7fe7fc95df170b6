/*
 * Describes a rotated rectangle by position, full size and angle in degrees; GetVX and GetVY
 * return its half-axes, which Utility's rotated-box HitTest uses with position as the centre.
 */
using UnityEngine;

public class BoundingBox {
    public Vector2 position;
    public Vector2 size;
    public float angle;

    public BoundingBox(float px, float py, float sw, float sh, float a) {
        position = new Vector2(px, py);
        size = new Vector2(sw, sh);
        angle = a;
    }

    public Vector GetVX() {
        float vw = (size.x / 2);
        // Sqrt(vw * vw) is the absolute value of vw; e.g. width 4 at 0 degrees gives (2, 0).
        float sub = Mathf.Sqrt(vw * vw);
        float cos = Mathf.Cos(angle * Mathf.PI / 180) * sub;
        float sin = Mathf.Sin(angle * Mathf.PI / 180) * sub;
        return new Vector(cos, sin, 0);
    }

    public Vector GetVY() {
        float vh = (size.y / 2);
        float sub = Mathf.Sqrt(vh * vh);
        float sin = Mathf.Sin(angle * Mathf.PI / 180) * sub;
        float cos = Mathf.Cos(angle * Mathf.PI / 180) * sub;
        return new Vector(-sin, cos, 0);
    }
}
