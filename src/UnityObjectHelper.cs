/*
 * Typed wrappers over Unity's search by type. The single form returns one loaded object of type T,
 * or null when there is none. The array form returns all of them, and the list form copies that
 * array into a new List.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityObjectHelper 
{
    public static T FindObjectByType<T>() where T : UnityEngine.Object
    {
        System.Type type = typeof(T);
        
        return UnityEngine.Object.FindObjectOfType(type) as T;
    }
    
        public static T[] FindObjectsByType<T>() where T : UnityEngine.Object
    {
        System.Type type = typeof(T);
        
        return UnityEngine.Object.FindObjectsOfType(type) as T[];
    }
    
    public static List<T> FindObjectsByTypeAsList<T>() where T:UnityEngine.Object
    {
        return new List<T>(FindObjectsByType<T>());
    }
}
