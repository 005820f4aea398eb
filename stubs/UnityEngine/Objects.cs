// Stand-in for the Unity engine: game objects, their transforms and the components that the scripts and the start use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)this.components.Find(component => component is T);

        public static GameObject FindGameObjectWithTag(string tag) => all.Find(gameObject => gameObject.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => this.gameObject.transform;

        public string tag => this.gameObject.tag;

        public override string name => this.gameObject.name;

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: assigning it keeps localPosition, so the world position moves with the
        /// new parent, whereas Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform root => this.parent == null ? this : this.parent.root;

        public Vector3 position
        {
            get => this.parent == null ? this.localPosition : this.parent.position + this.parent.rotation * this.localPosition;
            set => this.localPosition = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * (value - this.parent.position);
        }

        public Quaternion rotation
        {
            get => this.parent == null ? this.localRotation : this.parent.rotation * this.localRotation;
            set => this.localRotation = this.parent == null ? value : Quaternion.Inverse(this.parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => this.rotation.eulerAngles;
            set => this.rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => this.rotation * new Vector3(0.0f, 0.0f, 1.0f);

        public Vector3 right => this.rotation * new Vector3(1.0f, 0.0f, 0.0f);

        public void Rotate(Vector3 eulers)
        {
            this.localRotation = this.localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - this.position;
            this.rotation = Quaternion.Euler(-MathF.Asin(direction.y / direction.magnitude) * Mathf.Rad2Deg, MathF.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0.0f);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public float radius;
    }

    public class SphereCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        internal float height = 2.0f;

        public bool isGrounded { get; private set; }

        /// <summary>
        /// Moves freely down to a floor at half the height and ignores every collider, where
        /// Unity's controller is stopped by colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 position = this.transform.position + motion;
            this.isGrounded = position.y <= this.height / 2;
            if (this.isGrounded)
            {
                position.y = this.height / 2;
            }
            this.transform.position = position;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal float fallSpeed;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }
}
