// Stand-in for Unity's AssetBundle: it reads the plain-text placeholder bundle that ships with
// the plugin (one blank asset a line: sprites, textures, fonts, materials and prefabs with their
// components and children) and builds each asset when it is first loaded. Written for this
// project; not Unity's code or format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, string[]> lines = new Dictionary<string, string[]>();
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? Read(File.ReadAllText(path)) : null;
        }

        public static AssetBundle LoadFromStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            using (var reader = new StreamReader(stream))
            {
                return Read(reader.ReadToEnd());
            }
        }

        private static AssetBundle Read(string text)
        {
            var bundle = new AssetBundle();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split(';');
                if (fields.Length >= 2)
                {
                    bundle.lines[fields[1]] = fields;
                }
            }
            return bundle;
        }

        public string[] GetAllAssetNames()
        {
            return lines.Keys.ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            Object asset = LoadAsset(name);
            if (asset is T typed)
            {
                return typed;
            }
            if (asset is GameObject gameObject && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return gameObject.GetComponent(typeof(T)) as T;
            }
            return null;
        }

        public Object LoadAsset(string name)
        {
            if (loaded.TryGetValue(name, out Object asset))
            {
                return asset;
            }
            if (!lines.TryGetValue(name, out string[] fields))
            {
                return null;
            }
            asset = Build(fields);
            asset.name = name;
            loaded[name] = asset;
            return asset;
        }

        private static Object Build(string[] fields)
        {
            switch (fields[0])
            {
                case "sprite":
                    return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                case "texture":
                    return new Texture2D(1, 1);
                case "font":
                    return ScriptableObject.CreateInstance<TMPro.TMP_FontAsset>();
                case "material":
                    var material = new Material(Shader.Find("Standard"));
                    foreach (string property in Field(fields, 2).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        material.SetTexture(property.Trim(), new Texture2D(1, 1));
                    }
                    return material;
                case "prefab":
                    return BuildPrefab(fields);
                default:
                    throw new InvalidDataException("Unknown asset kind: " + fields[0]);
            }
        }

        private static string Field(string[] fields, int index)
        {
            return index < fields.Length ? fields[index] : "";
        }

        private static GameObject BuildPrefab(string[] fields)
        {
            var root = new GameObject(fields[1]);
            Engine.MakePrefab(root);
            var children = new List<Transform>();
            foreach (string entry in Field(fields, 3).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                var child = new GameObject(parts[0].Trim());
                child.transform.SetParent(root.transform, false);
                AddComponents(child, parts.Length > 1 ? parts[1] : "");
                children.Add(child.transform);
            }
            AddComponents(root, Field(fields, 2));
            RoR2.ChildLocator locator = root.GetComponent<RoR2.ChildLocator>();
            if (locator)
            {
                locator.transformPairs = children.Select(c => new RoR2.ChildLocator.NameTransformPair { name = c.name, transform = c }).ToArray();
            }
            return root;
        }

        private static void AddComponents(GameObject gameObject, string names)
        {
            foreach (string name in names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Component component = gameObject.AddComponent(FindType(name.Trim()));
                if (component is SkinnedMeshRenderer renderer)
                {
                    renderer.sharedMaterial = new Material(Shader.Find("Standard"));
                    renderer.sharedMesh = new Mesh();
                }
            }
        }

        // A component type of the stand-in, by its simple name.
        private static Type FindType(string name)
        {
            Type type = typeof(AssetBundle).Assembly.GetTypes().Where(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                .OrderBy(t => t.Namespace == "UnityEngine" ? 0 : 1).FirstOrDefault();
            if (type == null)
            {
                throw new InvalidDataException("Unknown component type: " + name);
            }
            return type;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Clear();
        }
    }
}
