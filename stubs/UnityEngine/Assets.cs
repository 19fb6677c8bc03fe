// Stand-in for the Unity engine's asset system (UnityEngine.Resources, prefab instantiation): blank placeholder assets and Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Any path gives a blank placeholder here, cached by path and type, unlike Unity,
            // which returns null when no asset of that type lies at the path.
            return (T)AssetStore.Load(path, typeof(T));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            // The placeholder arrives at the start of the next frame whatever the path, where
            // Unity leaves asset null for a missing asset.
            request.CompleteNextFrame(() => request.m_Asset = AssetStore.Load(path, type));
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            // Nothing is unloaded here; the operation only completes next frame, whereas Unity
            // frees the assets that nothing references.
            op.CompleteNextFrame(null);
            return op;
        }

        internal static void ResetCache() { AssetStore.Clear(); }
    }

    /// <summary>
    /// Every asset "exists" as a blank placeholder. A GameObject asset named X carries the project's
    /// MonoBehaviour whose class is named X (if any), with its null serialized GameObject/Component
    /// fields filled by blank child placeholders. Placeholders are assets: not live, no messages.
    /// </summary>
    internal static class AssetStore
    {
        private const int MaxDepth = 4;
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static Dictionary<string, Type> s_BehaviourTypes;

        internal static void Clear() { s_Cache.Clear(); }

        internal static string AssetName(string path)
        {
            if (path == null) return "";
            var name = path.Replace('\\', '/');
            var slash = name.LastIndexOf('/');
            if (slash >= 0) name = name.Substring(slash + 1);
            var dot = name.LastIndexOf('.');
            if (dot > 0) name = name.Substring(0, dot);
            return name;
        }

        internal static Object Load(string path, Type type)
        {
            if (type == null) type = typeof(Object);
            var name = AssetName(path);
            // Asked for as any Object, an asset that the art makes of another kind than a prefab is of that kind.
            if (type == typeof(Object)) type = ArtType(name) ?? type;
            var isObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
            var key = (isObject ? "GameObject" : type.FullName) + "|" + path;
            if (!s_Cache.TryGetValue(key, out var asset) || asset == null)
            {
                asset = isObject ? BuildPrefab(name) : CreateAsset(type, name);
                s_Cache[key] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset;
        }

        /// <summary>The kind of asset (not a component) that Resources/Prefabs.txt gives the name ("name: UnityEngine.AnimationClip").</summary>
        private static Type ArtType(string name)
        {
            PrefabComponents("", null).Count();
            if (!s_PrefabComponents.TryGetValue(name, out var names) || names.Length != 1) return null;
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(names[0])).FirstOrDefault(x => x != null);
            return type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) ? null : type;
        }

        internal static Object CreateAsset(Type type, string name)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static Type FindBehaviourType(string name)
        {
            if (s_BehaviourTypes == null)
            {
                var map = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.FullName, StringComparer.Ordinal))
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types.OrderBy(t => t.FullName, StringComparer.Ordinal))
                    {
                        if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
                        if (!map.ContainsKey(t.Name)) map[t.Name] = t;
                    }
                }
                s_BehaviourTypes = map;
            }
            // Assemblies loaded later (e.g. tests) are looked at again when a name is missing.
            if (!s_BehaviourTypes.TryGetValue(name, out var found))
            {
                if (AppDomain.CurrentDomain.GetAssemblies().Length != s_LastAssemblyCount)
                {
                    s_LastAssemblyCount = AppDomain.CurrentDomain.GetAssemblies().Length;
                    s_BehaviourTypes = null;
                    return FindBehaviourType(name);
                }
            }
            return found;
        }

        private static int s_LastAssemblyCount;

        /// <summary>A blank prefab asset named after the asset, carrying the MonoBehaviour of that class name if there is one,
        /// and the components that Resources/Prefabs.txt (beside the program) says its art carries.</summary>
        internal static GameObject BuildPrefab(string name)
        {
            var go = new GameObject(name, false, true);
            var type = FindBehaviourType(name);
            if (type != null) EngineLoop.AddComponent(go, type, false);
            foreach (var component in PrefabComponents(name, type))
                if (go.GetComponent(component) == null) EngineLoop.AddComponent(go, component, false);
            var chain = new HashSet<Type>();
            if (type != null) chain.Add(type);
            FillObject(go, 0, chain, name);
            return go;
        }

        private static Dictionary<string, string[]> s_PrefabComponents;

        /// <summary>
        /// The components listed for the prefab's name, and for each class of its behaviour and that class's bases, in
        /// Resources/Prefabs.txt: lines "name: Full.Type.Name, Full.Type.Name" ("#" starts a comment).
        /// </summary>
        private static IEnumerable<Type> PrefabComponents(string name, Type behaviour)
        {
            if (s_PrefabComponents == null)
            {
                s_PrefabComponents = new Dictionary<string, string[]>();
                var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Prefabs.txt");
                if (System.IO.File.Exists(file))
                    foreach (var line in System.IO.File.ReadAllLines(file).Select(x => x.Split('#')[0]).Where(x => x.Contains(":") || x.Contains(">")))
                    {
                        // "Class._group > _field, …" is kept under the key "Class._group>".
                        var colon = line.IndexOfAny(new[] { ':', '>' });
                        s_PrefabComponents[line.Substring(0, colon).Trim() + (line[colon] == '>' ? ">" : "")] = line.Substring(colon + 1).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
                    }
            }
            var keys = new List<string> { name };
            for (var t = behaviour; t != null && t != typeof(MonoBehaviour); t = t.BaseType) keys.Add(t.Name);
            foreach (var key in keys)
                if (s_PrefabComponents.TryGetValue(key, out var names))
                    foreach (var typeName in names) yield return ComponentType(typeName);
        }

        /// <summary>
        /// The classes of the components on the object that a serialized field holds in the art ("Class._field:
        /// Full.Type.Name, …" in Resources/Prefabs.txt, for the field's class or a class derived from it, or
        /// "Prefab._field._field…" for a field by its path from the prefab; for a component field the first is the
        /// field's), or null.
        /// </summary>
        private static Type[] FieldComponents(Type owner, string field, string path)
        {
            PrefabComponents("", null).Count();
            if (s_PrefabComponents.TryGetValue(path, out var onPath) && onPath.Any(x => !Marks.Contains(x))) return onPath.Where(x => !Marks.Contains(x)).Select(ComponentType).ToArray();
            for (var t = owner; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (s_PrefabComponents.TryGetValue(t.Name + "." + field, out var names) && names.Any(x => !Marks.Contains(x))) return names.Where(x => !Marks.Contains(x)).Select(ComponentType).ToArray();
            return null;
        }

        private const string Inactive = "inactive";
        private const string Grouped = "grouped";
        private static readonly string[] Marks = { Inactive, Grouped };

        /// <summary>Whether the art keeps the object that the field holds inactive at first ("Class._field: inactive").</summary>
        private static bool StartsInactive(Type owner, string field, string path) { return HasMark(owner, field, path, Inactive); }

        /// <summary>Whether the object that the field holds sits in a group of its own in the art ("Class._field: grouped"),
        /// a parent that the code shows and hides.</summary>
        private static bool IsGrouped(Type owner, string field, string path) { return HasMark(owner, field, path, Grouped); }

        private static bool HasMark(Type owner, string field, string path, string mark)
        {
            if (s_PrefabComponents.TryGetValue(path, out var onPath)) return onPath.Contains(mark);
            for (var t = owner; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (s_PrefabComponents.TryGetValue(t.Name + "." + field, out var names)) return names.Contains(mark);
            return false;
        }

        /// <summary>
        /// An array (or list) field: empty, or as many blank assets (or children, for GameObjects and components) as
        /// Resources/Prefabs.txt gives ("Class._field: N", or "Class._field: N, Full.Type" for components of a derived class
        /// or, in an array of GameObjects, prefabs carrying that component).
        /// </summary>
        private static Array BlankArray(Type element, Type owner, string field, string path, GameObject parent)
        {
            PrefabComponents("", null).Count();
            string[] count = null;
            if (!s_PrefabComponents.TryGetValue(path, out count))
                for (var t = owner; t != null && t != typeof(MonoBehaviour) && count == null; t = t.BaseType)
                    s_PrefabComponents.TryGetValue(t.Name + "." + field, out count);
            var n = count != null && count.Length >= 1 && int.TryParse(count[0], out var parsed) ? parsed : 0;
            var made = count != null && count.Length > 1 ? ComponentType(count[1]) : element;
            var array = Array.CreateInstance(element, n);
            for (var i = 0; i < n; i++)
            {
                var name = field + "_" + i;
                // GameObjects that the art gives a component are prefabs: assets of their own, not children.
                if (element == typeof(GameObject)) array.SetValue(made == element ? NewChild(parent, name) : EngineLoop.AddComponent(new GameObject(name, false, true), made, false).gameObject, i);
                else if (typeof(Component).IsAssignableFrom(element)) array.SetValue(EngineLoop.AddComponent(NewChild(parent, name), made, false), i);
                else array.SetValue(CreateAsset(element, name), i);
            }
            return array;
        }

        /// <summary>
        /// An asset with its sub-assets (a sheet's sprites): as many blank assets named "name_i" as
        /// Resources/Prefabs.txt gives ("name: N"), or else the asset alone.
        /// </summary>
        internal static Object[] SubAssets(string path, Type type)
        {
            PrefabComponents("", null).Count();
            if (s_PrefabComponents.TryGetValue(AssetName(path), out var count) && count.Length == 1 && int.TryParse(count[0], out var n))
                return Enumerable.Range(0, n).Select(i => Load(path + "_" + i, type)).ToArray();
            var asset = Load(path, type);
            return asset != null ? new[] { asset } : new Object[0];
        }

        private static Type ComponentType(string typeName)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);
            if (type == null) throw new InvalidOperationException("Resources/Prefabs.txt: no component type " + typeName);
            return type;
        }

        /// <summary>A live root (scene content) built the same way as a prefab.</summary>
        internal static GameObject BuildSceneRoot(string name, Type type)
        {
            var go = new GameObject(name, false, true);
            EngineLoop.AddComponent(go, type, false);
            FillObject(go, 0, new HashSet<Type> { type }, name);
            return go;
        }

        private static void FillObject(GameObject go, int depth, HashSet<Type> chain, string path)
        {
            foreach (var c in go.m_Components.ToArray())
                if (!(c is Transform)) Fill(c, go, depth, chain, path);
        }

        private static void Fill(object target, GameObject owner, int depth, HashSet<Type> chain, string path)
        {
            foreach (var f in SerializationRules.SerializedFields(target.GetType()))
            {
                var value = f.GetValue(target);
                var ft = f.FieldType;
                if (IsStruct(ft))
                {
                    // A serializable struct is never null: its own fields are filled in place.
                    if (depth < MaxDepth) Fill(value, owner, depth + 1, chain, path + "." + f.Name);
                    f.SetValue(target, value);
                    continue;
                }
                if (value != null && !(value is Object o && !o)) continue;
                if (ft == typeof(string)) { f.SetValue(target, ""); continue; }
                if (ft.IsArray || SerializationRules.IsList(ft))
                {
                    var array = BlankArray(ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0], target.GetType(), f.Name, path + "." + f.Name, owner);
                    // The elements of an array of serializable structs are filled in place, as a struct field is.
                    for (var i = 0; i < array.Length && depth < MaxDepth && IsStruct(array.GetType().GetElementType()); i++)
                    {
                        var element = array.GetValue(i);
                        Fill(element, owner, depth + 1, chain, path + "." + f.Name);
                        array.SetValue(element, i);
                    }
                    f.SetValue(target, ft.IsArray ? array : Activator.CreateInstance(ft, array));
                    if (depth < MaxDepth)
                        foreach (var element in array.OfType<Component>().Select(x => x.gameObject).Concat(array.OfType<GameObject>())) FillObject(element, depth + 1, chain, path + "." + f.Name);
                    continue;
                }
                // A toggle group joins several toggles of the art: one made for a lone toggle would keep it on.
                if (ft == typeof(UI.ToggleGroup)) continue;
                var art = FieldComponents(target.GetType(), f.Name, path + "." + f.Name);
                if (ft == typeof(GameObject))
                {
                    // A field that the art gives components holds a prefab: an asset of its own (filled as one), not a child.
                    var go = art == null ? NewChild(owner, f.Name) : new GameObject(f.Name, false, true);
                    f.SetValue(target, go);
                    go.m_ActiveSelf = !StartsInactive(target.GetType(), f.Name, path + "." + f.Name);
                    if (art == null || depth >= MaxDepth) continue;
                    foreach (var type in art) EngineLoop.AddComponent(go, type, false);
                    FillObject(go, depth + 1, new HashSet<Type>(art), path + "." + f.Name);
                    continue;
                }
                if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (art != null) ft = art[0];
                    if (ft.IsAbstract || depth >= MaxDepth || chain.Contains(ft)) continue;
                    var child = NewChild(IsGrouped(target.GetType(), f.Name, path + "." + f.Name) ? NewChild(owner, f.Name + "Group") : owner, f.Name);
                    child.m_ActiveSelf = !StartsInactive(target.GetType(), f.Name, path + "." + f.Name);
                    var comp = ft == typeof(Transform) || ft == typeof(RectTransform)
                        ? child.m_Transform
                        : EngineLoop.AddComponent(child, ft, false);
                    foreach (var other in art?.Skip(1) ?? Enumerable.Empty<Type>())
                        if (child.GetComponent(other) == null) EngineLoop.AddComponent(child, other, false);
                    f.SetValue(target, comp);
                    var inner = new HashSet<Type>(chain) { ft };
                    FillObject(child, depth + 1, inner, path + "." + f.Name);
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(ft)) continue;
                if (depth < MaxDepth && !ft.IsValueType)
                {
                    var instance = SerializationRules.CreatePlain(ft);
                    if (instance == null) continue;
                    f.SetValue(target, instance);
                    Fill(instance, owner, depth + 1, chain, path + "." + f.Name);
                }
            }
            // "Class._group > _field, …" in Resources/Prefabs.txt: those fields' objects lie under the group's in the art.
            foreach (var f in SerializationRules.SerializedFields(target.GetType()))
                for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    if (s_PrefabComponents.TryGetValue(t.Name + "." + f.Name + ">", out var fields) && ObjectOf(target, f) is GameObject group)
                        foreach (var child in SerializationRules.SerializedFields(target.GetType()).Where(x => fields.Contains(x.Name)).Select(x => ObjectOf(target, x)).Where(x => x != null && x != group))
                        {
                            child.m_Transform.m_Parent?.m_Children.Remove(child.m_Transform);
                            child.m_Transform.m_Parent = group.m_Transform;
                            group.m_Transform.m_Children.Add(child.m_Transform);
                        }
        }

        private static GameObject ObjectOf(object target, FieldInfo field)
        {
            var value = field.GetValue(target);
            return value as GameObject ?? (value as Component)?.gameObject;
        }

        internal static bool IsStruct(Type t) { return t.IsValueType && !t.IsPrimitive && !t.IsEnum; }

        private static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name, false, true);
            child.m_Transform.m_Parent = parent.m_Transform;
            parent.m_Transform.m_Children.Add(child.m_Transform);
            return child;
        }
    }

    /// <summary>Which fields Unity would serialize, and how Instantiate copies them.</summary>
    internal static class SerializationRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSystemType(Type t)
        {
            var ns = t.Namespace ?? "";
            return t.Assembly == typeof(object).Assembly || ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal);
        }

        internal static bool IsSerializableType(Type t, bool allowCollections = true)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (IsList(t)) return allowCollections && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsAbstract || t.IsGenericTypeDefinition || IsSystemType(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(t);
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            var result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        internal static object CreatePlain(Type t)
        {
            if (t.IsAbstract || t.IsInterface) return null;
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t); }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array a:
                {
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return copy;
                }
                case Events.UnityEventBase _:
                    // A UnityEvent comes out blank here, without the persistent listeners that
                    // Unity's Instantiate carries over to the copy.
                    return CreatePlain(value.GetType());
            }
            var type = value.GetType();
            if (AssetStore.IsStruct(type)) CopyFields(value, value, map, depth + 1);
            if (type.IsValueType) return value;
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth));
                return list;
            }
            if (depth > 10) return null;
            var plain = CreatePlain(type);
            if (plain != null) CopyFields(value, plain, map, depth + 1);
            return plain;
        }
    }

    /// <summary>Object.Instantiate: a live copy of the same hierarchy with the same component types and serialized values.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            EngineLoop.EnsureMainThread();

            GameObject sourceRoot;
            if (original is GameObject g) sourceRoot = g;
            else if (original is Component c) sourceRoot = c.gameObject;
            else
            {
                var copy = original.CloneAsNew();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && !(sc is Transform))
                    SerializationRules.CopyFields(sc, pair.Value, map, 0);

            var t = root.m_Transform;
            if (parent != null)
            {
                var worldPos = sourceRoot.m_Transform.position;
                var worldRot = sourceRoot.m_Transform.rotation;
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldPositionStays)
                {
                    t.position = worldPos;
                    t.rotation = worldRot;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;

            if (parent == null || parent.m_GameObject.m_IsLive) EngineLoop.MakeLive(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, false, src.m_Transform is RectTransform);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.m_Transform.CopyLocalValues(src.m_Transform);
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            foreach (var comp in src.m_Components)
            {
                if (comp is Transform || comp.m_Destroyed) continue;
                var c = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.m_GameObject = dst;
                dst.m_Components.Add(c);
                map[comp] = c;
            }
            foreach (var child in src.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                var d = CloneTree(child.m_GameObject, map);
                d.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(d.m_Transform);
            }
            return dst;
        }
    }
}
