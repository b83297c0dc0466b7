/*
 * Serializable bundle of camera height, damping, distance and look offset.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CameraAttribute
{
    public float height;
    public float heightDamping;
    public float distance;
    public Vector3 lookRelativePosition;
}
