// Stand-in for the Unity engine: the scene's objects, their components, lifetime and messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes a GameObject out of the scene with its children, or one component off its object.
        public static void Destroy(Object obj)
        {
            // Takes effect at once here, so the object reads as null straight after the call;
            // Unity waits until the end of the current update loop.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Destroy(child.gameObject);
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (Component part in gameObject.components)
            {
                part.destroyed = true;
            }
            gameObject.destroyed = true;
            GameObject.all.Remove(gameObject);
        }

        // A copy of the hierarchy and its components with their field values, in the scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, where Unity adds "(Clone)", and its behaviours
            // first get Awake in the next Engine.RunFrame, where Unity calls Awake inside
            // Instantiate.
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        // Every object that is not destroyed, in the order made; objects under a prefab are out of the scene.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string name, tag = "Untagged";
        // Set by the host on an object it keeps out of the scene, to copy with Instantiate.
        public bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; }
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !destroyed && !transform.root.gameObject.isPrefab;

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, as Unity would call them.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.RunFrame here; Unity calls it inside AddComponent
            // when the object is active.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, where Unity throws; the first match in order of
            // making is the one returned.
            return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && g.inScene);
        }

        // Calls the method of that name on each behaviour; one declared with no parameter gets none.
        public void SendMessage(string methodName, object value = null)
        {
            // A missing receiver is skipped silently here, where Unity logs an error by default,
            // and inactive objects still get the message, which Unity does not send to them.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => System.Console.WriteLine(message);

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName), methodName);
        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);

        // Runs to the first yield at once; the frames step it from the next frame on.
        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { routine = routine, name = name, frame = Time.frameCount };
            if (coroutine.Next())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        internal void StepCoroutines()
        {
            // Coroutines of an inactive object only pause here, as the frame skips it, and go on
            // once it is active again; Unity stops them when the object is deactivated.
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.frame < Time.frameCount && coroutines.Contains(coroutine) && !coroutine.Step())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // Messages are called by name, private ones too, as Unity does.
        internal object Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method?.GetParameters().Length > 0 ? new[] { value } : null;
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            clone.coroutines = new List<Coroutine>();
            return clone;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string name;
        internal int frame;
        float wait;

        // Runs to the next yield; false once the routine has ended.
        internal bool Next()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            wait = routine.Current is WaitForSeconds delay ? delay.seconds : 0;
            return true;
        }

        internal bool Step() => (wait -= Time.deltaTime) > 0 || Next();
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum Space
    {
        World,
        Self
    }

    // World pose comes through the parents; there is no scale.
    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        // Keeps the world pose.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root => _parent is null ? this : _parent.root;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        // Points forward at the target, with no roll.
        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            float pitch = -System.MathF.Asin(direction.y / direction.magnitude);
            float yaw = System.MathF.Atan2(direction.x, direction.z);
            rotation = Quaternion.Euler(pitch * Mathf.Rad2Deg, yaw * Mathf.Rad2Deg, 0);
        }
    }
}
