// Stand-in for Unity's AssetBundle, written for this project (not Unity's format): it reads the
// plain-text placeholder bundle shipped with the plugin, one blank asset a line, and builds each
// asset when it is first loaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, string[]> lines = new Dictionary<string, string[]>();
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            var bundle = new AssetBundle();
            // Disposing the reader closes the caller's stream at once, while Unity leaves the
            // stream open and reads from it as long as the bundle is loaded.
            using (var reader = new StreamReader(stream))
            {
                // Any text gives a bundle, at worst an empty one, where Unity returns null for
                // data that is not a valid bundle.
                foreach (string raw in reader.ReadToEnd().Split('\n'))
                {
                    string[] fields = raw.Trim().Split(';');
                    if (!raw.Trim().StartsWith("#") && fields.Length >= 2)
                    {
                        bundle.lines[fields[1]] = fields;
                    }
                }
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Resources.AsType(LoadAsset(name), typeof(T)) as T;
        }

        public Object LoadAsset(string name)
        {
            if (!loaded.TryGetValue(name, out Object asset) && lines.TryGetValue(name, out string[] fields))
            {
                asset = Build(fields);
                asset.name = name;
                loaded[name] = asset;
            }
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
                    foreach (string property in Names(fields, 2, ','))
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

        private static string[] Names(string[] fields, int index, char separator)
        {
            return index < fields.Length ? fields[index].Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
        }

        // Root components in field 2; children in field 3 as "name:components|name...".
        private static GameObject BuildPrefab(string[] fields)
        {
            var root = Engine.MakePrefab(new GameObject(fields[1]));
            var children = new List<Transform>();
            foreach (string entry in Names(fields, 3, '|'))
            {
                string[] parts = entry.Split(':');
                var child = new GameObject(parts[0].Trim());
                child.transform.SetParent(root.transform, false);
                AddComponents(child, Names(parts, 1, ','));
                children.Add(child.transform);
            }
            AddComponents(root, Names(fields, 2, ','));
            RoR2.ChildLocator locator = root.GetComponent<RoR2.ChildLocator>();
            if (locator)
            {
                locator.transformPairs = children.Select(c => new RoR2.ChildLocator.NameTransformPair { name = c.name, transform = c }).ToArray();
            }
            return root;
        }

        // Component types of the stand-in by simple name, UnityEngine ones first.
        private static void AddComponents(GameObject gameObject, string[] names)
        {
            foreach (string name in names)
            {
                Type type = typeof(AssetBundle).Assembly.GetTypes().Where(t => t.Name == name.Trim() && typeof(Component).IsAssignableFrom(t))
                    .OrderBy(t => t.Namespace == "UnityEngine" ? 0 : 1).FirstOrDefault();
                Component component = gameObject.AddComponent(type ?? throw new InvalidDataException("Unknown component type: " + name));
                if (component is SkinnedMeshRenderer renderer)
                {
                    renderer.sharedMaterial = new Material(Shader.Find("Standard"));
                    renderer.sharedMesh = new Mesh();
                }
            }
        }
    }
}
