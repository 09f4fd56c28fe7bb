/*
 * Provides serializable copies of Unity's Vector3 and Quaternion. Implicit conversions in both
 * directions let save classes such as ObjectType take Unity values directly and hand them back.
 */
using UnityEngine;

[System.Serializable]
public struct SerializableVector3
{
    public float x;
    public float y;
    public float z;
    public SerializableVector3(float rX, float rY, float rZ)
    {
        this.x = rX;
        this.y = rY;
        this.z = rZ;
    }
    public override string ToString()
    {
        // string.Format uses the current culture, so the decimal separator can differ from machine
        // to machine.
        return string.Format("[{0}, {1}, {2}]", x, y, z);
    }
    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }
    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}

[System.Serializable]
public struct SerializableQuaternion
{
    public float x;
    public float y;
    public float z;
    public float w;
    public SerializableQuaternion(float rX, float rY, float rZ, float rW)
    {
        this.x = rX;
        this.y = rY;
        this.z = rZ;
        this.w = rW;
    }
    public override string ToString()
    {
        return string.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
    }
    /// <summary>
    /// The components are copied exactly as stored, with no normalization.
    /// </summary>
    public static implicit operator Quaternion(SerializableQuaternion rValue)
    {
        return new Quaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }
    public static implicit operator SerializableQuaternion(Quaternion rValue)
    {
        return new SerializableQuaternion(rValue.x, rValue.y, rValue.z, rValue.w);
    }
}
