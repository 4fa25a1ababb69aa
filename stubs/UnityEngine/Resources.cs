// Stand-in for UnityEngine's Resources and TextAsset: prefab templates made from the game's classes, text from Resources/*.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (!loaded.TryGetValue(path, out Object o))
            {
                loaded[path] = o = Make(path);
            }
            return o;
        }

        // A template (not in the scene): a blank object carrying the game's MonoBehaviour of the path's last name.
        static Object Make(string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1), script = name;
            // A prefab not named after its script names it in its settings file, as Unity's m_Script does.
            JsonElement? root = Serializer.Settings(path);
            if (root != null && root.Value.TryGetProperty("m_Script", out JsonElement s))
            {
                script = s.GetString();
            }
            Type type = Serializer.GameTypes().FirstOrDefault(t => t.Name == script && t.IsSubclassOf(typeof(MonoBehaviour)));
            if (type != null)
            {
                GameObject go = new GameObject(name, false);
                Serializer.Fill(go.AddComponent(type), path);
                return go;
            }
            string file = Path.Combine(Engine.ResourcesFolder, path + ".txt");
            return File.Exists(file) ? new TextAsset { name = name, text = File.ReadAllText(file) } : null;
        }

        internal static void Forget()
        {
            loaded.Clear();
            Serializer.Forget();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }
}
