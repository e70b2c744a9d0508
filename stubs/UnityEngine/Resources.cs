// Stand-in for Unity's Resources, written for this project's tests. It is not Unity's code.
// There are no asset files: content comes from a registry that the game stand-in fills with a
// builder per path; each builder runs once, on first load, and its result
// is kept. A GameObject built this way is put under Engine.PrefabRoot, since assets are never part
// of the running world.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // A path -> builder table with Unity-style path matching, shared by Resources and Addressables.
    internal sealed class AssetRegistry
    {
        private readonly Dictionary<string, Func<Object>> m_Builders = new Dictionary<string, Func<Object>>();
        private readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        // Case-insensitive, '\' read as '/', without a leading "/" or "Assets/".
        internal static string Normalize(string path)
        {
            if (path == null)
            {
                return null;
            }
            string key = path.Trim().Replace('\\', '/').TrimStart('/');
            if (key.StartsWith("assets/", StringComparison.OrdinalIgnoreCase))
            {
                key = key.Substring("assets/".Length);
            }
            return key.ToLowerInvariant();
        }

        internal void Register(string path, Func<Object> build)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
            if (build == null)
            {
                throw new ArgumentNullException(nameof(build));
            }
            string key = Normalize(path);
            lock (m_Builders)
            {
                m_Builders[key] = build;
                m_Loaded.Remove(key);
            }
        }

        internal bool Contains(string path)
        {
            string key = Normalize(path);
            lock (m_Builders)
            {
                return key != null && m_Builders.ContainsKey(key);
            }
        }

        internal IEnumerable<string> Keys
        {
            get
            {
                lock (m_Builders)
                {
                    return new List<string>(m_Builders.Keys);
                }
            }
        }

        // The built object for the path, or null when nothing is registered (or it was destroyed).
        internal Object Load(string path)
        {
            string key = Normalize(path);
            if (key == null)
            {
                return null;
            }
            Func<Object> build;
            lock (m_Builders)
            {
                if (m_Loaded.TryGetValue(key, out Object loaded))
                {
                    return loaded ? loaded : null;
                }
                if (!m_Builders.TryGetValue(key, out build))
                {
                    return null;
                }
            }
            Object built = build();
            if (built is GameObject go && go.transform.parent == null)
            {
                Engine.MakePrefab(go);
            }
            lock (m_Builders)
            {
                m_Loaded[key] = built;
            }
            return built;
        }

        // Unity's rule for typed loads: the object itself if it is a T, or the T component of a
        // GameObject when T is a component type.
        internal static Object AsType(Object obj, Type type)
        {
            if (obj == null || type == null)
            {
                return obj;
            }
            if (type.IsInstanceOfType(obj))
            {
                return obj;
            }
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }
    }

    public static class Resources
    {
        internal static readonly AssetRegistry s_Registry = new AssetRegistry();

        // Stand-in only: makes build's result loadable under path (also through Addressables).
        // Paths compare case-insensitively, with or without "Assets/", '\' read as '/'.
        public static void Register(string path, Func<Object> build)
        {
            s_Registry.Register(path, build);
        }

        // Stand-in only: whether something is registered under the path.
        public static bool IsRegistered(string path)
        {
            return s_Registry.Contains(path);
        }

        public static Object Load(string path)
        {
            return s_Registry.Load(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return AssetRegistry.AsType(s_Registry.Load(path), systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return AssetRegistry.AsType(s_Registry.Load(path), typeof(T)) as T;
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

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (Object obj in Engine.AllLiveObjects())
            {
                if (type.IsInstanceOfType(obj))
                {
                    result.Add(obj);
                }
            }
            return result.ToArray();
        }
    }

}
