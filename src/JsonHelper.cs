using System;
using UnityEngine;

/// <summary>
/// JsonUtility cannot read a top-level array, so arrays travel wrapped in an object:
/// {"Items": [ ... ]}, the shape LevelDataManager.saveData writes.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
