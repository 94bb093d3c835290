/*
 * Keeps objects in one static string-keyed table so that code anywhere can store an object under a
 * key and later fetch it, cast to the type it expects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Proxy  {
     static Dictionary <string, object> dicProxyObjects = new Dictionary <string, object>();
    
     /// <summary>
     /// Storing under a key already in use replaces the old object rather than throwing.
     /// </summary>
     public static void addProxy (string key, object mObject) {
        if (dicProxyObjects.ContainsKey(key)) {
            dicProxyObjects[key] = mObject;
        } else {
            dicProxyObjects.Add(key, mObject);
        }
    }

     /// <summary>
     /// An unknown key gives null; a stored object of another type makes the cast throw.
     /// </summary>
     public static T getProxy<T> (string key) where T : class {
        if (dicProxyObjects.ContainsKey(key)) {
            return (T)dicProxyObjects [key];
        }
        return null;
    }

     public static void removeProxy (string key) {
        if (dicProxyObjects.ContainsKey(key)) {
            dicProxyObjects.Remove(key);
        }
    }

     public static void clearProxy (){
        dicProxyObjects = new Dictionary <string, object> ();
    }
}
