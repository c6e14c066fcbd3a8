/*
 * Declares a marker attribute for fields, and an extension that returns a GameObject's component
 * of type T, adding one when there is none.
 */
using System;
using UnityEngine;

namespace EduUtils
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component, new()
        {
            return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
        }
    }
}
