/*
 * Mutable 3D vector for the box overlap test, with in-place normalization and dot products.
 */
using UnityEngine;

public class Vector {
    public float x;
    public float y;
    public float z;
    public float n;

    public Vector(float vx, float vy, float vz = 0) {
        x = vx;
        y = vy;
        z = vz;
    }

    public void Normalize() {
        // n stores the inverse length; a zero vector makes it infinite and the components NaN.
        n = 1 / Mathf.Sqrt(x * x + y * y + z * z);
        x *= n;
        y *= n;
        z *= n;
    }

    public float DotProduct(Vector v) {
        return x * v.x + y * v.y + z * v.z;
    }

    public static float DotProduct(Vector va, Vector vb) {
        return va.x * vb.x + va.y * vb.y + va.z * vb.z;
    }
}
