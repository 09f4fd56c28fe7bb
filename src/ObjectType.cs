/*
 * Stores one placed object in a save: its transform in serializable form, two type numbers and a
 * rotation speed.
 */
using UnityEngine;

[System.Serializable]
public class ObjectType {

    public SerializableVector3 pos;
    public SerializableVector3 scale;
    public SerializableQuaternion rotation;
    public int type;
    public int placementType;
    public float rotationSpeed;
}
