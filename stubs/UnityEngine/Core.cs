// Stand-in for the Unity engine (stubs/UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the coroutine and yield types, keeping a real object hierarchy; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        internal Object Copy() { var copy = (Object)MemberwiseClone(); copy.instanceId = ++nextId; copy.destroyed = false; return copy; }
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A non-GameObject original, such as a ScriptableObject, is copied shallowly in
                // this stub, so its lists, arrays and class fields are shared with the copy,
                // unlike Unity, which gives the copy its own serialized data.
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = source.CloneHierarchy(map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map) if (pair.Value is Component c) c.RemapReferences(map);
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            clone.AttachToScene();
            return original is GameObject ? clone : map[original];
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            StandIn.QueueDestroy(obj, Time.time + t);
        }
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        /// <summary>
        /// This stub destroys an asset such as a loaded prefab like any other object, unlike Unity,
        /// which refuses to destroy an asset and logs an error unless allowDestroyingAssets is
        /// passed.
        /// </summary>
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        internal static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.live.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, keptOnLoad, dying;
        // a blank placeholder of a prefab that is not shipped (see Resources), or a part of one
        internal bool blank;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object starts with a RectTransform in this stub, unlike Unity, where a new
            // object gets a plain Transform unless a RectTransform is added.
            AddInternal(new RectTransform());
            AttachToScene();
            foreach (var t in components) AddComponent(t);
        }
        GameObject(bool asset) { }

        // an asset (a loaded prefab) is outside the scene: its components get no lifecycle until instantiated
        internal static GameObject NewAsset(string name)
        {
            var go = new GameObject(false) { name = name, blank = true };
            go.AddInternal(new RectTransform());
            return go;
        }

        internal void AttachToScene()
        {
            if (inScene) return;
            inScene = true;
            live.Add(this);
            foreach (Transform child in transform) child.gameObject.AttachToScene();
            if (transform.parent == null) Activate();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept as the tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        internal string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value)
            {
                bool was = activeInHierarchy;
                active = false;
                if (was) Deactivate();
            }
            else
            {
                active = true;
                if (activeInHierarchy) Activate();
            }
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray()) if (c is Behaviour b) b.ObjectActivated();
            foreach (Transform child in transform.ChildrenCopy()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b) b.ObjectDeactivated();
            foreach (Transform child in transform.ChildrenCopy()) if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        void AddInternal(Component c) { c.owner = this; components.Add(c); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && FindComponent(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(type)) return FindComponent(type) ?? transform;
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is MonoBehaviour) SerializedDefaults(c, blank ? this : null);
            // A blank placeholder's new ScrollRect gets a Viewport child holding a Content child
            // in this stub, unlike Unity, where AddComponent leaves viewport and content null.
            if (blank && c is UI.ScrollRect scroll)
            {
                scroll.viewport = (RectTransform)BlankChild("Viewport", true).transform;
                scroll.content = (RectTransform)scroll.viewport.gameObject.BlankChild("Content", true).transform;
            }
            AddInternal(c);
            if (c is Behaviour b && activeInHierarchy) b.ObjectActivated();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// On a blank placeholder a part that is not found is made and added in this stub (see
        /// BlankSubclassPart and BlankOwnPart), unlike Unity, which returns null.
        /// </summary>
        public Component GetComponent(Type type) => FindComponent(type) ?? BlankSubclassPart(type, false) ?? BlankOwnPart(type);
        internal Component FindComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        internal T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        // (a blank placeholder holding the part only on inactive objects answers none, as Unity does: a trade board slot's hidden card)
        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault()
            ?? (includeInactive || GetComponentsInChildren(type, true).Length == 0 ? BlankSubclassPart(type, true) ?? BlankPart(type) : null);

        // As Unity's serializer leaves a new script: no serialized string, array, list or serializable class is null.
        // A blank placeholder (a prefab that is not shipped, see Resources) also holds, blank, the objects, parts, art
        // (meshes, materials, ...) and settings assets its fields name (not those hidden from the editor), however deep;
        // a part or settings asset of a type being filled further up serves for a field of its type (a part of the type on
        // the same object too), and a serializable class within itself stays null, so the fill ends.
        [ThreadStatic] static List<object> filling;
        internal static void SerializedDefaults(object o, GameObject blankOwner)
        {
            filling = filling ?? new List<object>();
            filling.Add(o);
            try
            {
                for (var t = o.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.GetValue(o) != null) continue;
                        var ft = f.FieldType;
                        if (ft == typeof(string)) f.SetValue(o, "");
                        else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, BlankArray(ft.GetElementType(), blankOwner));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                        else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        { if (Filling(ft) != null) continue; var v = Activator.CreateInstance(ft); SerializedDefaults(v, blankOwner); f.SetValue(o, v); }
                        else if (blankOwner == null || f.IsDefined(typeof(HideInInspector), true)) continue;
                        else if (ft == typeof(GameObject)) f.SetValue(o, blankOwner.BlankChild(f.Name, true));
                        else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(o, blankOwner.BlankChild(f.Name, true).transform);
                        else if (typeof(Object).IsAssignableFrom(ft) && ft.Assembly == typeof(GameObject).Assembly && ft != typeof(Object) && !typeof(Component).IsAssignableFrom(ft) && !typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                        { var art = (Object)Activator.CreateInstance(ft); art.name = f.Name; f.SetValue(o, art); }
                        else if (typeof(Component).IsAssignableFrom(ft)) f.SetValue(o, blankOwner.FindComponent(ft) ?? (Component)Filling(ft) ?? blankOwner.BlankPart(ft));
                        else if (typeof(ScriptableObject).IsAssignableFrom(ft) && Filling(ft) is ScriptableObject above) f.SetValue(o, above);
                        else if (typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract)
                        { var so = ScriptableObject.CreateInstance(ft); so.name = f.Name; SerializedDefaults(so, blankOwner); f.SetValue(o, so); }
                    }
            }
            finally { filling.RemoveAt(filling.Count - 1); }
        }

        // the nearest object of this type being filled further up
        static object Filling(Type type) => filling.LastOrDefault(type.IsInstanceOfType);

        // an empty array; a blank placeholder's array of serializable settings holds one blank entry
        static Array BlankArray(Type element, GameObject blankOwner)
        {
            bool entry = blankOwner != null && element.IsClass && element.IsSerializable && element.Assembly != typeof(GameObject).Assembly
                && !typeof(Object).IsAssignableFrom(element) && element != typeof(string) && element.GetConstructor(Type.EmptyTypes) != null && Filling(element) == null;
            var array = Array.CreateInstance(element, entry ? 1 : 0);
            if (entry) { var v = Activator.CreateInstance(element); SerializedDefaults(v, blankOwner); array.SetValue(v, 0); }
            return array;
        }

        // a blank placeholder holds, blank, the part its code asks it for
        Component BlankOwnPart(Type type)
        {
            if (!blank || dying || destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            return AddComponent(type);
        }

        // a blank placeholder asked for a script of a subclass of a script it holds (a screen's code asking for a base
        // class, then for its subclass) holds one script of the subclass, which answers both: it takes the held one's
        // place, fields and state, and the scripts that referred to that one refer to it
        Component BlankSubclassPart(Type type, bool children)
        {
            if (!blank || type.IsAbstract || !typeof(MonoBehaviour).IsAssignableFrom(type)) return null;
            var held = (children ? GetComponentsInChildren(typeof(MonoBehaviour), true) : GetComponents(typeof(MonoBehaviour)))
                .FirstOrDefault(c => c.owner.blank && c.GetType() != type && c.GetType().IsAssignableFrom(type) && c.GetType().Assembly != typeof(GameObject).Assembly);
            if (held == null) return null;
            var part = (Component)Activator.CreateInstance(type, true);
            for (var t = held.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(part, f.GetValue(held));
            var owner = held.owner;
            owner.components[owner.components.IndexOf(held)] = part;
            StandIn.Replace((MonoBehaviour)held, (MonoBehaviour)part);
            SerializedDefaults(part, owner);
            var map = new Dictionary<Object, Object> { [held] = part };
            foreach (var go in live.Concat(owner.transform.root.gameObject.GetComponentsInChildren(typeof(Transform), true).Select(t => t.gameObject)).Distinct().ToArray())
                foreach (var c in go.components) c.RemapReferences(map);
            return part;
        }

        // a blank child object, inactive until its parts are in (active: at once)
        internal GameObject BlankChild(string childName, bool active = false)
        {
            var child = new GameObject(false) { name = childName, blank = true, active = active };
            child.AddInternal(new RectTransform());
            child.transform.SetParent(transform, false);
            return child;
        }

        // the blank part of type T that a blank placeholder holds for its code to find
        internal Component BlankPart(Type type)
        {
            if (!blank || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var child = BlankChild(type.Name);
            var c = child.AddComponent(type);
            child.SetActive(true);
            return c;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(type, includeInactive, found);
            return found.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents(type));
            foreach (Transform child in transform) child.gameObject.Collect(type, includeInactive, found);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        /// <summary>
        /// A blank placeholder with nothing of the type above it gets one added to its topmost
        /// blank ancestor in this stub, unlike Unity, which returns null.
        /// </summary>
        internal Component GetComponentInParent(Type type) => GetComponentsInParent(type, false).FirstOrDefault() ?? BlankRootPart(type);

        // a blank placeholder's root holds, blank, what its parts look for above them (a screen's Canvas)
        Component BlankRootPart(Type type)
        {
            GameObject top = null;
            for (var t = transform; t != null && t.gameObject.blank; t = t.parentInternal) top = t.gameObject;
            if (top == null || type.IsAbstract || type.IsInterface || typeof(Transform).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            return top.AddComponent(type);
        }
        internal Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents(type));
            return found.ToArray();
        }

        internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(false) { name = name, tag = tag, layer = layer, active = active, blank = blank };
            map[this] = copy;
            foreach (var c in components)
            {
                if (c.destroyed) continue;
                var cc = c.CopyFor(copy);
                map[c] = cc;
                copy.components.Add(cc);
            }
            foreach (Transform child in transform)
            {
                var cg = child.gameObject.CloneHierarchy(map);
                cg.transform.parentInternal = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed || dying) return;
            if (activeInHierarchy) Deactivate();
            dying = true;
            foreach (Transform child in transform.ChildrenCopy()) child.gameObject.DestroyNow();
            // each script's OnDestroy runs while the object still holds all its parts, as in Unity
            foreach (var c in components.ToArray()) if (c is Behaviour b && !b.destroyed) b.BeforeDestroy();
            foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            var t = transform;
            t.parentInternal?.children.Remove(t);
            t.parentInternal = null;
            t.destroyed = true;
            live.Remove(this);
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }
        internal bool CompareTag(string t) => owner.tag == t;

        public T GetComponent<T>() => owner.GetComponent<T>();
        // calls the method of this name on each script of the object (as an animation's event does)
        public void SendMessage(string methodName) { foreach (var b in owner.GetComponents<MonoBehaviour>()) b.CallByName(methodName, null); }
        internal T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        // as Unity's Instantiate: the copy's serialized fields are copies of the original's (lists, arrays and
        // serializable classes too), its other fields hold what a new script starts with
        internal virtual Component CopyFor(GameObject copy)
        {
            var c = (Component)Copy();
            c.owner = copy;
            c.ResetCopy();
            // an event's listeners added at run time stay with the original (the engine's controls: onClick, onValueChanged, ...)
            for (var t = GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Events.UnityEventBase e) f.SetValue(c, CopySerialized(e, 0));
            if (this is MonoBehaviour)
            {
                var fresh = Activator.CreateInstance(GetType(), true);
                foreach (var f in ScriptFields(GetType()))
                    f.SetValue(c, IsSerialized(f) ? CopySerialized(f.GetValue(this), 0) : f.GetValue(fresh));
            }
            return c;
        }
        internal virtual void ResetCopy() { }

        static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (var t = type; t != null && t.Assembly != typeof(Component).Assembly && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, 0);

        static bool IsSerializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && depth == 0 && IsSerializable(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializable(t.GetGenericArguments()[0], 1);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == typeof(Component).Assembly) return true;
            return t.IsSerializable && !(t.Namespace ?? "").StartsWith("System");
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CopySerialized(object v, int depth)
        {
            if (v == null || v is string || v is Object || v.GetType().IsValueType || depth > 10) return v;
            // An event is replaced by a new, empty one of its type in this stub, so the copy keeps
            // none of its listeners, unlike Unity, which copies the persistent listeners set in
            // the editor.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopySerialized(a.GetValue(i), depth + 1), i);
                return copy;
            }
            if (v is System.Collections.IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(CopySerialized(e, depth + 1));
                return copy;
            }
            // A non-Object class defined in this stub's assembly is shared with the copy rather
            // than copied, unlike Unity, which gives the copy its own serialized values.
            if (v.GetType().Assembly == typeof(Component).Assembly) return v;
            var clone = memberwiseClone.Invoke(v, null);
            foreach (var f in ScriptFields(v.GetType()))
                if (IsSerialized(f)) f.SetValue(clone, CopySerialized(f.GetValue(v), depth + 1));
            return clone;
        }

        // point fields that refer to objects of the copied hierarchy at their copies, as Unity's Instantiate does,
        // in the copy's own serialized lists, arrays and serializable classes too
        internal void RemapReferences(Dictionary<Object, Object> map) => Remap(this, map, 0);

        static object Remap(object o, Dictionary<Object, Object> map, int depth)
        {
            if (o is Object obj && !(o is Component && depth == 0)) return map.TryGetValue(obj, out var to) ? to : o;
            if (o == null || o is string || o.GetType().IsValueType || depth > 10) return o;
            if (o is System.Collections.IList list && (o is Array || o.GetType().IsGenericType && o.GetType().GetGenericTypeDefinition() == typeof(List<>)))
            {
                for (int i = 0; i < list.Count; i++) list[i] = Remap(list[i], map, depth + 1);
                return o;
            }
            if (o.GetType().Assembly == typeof(Component).Assembly && depth > 0) return o;
            foreach (var f in ScriptFields(o.GetType()))
            {
                var v = f.GetValue(o);
                if (v is Object || v != null && !(v is string) && !v.GetType().IsValueType && IsSerialized(f))
                {
                    var to = Remap(v, map, depth + 1);
                    if (!ReferenceEquals(to, v)) f.SetValue(o, to);
                }
            }
            return o;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform destroys its whole object in this stub, unlike Unity, which
            // refuses and logs an error telling the caller to destroy the GameObject instead.
            if (this is Transform) { if (!owner.dying) Object.DestroyImmediate(owner); return; }
            if (this is Behaviour b && !owner.dying) b.BeforeDestroy();
            owner.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, onEnabled;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner == null || !owner.activeInHierarchy) return;
                if (value) ObjectActivated(); else Disable();
            }
        }
        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;

        internal override void ResetCopy() { awoken = false; onEnabled = false; }

        internal void ObjectActivated()
        {
            if (destroyed || !owner.inScene) return;
            if (!awoken) { awoken = true; Awakened(); }
            if (isEnabled && !onEnabled && owner.activeInHierarchy) { onEnabled = true; Enabled(); }
        }
        internal void ObjectDeactivated() { if (onEnabled) Disable(); }
        void Disable() { onEnabled = false; Disabled(); }
        internal void BeforeDestroy()
        {
            if (onEnabled) Disable();
            if (awoken) Destroyed();
        }
        internal virtual void Awakened() { }
        internal virtual void Enabled() { }
        internal virtual void Disabled() { }
        internal virtual void Destroyed() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<CoroutineRunner> routines = new List<CoroutineRunner>();
        internal List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal override void ResetCopy()
        {
            base.ResetCopy();
            started = false;
            routines = new List<CoroutineRunner>();
            invokes = new List<InvokeEntry>();
        }

        internal override void Awakened() { StandIn.Register(this); CallByName("Awake", null); }
        internal override void Enabled() { CallByName("OnEnable", null); }
        internal override void Disabled()
        {
            if (!owner.activeInHierarchy) StopAllCoroutines();
            CallByName("OnDisable", null);
        }
        internal override void Destroyed()
        {
            StopAllCoroutines();
            CancelInvoke();
            CallByName("OnDestroy", null);
            StandIn.Unregister(this);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly string[] messages = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit" };
        // the method Unity would call by this name: the most derived one, parameterless for the engine's messages
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            int maxArgs = Array.IndexOf(messages, name) >= 0 ? 0 : 1;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= maxArgs && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal object CallByName(string name, object arg)
        {
            var m = FindMethod(GetType(), name);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && name != "Awake") StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, this); return null; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var runner = new CoroutineRunner(this, routine);
            routines.Add(runner);
            runner.Step();
            return runner.handle;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var r in routines.ToArray()) if (r.root == routine) r.Stop(); }
        public void StopAllCoroutines() { foreach (var r in routines.ToArray()) r.Stop(); }

        /// <summary>
        /// A name that finds no method does nothing when its time comes in this stub, unlike Unity,
        /// which logs an error that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time) => invokes.Add(new InvokeEntry { method = methodName, at = Time.time + time, rate = -1 });
        internal void CancelInvoke() => invokes.Clear();

        internal void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                CallByName(i.method, null);
            }
        }
    }

    internal class InvokeEntry { public string method; public float at, rate; }

    public sealed class Coroutine : YieldInstruction
    {
        internal CoroutineRunner runner;
        internal bool done => runner.finished;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>
        /// keepWaiting is internal abstract here, so no class outside this assembly can derive from
        /// CustomYieldInstruction, unlike Unity, where scripts write their own yield instructions.
        /// </summary>
        internal abstract bool keepWaiting { get; }
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => keepWaiting;
        void IEnumerator.Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        internal override bool keepWaiting => !predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Done from the start in this stub unless set otherwise, so a coroutine yielding it
        /// resumes at its next check, unlike Unity, where isDone turns true only once the work
        /// finishes.
        /// </summary>
        internal bool isDone { get; set; } = true;
    }

    // runs one coroutine: a stack of enumerators, waiting on what the top one yields
    internal sealed class CoroutineRunner
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly Coroutine handle = new Coroutine();
        internal bool finished;
        object waiting;
        float waitUntil;
        int yieldedAt;

        public CoroutineRunner(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
            handle.runner = this;
        }

        internal void Stop() { finished = true; owner.routines.Remove(this); }

        internal bool Ready(bool atEndOfFrame)
        {
            if (finished) return false;
            switch (waiting)
            {
                case WaitForEndOfFrame _: return atEndOfFrame;
                case WaitForSeconds _: return !atEndOfFrame && Time.time >= waitUntil;
                case Coroutine c: return !atEndOfFrame && c.done;
                case AsyncOperation op: return !atEndOfFrame && op.isDone;
                default: return !atEndOfFrame && Time.frameCount > yieldedAt;
            }
        }

        internal void Step()
        {
            waiting = null;
            while (!finished && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, owner); Stop(); return; }
                if (finished) return;
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = y;
                yieldedAt = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            Stop();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            GameObject.SerializedDefaults(so, null);
            so.Call("Awake");
            so.Call("OnEnable");
            return so;
        }
        void Call(string method) => MonoBehaviour.FindMethod(GetType(), method)?.Invoke(this, null);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor is declared in this stub, so m_Type1 and m_Type2 stay
        /// null, unlike Unity, whose RequireComponent also takes two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
