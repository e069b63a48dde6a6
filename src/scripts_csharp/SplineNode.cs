/*
 * Holds one spline control point (position, rotation, time and an ease in/out pair), built from
 * values or copied field by field from another node.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class SplineNode
{
    public Vector3 Point = default(Vector3);

    public Quaternion Rot = default(Quaternion);

    public float Time;

    public Vector2 EaseIO = default(Vector2);

    public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io)
    {
        Point = p;
        Rot = q;
        Time = t;
        EaseIO = io;
    }

    public SplineNode(SplineNode o)
    {
        Point = o.Point;
        Rot = o.Rot;
        Time = o.Time;
        EaseIO = o.EaseIO;
    }
}
