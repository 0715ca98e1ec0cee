// Stand-in for the Unity engine: game objects, components, the frame and coroutines. Unity is the
// host of the game and no registry serves it, so this keeps only what the game's scripts, the
// example and the tests call. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Clones a GameObject with a copy of each component, field values included, as Unity's
        /// prefab copy does; the clone's behaviours get Start on the next frame.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.components.Clear();
            foreach (Component component in original.components)
            {
                clone.components.Add(component.CopyTo(clone));
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(original.activeSelf);
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
                Engine.objects.Remove(gameObject);
            }
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A RectTransform takes the place of the Transform, as on a UI object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform replacement)
            {
                replacement.parent = transform.parent;
                replacement.position = transform.position;
                components[0] = component;
            }
            else
            {
                components.Add(component);
            }
            return component;
        }

        /// <summary>
        /// Only active objects are found, as in Unity.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; the frame resumes it later.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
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

    /// <summary>
    /// The host's side of the stand-in: the scene's objects, the frame, and a reset for tests.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int yieldFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        /// <summary>
        /// A GameObject that is kept out of the scene, as a prefab asset is.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        internal static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            routine.yieldFrame = frame;
            routines.Add(routine);
        }

        /// <summary>
        /// One frame: game time moves on, Start once then Update on each enabled behaviour of each
        /// active object, due coroutines go on, the frame's input is cleared and a pending scene
        /// load is carried out, with a frame of its own so that the new scene has started before
        /// any input reaches it.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && IsLive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && IsLive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routine.yieldFrame < frame && routine.resumeAt <= Time.time && routines.Remove(routine) && !routine.owner.gameObject.destroyed)
                {
                    Step(routine);
                }
            }
            Input.EndFrame();
            if (SceneManagement.SceneManager.LoadPending())
            {
                Frame();
            }
        }

        /// <summary>
        /// Destroys every object of the scene and every running coroutine.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in objects.ToList())
            {
                Object.Destroy(gameObject);
            }
            routines.Clear();
        }

        /// <summary>
        /// For tests: an empty scene at time 0 with full listener volume.
        /// </summary>
        public static void Reset()
        {
            Clear();
            frame = 0;
            Time.time = 0;
            AudioListener.volume = 1;
            Input.EndFrame();
        }

        static bool IsLive(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (info != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), behaviour, info))();
            }
        }
    }
}
