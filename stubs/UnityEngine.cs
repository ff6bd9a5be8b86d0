// Stand-in for the Unity engine (UnityEngine), with no physics or rendering: the host loads the scene
// (Engine.Load), runs frames (Engine.Frame) and reports contacts (GameObject.SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static bool loading;

        // Replaces the scene with the objects that build makes, then wakes them.
        public static void Load(Action build)
        {
            GameObject.scene.Clear();
            MonoBehaviour.coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            AudioSource.Started.Clear();
            loading = true;
            build();
            loading = false;
            GameObject.scene.Where(g => !g.transform.parent).ToList().ForEach(g => g.Wake());
        }

        // Pending Start calls, Update, coroutines, then tweens.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            behaviours.ForEach(b => Send(b, "Update"));
            foreach (var coroutine in MonoBehaviour.coroutines.ToArray())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy || coroutine.IsDue && !coroutine.Step())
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
                var method = type.GetMethod(methodName, FIELDS);
                if (method != null)
                {
                    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
                    return;
                }
            }
        }
    }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        // Clones the object's tree into the scene; references inside the tree point to the clones.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = (original as GameObject ?? (original as Component).gameObject).Copy(null, map);
            foreach (var clone in map.Values.OfType<Component>())
            {
                for (var type = clone.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Engine.FIELDS))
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

        // Lists are copied, as the engine copies serialized lists.
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.GetValueOrDefault(obj, obj);
            if (value is not IList list || value is Array) return value;
            var copy = (IList)Activator.CreateInstance(list.GetType());
            foreach (var item in list) copy.Add(Remap(item, map));
            return copy;
        }

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Destruction happens at once and, for a component, removes its whole GameObject, whereas
        /// Unity's Destroy waits for the frame's end and removes only the component passed.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject ?? (obj as Component).gameObject).Destroy();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Live, active scene objects in the order they were made; prefabs are not in the scene.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private readonly bool isAsset;

        // An asset, such as a prefab, stays out of the scene and is never woken.
        public GameObject(string name = "GameObject", bool isAsset = false)
        {
            this.name = name;
            this.isAsset = isAsset;
            components.Add(transform = new Transform { gameObject = this });
            if (!isAsset) scene.Add(this);
        }

        public Transform transform { get; }
        public string tag;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (!Engine.loading && !isAsset && activeInHierarchy) (component as MonoBehaviour)?.Wake();
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Turning an object off sends no OnDisable, unlike Unity; only turning it back on reaches
        /// the behaviours, through Wake and OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            var wasActive = activeSelf;
            activeSelf = value;
            if (value && !wasActive) Wake();
        }

        /// <summary>
        /// A message that no behaviour handles is dropped silently, whereas Unity's default options
        /// log an error.
        /// </summary>
        public void SendMessage(string methodName, object value) =>
            components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, methodName, value));

        internal void Wake()
        {
            if (isAsset || !activeInHierarchy) return;
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Wake());
            transform.children.ToList().ForEach(c => c.gameObject.Wake());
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
            transform.children.ForEach(c => c.gameObject.Copy(clone.transform, map));
            return clone;
        }

        internal void Destroy()
        {
            transform.children.ToList().ForEach(c => c.gameObject.Destroy());
            // Only OnDestroy is sent, whereas Unity first sends OnDisable to enabled behaviours.
            components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, "OnDestroy"));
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
        /// <summary>
        /// This is a plain field on every Component: setting it sends neither OnEnable nor
        /// OnDisable, which Unity's Behaviour.enabled does.
        /// </summary>
        public bool enabled = true;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => !gameObject.activeInHierarchy ? null :
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;
        private bool awake;

        // Runs the routine to its first yield at once, the rest on later frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) coroutines.Add(coroutine);
            return coroutine;
        }

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Engine.Send(this, "Awake");
            }
            if (enabled) Engine.Send(this, "OnEnable");
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        private int frame;
        private float resumeAt;

        internal bool IsDue => frame < Time.frameCount && Time.time >= resumeAt;

        internal bool Step()
        {
            frame = Time.frameCount;
            if (!routine.MoveNext()) return false;
            // A yielded IEnumerator or Coroutine is not waited on as in Unity; any value other
            // than WaitForSeconds resumes the routine next frame.
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0.0f;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // No scale; rotation is about z only.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }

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

        public void SetParent(Transform newParent)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            (position, rotation) = (worldPosition, worldRotation);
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
        public static float deltaTime, time;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the first camera on an active object, of any tag and enabled or not, whereas
        /// Unity picks an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public float orthographicSize;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>
        /// The camera's rotation is ignored and the view is always orthographic, whereas Unity
        /// applies both the rotation and the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + new Vector3(
            (point.x / pixelWidth * 2.0f - 1.0f) * orthographicSize * aspect,
            (point.y / pixelHeight * 2.0f - 1.0f) * orthographicSize, point.z);
    }

    // One touch, also mouse button 0: pressed in the current frame, released in the next.
    public static class Input
    {
        private static Vector2 position;
        private static bool held;
        private static int downFrame = -1;
        private static int upFrame = -1;

        public static bool multiTouchEnabled;
        public static Touch[] touches => held || GetMouseButtonUp(0) ? new[] { new Touch { position = position } } : new Touch[0];
        public static Vector3 mousePosition => position;

        /// <summary>
        /// The button argument is ignored, so every button reads the one pressed state, whereas
        /// Unity tracks each button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => downFrame == Time.frameCount;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => upFrame == Time.frameCount;

        public static void Press(Vector2 at) => (position, held, downFrame) = (at, true, Time.frameCount);
        public static void Drag(Vector2 at) => position = at;
        public static void Release(Vector2 at) => (position, held, upFrame) = (at, false, Time.frameCount + 1);
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0.0f, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points;
    }

    // A contact, reported by the host.
    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        // The clips started, by name, for the host to read and clear.
        public static readonly List<string> Started = new List<string>();

        public AudioClip clip;
        public float volume = 1.0f;
        /// <summary>
        /// Stays true until Stop, since nothing ends the clip, whereas Unity clears it when
        /// playback finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Started.Add(clip.name);
        }

        public void Stop() => isPlaying = false;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the instance, whereas Unity's CreateInstance also sends Awake and
        /// OnEnable to it.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    // Reads the fields of [Serializable] types.
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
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

    public class PointerEventData { }
}
