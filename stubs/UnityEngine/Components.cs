// Stand-in for the Unity engine: the components that the scripts use, holding their state; nothing is simulated or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Only a Rigidbody on the same object counts here; in Unity a collider also attaches to
        /// one on a parent.
        /// </summary>
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class HingeJoint : Component
    {
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.GetValueOrDefault(index);
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Camera : Component
    {
        // The camera on the first active scene object tagged "MainCamera".
        public static Camera main => GameObject.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy && g.inScene)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 normal)
        {
            this.normal = normal;
        }

        public Vector3 normal { get; }
    }

    // Made by the host, which plays the part of physics.
    public class Collision
    {
        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
    }
}
