/*
 * Maps between typed objects and the generic trees a JSON encoder and decoder use: strings and
 * primitives as themselves, enums as their names, arrays as ArrayList, other objects as Hashtable
 * keyed by field name. FromJson walks a decoded tree against the target type through ReflectInto;
 * ToJson and ToObject walk an object through ReflectFrom. Both sides read every instance field,
 * public or not, and skip those marked NonSerialized.
 */
using System;
using System.Reflection;
using System.Collections;

internal static class Reflect
{
	public static void FromJson<T>(out T target, string json)
	{
        object container = JSON.JsonDecode(json);
        object output;
        ReflectInto(out output, "target", typeof(T), container);
        target = (T)output;
    }

    public static void FromJson<T>(out T target, object source)
    {
        object output;
        ReflectInto(out output, "target", typeof(T), source);
        target = (T)output;
    }

    public static void ToJson(out string json, object source)
    {
        object container = ReflectFrom(source);
        json = JSON.JsonEncode(container);
    }

    public static object ToObject(object source)
    {
        return ReflectFrom(source);
    }

    /// <summary>
    /// target_name is the path used in error messages, e.g. "target.items[2].name".
    /// </summary>
    private static void ReflectInto(out object target, string target_name, System.Type target_type, object source)
    {
        if(source == null)
        {
            target = null;
        }
        else if(target_type == typeof(string) || target_type.IsPrimitive)
        {
            try
            {
                // Converts decoded values to the field type, e.g. the double 3.0 to the int 3;
                // only InvalidCastException is caught, so other conversion errors propagate.
                target = System.Convert.ChangeType (source, target_type);
            }
            catch (InvalidCastException)
            {
                UnityEngine.Debug.LogError ("Unable to convert value for " + target_name + " from " + source.GetType () + " to " + target_type);
                target = null;
            }
        }
        else if(target_type.IsEnum)
        {
            // Matched by exact member name, as ReflectFrom writes enums; a numeric value such as 2
            // is not accepted and yields the boxed int -1.
            if(Enum.IsDefined(target_type, source.ToString()))
            {
                target = Enum.Parse(target_type, source.ToString());
            }
            else
            {
                target = -1;
                UnityEngine.Debug.LogError ("Unable to convert value for " + target_name + " from " + source + " of type " + source.GetType () + " to " + target_type);
            }
        }
        else if(target_type.IsArray)
        {
            // The source must be an ArrayList, or the cast throws; each element is converted
            // against the element type.
            ArrayList list = (ArrayList)source;
            Type eltType = target_type.GetElementType();
            Array target_array = Array.CreateInstance(eltType, list.Count);
            int idx = 0;
            foreach(var elt in list)
            {
                object subTarget;
                ReflectInto (out subTarget, target_name + "[" + idx + "]", eltType, elt);
                target_array.SetValue(subTarget, idx++);
            }
            target = target_array;
        }
        else if(target_type.IsClass || target_type.IsValueType)
        {
            // The source must be a Hashtable and a class needs a public parameterless constructor;
            // fields missing from the table keep their defaults and extra keys are ignored.
            Hashtable table = (Hashtable)source;
            object value = Activator.CreateInstance(target_type); ;
            FieldInfo[] fields = target_type.GetFields (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach(FieldInfo field in fields)
            {
                if(!field.IsNotSerialized && table.ContainsKey(field.Name))
                {
                    object subTarget = null;
                    ReflectInto (out subTarget, target_name + "." + field.Name, field.FieldType, table[field.Name]);
                    field.SetValue (value, subTarget);
                }
            }
            target = value;
        }
        else
        {
            target = null;
        }
    }
    private static object ReflectFrom(object source)
    {
        if(source == null)
        {
            return null;
        }

        System.Type source_type = source.GetType();
        // Strings and primitives pass through unchanged for the encoder.
        if(source is string || source_type.IsPrimitive)
        {
            return source;
        }
        else if(source_type.IsEnum)
        {
            return source.ToString();
        }
        else if(source_type.IsArray)
        {
            Array source_array = source as Array;
            ArrayList list = new ArrayList();
            foreach(object elt in source_array)
            {
                list.Add (ReflectFrom (elt));
            }
            return list;
        }
        else if(source_type.IsSerializable)
        {
            Hashtable table = new Hashtable ();
            FieldInfo[] fields = source_type.GetFields (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach(FieldInfo field in fields)
            {
                if(!field.IsNotSerialized)
                {
                    table[field.Name] = ReflectFrom (field.GetValue (source));
                }
            }
            return table;
        }
        return null;
    }
}
