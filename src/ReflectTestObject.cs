/*
 * A serializable test record with value equality: the == operator compares every field, and Equals
 * and GetHashCode agree with it so instances behave as value-equal keys.
 */
using UnityEngine;

enum ReflectTestEnum { Zero, One, Two }

[System.Serializable]
class ReflectTestObject {
    public string name;

    public int id;

    public float x;

    public float y;

    public ReflectTestObject nested_object = null;

    public ReflectTestEnum enum_value;

    public override int GetHashCode ()
    {
        // Built from fields that == compares, so equal objects hash alike.
        return (name == null ? 0 : name.GetHashCode ()) ^ id ^ (int)enum_value;
    }

    public override bool Equals (object obj)
    {
        if (obj is ReflectTestObject) {
            return (this == (ReflectTestObject) obj);
        }   
        else {
            // Null or any other type falls back to object reference equality, which is false here.
            return base.Equals(obj);
        }
    }

    public static bool operator == (ReflectTestObject a, ReflectTestObject b)
    {
        // if both are null, return true.
        if (((object)a) == null && ((object)b) == null)
            return true;

        // Exactly one side is null at this point, so they cannot be equal.
        if (((object)a) == null || ((object)b) == null)
            return false;

        return 
            a.name == b.name &&
            a.id == b.id &&
            a.x == b.x &&
            a.y == b.y &&
            a.nested_object == b.nested_object &&
            a.enum_value == b.enum_value;
    }

    public static bool operator != (ReflectTestObject a, ReflectTestObject b)
    {
        return !(a == b);
    }
}
