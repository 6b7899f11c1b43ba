using System;
using UnityEngine;

/// <summary>
/// JsonUtility takes no bare arrays, so an array is saved wrapped in one object with an items field.
/// </summary>
public static class JsonHelper
{
    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static T[] FromJson<T>(string json)
    {
        return JsonUtility.FromJson<Wrapper<T>>(json).items;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] items;
    }
}
