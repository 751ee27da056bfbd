// Stand-in for the Unity engine (not to be had here): objects, components, transforms and
// behaviours, with only the members that the game's scripts and its host call.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the original's whole hierarchy; fields that point inside it point at the clones.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = source.Clone(null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (object copy in map.Values)
            {
                (copy as Component)?.Remap(map);
            }
            Engine.Wake(clone);
            return (T)map[original];
        }

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the loaded scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        /// <summary>
        /// Host side: an object kept out of the scene, to be instantiated.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            var prefab = new GameObject(name);
            Engine.roots.Remove(prefab);
            return prefab;
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Unity also sends OnEnable and OnDisable here; this stub sends neither.
            activeSelf = value;
            if (value)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs a MonoBehaviour's Awake inside AddComponent when its object is active.
            // This stub only makes and lists the component, and Awake comes later from
            // Engine.Wake.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        internal GameObject Clone(Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = clone;
            map[transform] = clone.transform;
            if (parent != null)
            {
                clone.transform.parent = parent;
            }
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.rotation = transform.rotation;
            for (int i = 1; i < components.Count; i++)
            {
                Component copy = components[i].CloneTo(clone);
                map[components[i]] = copy;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(clone.transform, map);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CloneTo(GameObject owner)
        {
            // MemberwiseClone copies every field, serialized or not, and leaves arrays and lists
            // shared with the original. Unity's Instantiate copies only serialized fields and
            // gives the clone its own arrays.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = false;
            }
            owner.components.Add(copy);
            return copy;
        }

        internal void Remap(Dictionary<object, object> map)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Object && map.TryGetValue(value, out object clone))
                    {
                        field.SetValue(this, clone);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A child's position follows its parent's; rotation and scale don't carry down.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Detach();
                // The local position is kept, so the world position moves with the new parent;
                // Unity's parent setter keeps the world position instead.
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                else
                {
                    Engine.roots.Add(gameObject);
                }
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(float x, float y, float z)
        {
            // This adds the offset to localPosition unrotated, whereas Unity's Translate moves
            // along the object's own rotated axes by default.
            localPosition = localPosition + new Vector3(x, y, z);
        }

        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.timers.Add(new Engine.Timer { owner = this, name = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => t.owner == this && t.routine == null && t.name == methodName);
        }

        /// <summary>
        /// Runs the named IEnumerator method up to its first yield, then on game time.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            Engine.Resume(new Engine.Timer { owner = this, name = methodName, routine = (IEnumerator)Engine.Call(this, methodName) });
        }

        public void StopCoroutine(string methodName)
        {
            Engine.timers.RemoveAll(t => t.owner == this && t.routine != null && t.name == methodName);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
