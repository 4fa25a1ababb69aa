// Stand-in for Unity's serialization: prefab fields as a finished prefab has them (placeholders, JSON settings), Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Type[] bases = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields, not [NonSerialized] or readonly, of types Unity stores.
        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] found))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; !bases.Contains(t); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                            && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Storable(f.FieldType)));
                }
                fields[type] = found = list.ToArray();
            }
            return found;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Storable(Type t)
        {
            if (t.IsArray || IsList(t))
            {
                return (!t.IsArray || t.GetArrayRank() == 1) && Storable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || !t.IsAbstract
                && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true
                && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType && t.Assembly == typeof(Engine).Assembly);
        }

        internal static void Fill(Component c, string prefabPath) { Fill(c, prefabPath, new Type[0]); }

        // A further component of a prefab, its field values given with it.
        static void Fill(Component c, JsonElement settings, Type[] path)
        {
            path = path.Append(c.GetType()).ToArray();
            FillFields(c, c.gameObject, path);
            Apply(c, settings, c.gameObject, path);
        }

        static void Fill(Component c, string prefabPath, Type[] path)
        {
            path = path.Append(c.GetType()).ToArray();
            FillFields(c, c.gameObject, path);
            JsonElement? settings = Settings(prefabPath) ?? Settings(c.GetType().Name);
            // A prefab variant: its source prefab's values first, then its own, as Unity's m_SourcePrefab.
            if (settings != null && settings.Value.TryGetProperty("m_SourcePrefab", out JsonElement source))
            {
                Apply(c, Settings(source.GetString()), c.gameObject, path);
            }
            Apply(c, settings, c.gameObject, path);
        }

        static void FillFields(object o, GameObject owner, Type[] path)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (f.GetValue(o) == null)
                {
                    f.SetValue(o, Blank(f.FieldType, f.Name, owner, path));
                }
            }
        }

        static object Blank(Type t, string name, GameObject owner, Type[] path)
        {
            if (t == typeof(string) || t.IsArray || IsList(t))
            {
                return t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t);
            }
            // Unity would leave an unassigned reference of this kind null; the stub wires it to
            // the nearest object, going up from the owner, that has the component.
            for (Transform up = owner.transform; up && path.Contains(t) && typeof(Component).IsAssignableFrom(t); up = up.parent)
            {
                // A reference back to an enclosing object (or the object itself) of that class, as a prefab wires it.
                if (up.GetComponent(t))
                {
                    return up.GetComponent(t);
                }
            }
            // Placeholders stop at four nested levels here, a shallower cut than Unity's
            // serialization depth limit of ten.
            if (t.IsAbstract || path.Contains(t) || path.Length >= 4)
            {
                return null;
            }
            // Where Unity leaves an unassigned GameObject or component reference null, the stub
            // makes a blank child object under the owner to fill it.
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject child = new GameObject(name, false);
                child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject) || t.IsInstanceOfType(child.transform))
                {
                    return t == typeof(GameObject) ? child : (object)child.transform;
                }
                Component c = child.AddComponent(t);
                Fill(c, null, path);
                return c;
            }
            // An unset asset reference, such as a TextAsset, gets a new blank instance here, where
            // Unity would leave the field null.
            object v = Activator.CreateInstance(t, true);
            if (v is Object asset)
            {
                asset.name = name;
            }
            else
            {
                FillFields(v, owner, path.Append(t).ToArray());
            }
            return v;
        }

        static readonly Dictionary<string, JsonElement?> settingsRead = new Dictionary<string, JsonElement?>();

        // Resources/<name>.json, read once per start.
        internal static JsonElement? Settings(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (!settingsRead.TryGetValue(name, out JsonElement? settings))
            {
                string file = Path.Combine(Engine.ResourcesFolder, name + ".json");
                settingsRead[name] = settings = File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file)).RootElement : (JsonElement?)null;
            }
            return settings;
        }

        internal static void Forget() { settingsRead.Clear(); }

        static Type[] gameTypes;

        // The types of the assemblies built on the stand-ins, the game's own (Assembly-CSharp) first.
        internal static IEnumerable<Type> GameTypes()
        {
            return gameTypes ?? (gameTypes = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Stubs"))
                .OrderBy(a => a.GetName().Name != "Assembly-CSharp").SelectMany(a => a.GetTypes()).ToArray());
        }

        // Like JsonUtility.FromJsonOverwrite; a reference's value is an object of its placeholder's own fields, a prefab path, or "./" and a path in the prefab.
        static void Apply(object target, JsonElement? json, GameObject owner, Type[] path)
        {
            if (json == null)
            {
                return;
            }
            foreach (JsonProperty p in json.Value.EnumerateObject())
            {
                // Named blank children of a placeholder, as a prefab's Transform lists its m_Children; an entry
                // {"m_Name": name, ...} gives the child its own m_Children, m_Components and m_IsActive.
                if (p.Name == "m_Children" && target is Component)
                {
                    foreach (JsonElement n in p.Value.EnumerateArray())
                    {
                        bool own = n.ValueKind == JsonValueKind.Object;
                        GameObject child = new GameObject(own ? n.GetProperty("m_Name").GetString() : n.GetString(), false);
                        child.transform.SetParent(owner.transform, false);
                        if (own)
                        {
                            Apply(child.transform, n, child, path);
                        }
                    }
                }
                // The object's other components (colliders, bodies, animators, scripts), each a type name or {"Type": {field values}}.
                if (p.Name == "m_Components" && target is Component)
                {
                    foreach (JsonElement c in p.Value.EnumerateArray())
                    {
                        JsonElement one = c.ValueKind == JsonValueKind.Object ? c : JsonDocument.Parse("{\"" + c.GetString() + "\": {}}").RootElement;
                        foreach (JsonProperty q in one.EnumerateObject())
                        {
                            Fill(owner.AddComponent(GameTypes().FirstOrDefault(t => t.Name == q.Name) ?? typeof(Object).Assembly.GetType("UnityEngine." + q.Name, true)), q.Value, path);
                        }
                    }
                }
                if (p.Name == "m_Layer" && target is Component)
                {
                    owner.layer = LayerMask.NameToLayer(p.Value.GetString());
                }
                // The placeholder's own active state, as a prefab's GameObject keeps m_IsActive.
                if (p.Name == "m_IsActive" && target is Component)
                {
                    owner.SetActive(p.Value.GetBoolean());
                }
                FieldInfo f = Fields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
                f?.SetValue(target, Read(p.Value, f.FieldType, f.GetValue(target), f.Name, owner, path));
            }
        }

        static object Read(JsonElement e, Type t, object cur, string name, GameObject owner, Type[] path)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.Array:
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    IList old = cur as IList;
                    Array a = Array.CreateInstance(et, e.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement x in e.EnumerateArray())
                    {
                        a.SetValue(Read(x, et, old != null && i < old.Count ? old[i] : null, name + i, owner, path), i++);
                    }
                    if (t.IsArray)
                    {
                        return a;
                    }
                    IList list = (IList)Activator.CreateInstance(t);
                    foreach (object v in a)
                    {
                        list.Add(v);
                    }
                    return list;
                case JsonValueKind.Object:
                    object target = cur ?? Blank(t, name, owner, path);
                    if (target is Component c)
                    {
                        Apply(c, e, c.gameObject, path.Append(c.GetType()).ToArray());
                    }
                    else if (target is GameObject g)
                    {
                        Apply(g.transform, e, g, path);
                    }
                    else if (target != null)
                    {
                        Apply(target, e, owner, path);
                    }
                    return target;
                case JsonValueKind.String when t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t):
                    // A prefab reference: the template Resources.Load gives for that path; or "./" and an object already in the
                    // prefab, by its path from the object these settings describe ("./" alone is that object, "../" goes up one),
                    // with its component of the field's type (added as the prefab has it). Either way the blank made for the field goes.
                    string at = e.GetString();
                    bool inPrefab = at.StartsWith("./");
                    GameObject found = inPrefab ? InPrefab(owner.transform, at.Substring(2)) : Resources.Load(at) as GameObject;
                    GameObject made = cur as GameObject ?? (cur as Component)?.gameObject;
                    if (made && made != found && made.name == name && made.transform.parent == owner.transform)
                    {
                        made.transform.SetParent(null, false);
                    }
                    if (t == typeof(GameObject) || found == null)
                    {
                        return found;
                    }
                    Component has = found.GetComponent(t);
                    if (has == null && inPrefab)
                    {
                        has = found.AddComponent(t);
                        Fill(has, null, path);
                    }
                    return has;
                default:
                    return Scalar(e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Number ? e.GetDouble() : (object)e.GetBoolean(), t);
            }
        }

        // The object at a path from "from": each leading "../" goes up one, an empty rest is the object reached.
        static GameObject InPrefab(Transform from, string rel)
        {
            for (; rel.StartsWith("../"); rel = rel.Substring(3))
            {
                from = from.parent;
            }
            return (rel == "" ? from : from.Find(rel)).gameObject;
        }

        // Primitives, strings, enums (by name or number), and types that convert implicitly from one (the Obscured types).
        static object Scalar(object s, Type t)
        {
            if (t.IsEnum)
            {
                return s is string n ? Enum.Parse(t, n) : Enum.ToObject(t, Convert.ToInt64(s));
            }
            if (t.IsPrimitive || t == typeof(string))
            {
                return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            }
            MethodInfo op = t.GetMethods(BindingFlags.Public | BindingFlags.Static).First(m => m.Name == "op_Implicit" && m.ReturnType == t
                && (m.GetParameters()[0].ParameterType.IsPrimitive || m.GetParameters()[0].ParameterType == typeof(string)));
            return op.Invoke(null, new[] { Scalar(s, op.GetParameters()[0].ParameterType) });
        }

        // Instantiate: the hierarchy with its components' serialized values; references into it point into the clone.
        internal static Object Clone(Object original, Action<GameObject> place)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, null, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            place?.Invoke(root);
            Engine.Enter(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, false) { layer = src.layer };
            go.SetActive(src.activeSelf);
            RectTransform t = (RectTransform)go.transform, from = (RectTransform)src.transform;
            t.SetParent(parent, false);
            t.localPosition = from.localPosition;
            t.localRotation = from.localRotation;
            t.localScale = from.localScale;
            t.sizeDelta = from.sizeDelta;
            map[src] = go;
            map[from] = t;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = go;
                go.components.Add(k);
                if (c is Behaviour b)
                {
                    ((Behaviour)k).enabled = b.enabled;
                }
                map[c] = k;
            }
            foreach (Transform child in from.children.ToList())
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object m) ? m : o;
            }
            if (v is Array a)
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    b.SetValue(Copy(a.GetValue(i), map), i);
                }
                return b;
            }
            object n = Activator.CreateInstance(v.GetType(), true);
            if (n is IList list)
            {
                foreach (object x in (IList)v)
                {
                    list.Add(Copy(x, map));
                }
            }
            else
            {
                CopyFields(v, n, map);
            }
            return n;
        }
    }
}
