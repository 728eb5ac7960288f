// Stand-in for the Unity engine: objects, game objects, components and transforms, as the scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed,
                 bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // A copy in the running scene, with copies of the components and their field values.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, active = source.active };
            copy.components.Clear();
            foreach (Component part in source.components)
            {
                // Fields are copied shallowly, so a field pointing at the source object or its
                // parts still points there; Unity repoints such references at the copy.
                Component clone = (Component)part.MemberwiseClone();
                clone.gameObject = copy;
                clone.stage = 0;
                copy.components.Add(clone);
            }
            copy.transform = (Transform)copy.components[0];
            if (original is GameObject)
                return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform place = (copy as GameObject ?? (copy as Component).gameObject).transform;
            place.position = position;
            place.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.destroys.Add((obj, Engine.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; internal set; }

        // A prefab is a template outside the running scene: never updated or found.
        public GameObject(string name = "GameObject", bool prefab = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!prefab)
                Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable message follows, as it would in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            // A destroyed component stays in the list and can still be returned here; Unity
            // removes it from its object.
            foreach (Component part in components)
                if (part is T found)
                    return found;
            return default;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T part = new T { gameObject = this };
            components.Add(part);
            return part;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(obj => obj.active && obj.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal int stage; // 0 new, 1 awake, 2 started

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position,
                       localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        // The scripts only turn about z.
        public Vector3 up => new Vector3(-Mathf.Sin(rotation.eulerAngles.z * System.MathF.PI / 180), Mathf.Cos(rotation.eulerAngles.z * System.MathF.PI / 180), 0);

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }
}
