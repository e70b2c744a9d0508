// Stand-in for Unity's Resources and Addressables, written for this project. There are no asset
// files: the game stand-in registers a builder per path, run once on first load; a GameObject
// built this way goes under Engine.PrefabRoot. Addressable loads finish at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<Object>> s_Builders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // Case-insensitive, '\' read as '/', without a leading "/" or "Assets/".
        private static string Normalize(string path)
        {
            string key = path.Trim().Replace('\\', '/').TrimStart('/').ToLowerInvariant();
            return key.StartsWith("assets/", StringComparison.Ordinal) ? key.Substring("assets/".Length) : key;
        }

        // Stand-in only: makes build's result loadable under path (also through Addressables).
        public static void Register(string path, Func<Object> build)
        {
            string key = Normalize(path);
            lock (s_Builders)
            {
                s_Builders[key] = build ?? throw new ArgumentNullException(nameof(build));
                s_Loaded.Remove(key);
            }
        }

        // The built object, or null when nothing is registered (or it was destroyed).
        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            string key = Normalize(path);
            Func<Object> build;
            lock (s_Builders)
            {
                if (s_Loaded.TryGetValue(key, out Object loaded))
                {
                    return loaded ? loaded : null;
                }
                if (!s_Builders.TryGetValue(key, out build))
                {
                    return null;
                }
            }
            Object built = build();
            if (built is GameObject go && go.transform.parent == null)
            {
                Engine.MakePrefab(go);
            }
            lock (s_Builders)
            {
                s_Loaded[key] = built;
            }
            return built;
        }

        public static T Load<T>(string path) where T : Object
        {
            return AsType(Load(path), typeof(T)) as T;
        }

        // Unity's rule for typed loads: the object if it is a T, or a GameObject's T component.
        internal static Object AsType(Object obj, Type type)
        {
            if (obj == null || type.IsInstanceOfType(obj))
            {
                return obj;
            }
            return obj is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        // Every live object of the type, in the world or not (prefabs, assets, inactive objects).
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object obj in Engine.AllLiveObjects())
            {
                if (obj is T typed)
                {
                    result.Add(typed);
                }
            }
            return result.ToArray();
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject>
    {
        public TObject Result { get; internal set; }

        public TObject WaitForCompletion()
        {
            return Result;
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        // The registered asset; an unknown key or a wrong type gives a null Result and an error, as in Unity.
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string path = key?.ToString();
            if (Resources.AsType(Resources.Load(path), typeof(TObject)) is TObject result)
            {
                return new AsyncOperationHandle<TObject> { Result = result };
            }
            Debug.LogError("InvalidKeyException: No Location found for Key=" + path + ", Type=" + typeof(TObject).FullName);
            return default(AsyncOperationHandle<TObject>);
        }
    }
}
