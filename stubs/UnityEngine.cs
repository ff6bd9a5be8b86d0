// Stand-in for the Unity engine (UnityEngine): the object model, lifecycle messages, coroutines and
// the few engine services the game calls. No physics and no rendering: the host reports contacts
// through GameObject.SendMessage and runs frames through Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: loads a scene built in code and runs frames.
    /// </summary>
    public static class Engine
    {
        internal static bool loading;
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

        /// <summary>
        /// Replaces the scene with the objects that build creates, then wakes them all.
        /// </summary>
        public static void Load(Action build)
        {
            GameObject.scene.Clear();
            pendingStart.Clear();
            MonoBehaviour.coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var root in GameObject.scene.Where(g => !g.transform.parent).ToArray())
            {
                root.Wake();
            }
        }

        /// <summary>
        /// Pending Start calls, Update, coroutines, then tweens.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in pendingStart.ToArray().Where(b => b.isActiveAndEnabled))
            {
                pendingStart.Remove(behaviour);
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
            {
                Send(behaviour, "Update");
            }
            foreach (var coroutine in MonoBehaviour.coroutines.ToArray())
            {
                if (!coroutine.owner.isActiveAndEnabled || coroutine.IsDue && !coroutine.Step())
                {
                    MonoBehaviour.coroutines.Remove(coroutine);
                }
            }
            DG.Tweening.DOTween.Step(deltaTime);
        }

        internal static void Send(object target, string methodName, params object[] args)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (method != null)
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                        method.GetParameters().Length == 0 ? null : args, null);
                    return;
                }
            }
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        /// <summary>
        /// Clones the object's whole tree into the scene; references inside the tree point to the
        /// clones, lists are copied.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = source.Copy(null, map);
            foreach (var clone in map.Values.OfType<Component>())
            {
                for (var type = clone.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                        BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(clone, Remap(field.GetValue(clone), map));
                    }
                }
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (!Engine.loading) root.Wake();
            return (T)map[original];
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var clone) ? clone : obj;
            }
            if (value is not IList list)
            {
                return value;
            }
            var copy = (IList)(list is Array array ? array.Clone() : Activator.CreateInstance(list.GetType()));
            for (int i = 0; i < list.Count; i++)
            {
                if (copy is Array) copy[i] = Remap(list[i], map);
                else copy.Add(Remap(list[i], map));
            }
            return copy;
        }

        internal Object Clone() => (Object)MemberwiseClone();

        public static void Destroy(Object obj)
        {
            (obj as GameObject ?? (obj as Component).gameObject).Destroy();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Live, active scene objects only, in the order they were made.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private readonly bool isAsset;

        /// <summary>
        /// An asset, such as a prefab, stays out of the scene and is never woken.
        /// </summary>
        public GameObject(string name = "GameObject", bool isAsset = false)
        {
            this.name = name;
            this.isAsset = isAsset;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!isAsset) scene.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            if (!Engine.loading && !isAsset && activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            !activeInHierarchy ? null : GetComponent<T>() ??
            transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SetActive(bool value)
        {
            var wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive && !Engine.loading) Wake();
        }

        /// <summary>
        /// Calls the method on every script of the object, as the engine does for contacts.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        internal void Wake()
        {
            if (isAsset || !activeInHierarchy) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Wake();
            foreach (var child in transform.children.ToArray()) child.gameObject.Wake();
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            foreach (var component in components.Skip(1))
            {
                var copy = (Component)component.Clone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in transform.children) child.gameObject.Copy(clone.transform, map);
            return clone;
        }

        internal void Destroy()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.Destroy();
            foreach (var behaviour in components.OfType<MonoBehaviour>()) Engine.Send(behaviour, "OnDestroy");
            components.ForEach(c => c.destroyed = true);
            destroyed = true;
            transform.SetParent(null);
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private bool awake;

        /// <summary>
        /// Runs the routine to its first yield at once; the rest runs on later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Step()) coroutines.Add(coroutine);
            return coroutine;
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Engine.Send(this, "Awake");
                Engine.pendingStart.Add(this);
            }
            if (enabled) Engine.Send(this, "OnEnable");
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int frame;
        private float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool IsDue => frame < Time.frameCount && Time.time >= resumeAt;

        internal bool Step()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext()) return false;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0.0f;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Rotation is about z only.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parent ? parent.rotation * localPosition + parent.position : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host sets the size.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
    }

    /// <summary>
    /// Orthographic only.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        public float orthographicSize { get; set; } = 5.0f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + new Vector3(
            (point.x / pixelWidth * 2.0f - 1.0f) * orthographicSize * aspect,
            (point.y / pixelHeight * 2.0f - 1.0f) * orthographicSize, point.z);
    }

    /// <summary>
    /// One touch, which is also mouse button 0. The host presses, drags and releases it.
    /// </summary>
    public static class Input
    {
        private static Vector2 position;
        private static bool held;
        private static int downFrame = -1;
        private static int upFrame = -1;

        public static bool multiTouchEnabled { get; set; }
        public static Touch[] touches => held || GetMouseButtonUp(0) ? new[] { new Touch { position = position } } : new Touch[0];

        public static bool GetMouseButtonDown(int button) => downFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => upFrame == Time.frameCount;

        /// <summary>
        /// Pressed in the current frame.
        /// </summary>
        public static void Press(Vector2 at)
        {
            position = at;
            held = true;
            downFrame = Time.frameCount;
        }

        public static void Drag(Vector2 at)
        {
            position = at;
        }

        /// <summary>
        /// Released in the next frame.
        /// </summary>
        public static void Release(Vector2 at)
        {
            position = at;
            held = false;
            upFrame = Time.frameCount + 1;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0.0f, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1.0f, 1.0f);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; }
    }

    /// <summary>
    /// A contact, reported by the host.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size { get; set; }
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The names of the clips started, for the host to read and clear.
        /// </summary>
        public static readonly List<string> Started = new List<string>();

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1.0f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Started.Add(clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T));
    }

    /// <summary>
    /// Reads the public and [SerializeField] fields, as the engine does.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => objectType
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable = true;
                return property;
            }
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
