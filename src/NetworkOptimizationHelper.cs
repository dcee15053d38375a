using System;
using UnityEngine;

/// <summary>
/// Packs movement values into few bytes for event 1: velocity as three shorts in centimetres per
/// second, a direction as three signed bytes, a rotation as its smallest three components.
/// </summary>
public static class NetworkOptimizationHelper
{
    private const byte IdentityRotation = 4;

    public static byte[] CompressVelocity(Vector3 v)
    {
        byte[] bytes = new byte[6];
        for (int i = 0; i < 3; i++)
        {
            BitConverter.GetBytes((short)Mathf.Clamp(Mathf.RoundToInt(v[i] * 100f), short.MinValue, short.MaxValue)).CopyTo(bytes, i * 2);
        }
        return bytes;
    }

    public static Vector3 ConstructVelocity(byte[] bytes)
    {
        return new Vector3(BitConverter.ToInt16(bytes, 0), BitConverter.ToInt16(bytes, 2), BitConverter.ToInt16(bytes, 4)) / 100f;
    }

    public static byte[] CompressDirection(Vector3 dir)
    {
        dir = dir.normalized;
        return new byte[] { (byte)(sbyte)Mathf.RoundToInt(dir.x * 127f), (byte)(sbyte)Mathf.RoundToInt(dir.y * 127f), (byte)(sbyte)Mathf.RoundToInt(dir.z * 127f) };
    }

    public static Vector3 ConstructDirection(byte[] bytes)
    {
        return new Vector3((sbyte)bytes[0], (sbyte)bytes[1], (sbyte)bytes[2]).normalized;
    }

    /// <summary>
    /// Returns the index of the largest component (0 to 3), whose value is left out, or 4 for the
    /// identity, which needs no bytes.
    /// </summary>
    public static byte CompressQuaternion(Quaternion q, out byte[] bytes)
    {
        bytes = new byte[6];
        float[] c = { q.x, q.y, q.z, q.w };
        int largest = 0;
        for (int i = 1; i < 4; i++)
        {
            if (Mathf.Abs(c[i]) > Mathf.Abs(c[largest]))
            {
                largest = i;
            }
        }
        if (largest == 3 && Mathf.Abs(c[3]) > 0.99999f)
        {
            return IdentityRotation;
        }
        float sign = c[largest] < 0 ? -1f : 1f;
        for (int i = 0, n = 0; i < 4; i++)
        {
            if (i != largest)
            {
                BitConverter.GetBytes((short)Mathf.RoundToInt(c[i] * sign * short.MaxValue)).CopyTo(bytes, n++ * 2);
            }
        }
        return (byte)largest;
    }

    public static Quaternion ConstructQuaternion(byte rotType)
    {
        return Quaternion.identity;
    }

    public static Quaternion ConstructQuaternion(byte rotType, byte[] bytes)
    {
        float[] c = new float[4];
        float sum = 0f;
        for (int i = 0, n = 0; i < 4; i++)
        {
            if (i != rotType)
            {
                c[i] = BitConverter.ToInt16(bytes, n++ * 2) / (float)short.MaxValue;
                sum += c[i] * c[i];
            }
        }
        c[rotType] = Mathf.Sqrt(Mathf.Max(0f, 1f - sum));
        return new Quaternion(c[0], c[1], c[2], c[3]);
    }
}
