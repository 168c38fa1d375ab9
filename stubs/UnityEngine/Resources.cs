// Stand-in for the Unity engine's Resources. The prefabs are not built in an editor: the project
// describes them in prefabs.json next to the program (per prefab its tag, the behaviours on it
// with their fields, and its children), and Load gives a template of that tree for Instantiate.
// Every other path is missing art and loads as a blank Texture named by its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
    public static class Resources {
        internal static bool building;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static Dictionary<string, JsonElement> prefabs;

        public static Object Load(string path) {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset;
            if (prefabs == null) {
                var file = Path.Combine(AppContext.BaseDirectory, "prefabs.json");
                prefabs = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                    : new Dictionary<string, JsonElement>();
            }
            JsonElement description;
            if (prefabs.TryGetValue(path, out description)) {
                building = true;
                try {
                    asset = buildPrefab(path, description);
                } finally {
                    building = false;
                }
            } else {
                asset = new Texture { name = path };
            }
            return loaded[path] = asset;
        }

        /// <summary>
        /// Nothing to free: assets stay loaded.
        /// </summary>
        public static void UnloadUnusedAssets() {
        }

        static GameObject buildPrefab(string name, JsonElement description) {
            var nodes = new List<KeyValuePair<GameObject, JsonElement>>();
            var root = buildNode(name, description, null, nodes);
            foreach (var node in nodes) {
                JsonElement behaviours;
                if (!node.Value.TryGetProperty("behaviours", out behaviours)) continue;
                foreach (var behaviour in behaviours.EnumerateObject()) {
                    var component = node.Key.AddComponent(findType(behaviour.Name));
                    foreach (var field in behaviour.Value.EnumerateObject()) {
                        var info = component.GetType().GetField(field.Name);
                        info.SetValue(component, info.FieldType == typeof(GameObject)
                            ? find(root, field.Value.GetString())
                            : field.Value.Deserialize(info.FieldType));
                    }
                }
            }
            return root;
        }

        static GameObject buildNode(string name, JsonElement description, Transform parent, List<KeyValuePair<GameObject, JsonElement>> nodes) {
            var go = new GameObject(name);
            go.transform.setParent(parent);
            JsonElement value;
            if (description.TryGetProperty("tag", out value)) go.tag = value.GetString();
            nodes.Add(new KeyValuePair<GameObject, JsonElement>(go, description));
            if (description.TryGetProperty("children", out value)) {
                foreach (var child in value.EnumerateObject()) buildNode(child.Name, child.Value, go.transform, nodes);
            }
            return go;
        }

        /// <summary>
        /// A path of child names below the root, such as "cards/robot1".
        /// </summary>
        static GameObject find(GameObject root, string path) {
            var transform = root.transform;
            foreach (var name in path.Split('/')) transform = transform.children.First(c => c.gameObject.name == name);
            return transform.gameObject;
        }

        static Type findType(string name) {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => {
                    try {
                        return a.GetTypes();
                    } catch (ReflectionTypeLoadException e) {
                        return e.Types.Where(t => t != null).ToArray();
                    }
                })
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
    }
}
