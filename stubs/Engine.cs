// Stand-in for the Unity engine's player loop: the running scene, frames, coroutines, contacts and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // A builder for each scene name, registered by the player.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static List<GameObject> objects = new List<GameObject>();
        internal static double time;
        internal static string next;
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static List<(MonoBehaviour owner, IEnumerator body, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // One frame of step seconds: Awake and Start for new scripts, contacts, Update, coroutines, due destroys, then a scene load.
        public static void Step(float step = 1f / 60)
        {
            Time.unscaledDeltaTime = step;
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            GameObject[] frame = objects.ToArray();
            // Awake waits for the next step here, while Unity runs it at once when an object is
            // instantiated or a component added.
            Send(frame, 0, "Awake");
            Send(frame, 1, "Start");
            if (Time.timeScale > 0)
                Contacts();
            Send(frame, 2, "Update");

            var running = routines;
            routines = new List<(MonoBehaviour, IEnumerator, double)>();
            foreach (var routine in running)
            {
                GameObject owner = routine.owner.gameObject;
                if (!owner.active || owner.destroyed)
                    continue;
                if (routine.at > time)
                    routines.Add(routine);
                else
                    StartRoutine(routine.owner, routine.body);
            }

            foreach (var due in destroys.ToArray())
                if (due.at <= time)
                {
                    destroys.Remove(due);
                    Remove(due.obj);
                }

            if (next != null)
            {
                foreach (GameObject obj in objects.ToArray())
                    Remove(obj);
                routines.Clear();
                destroys.Clear();
                touching.Clear();
                scene = next;
                next = null;
                scenes[scene]();
            }
        }

        // Runs the routine to its next yield; a WaitForSeconds counts scaled time.
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gone)
            {
                objects.Remove(gone);
                foreach (Component part in gone.components)
                    part.destroyed = true;
            }
        }

        static void Send(GameObject[] frame, int stage, string message)
        {
            foreach (GameObject obj in frame)
                for (int i = 0; i < obj.components.Count; i++)
                    if (obj.active && !obj.destroyed && obj.components[i] is MonoBehaviour script && script.stage == stage)
                    {
                        if (stage < 2)
                            script.stage++;
                        if (Call(script, message) is IEnumerator routine)
                            script.StartCoroutine(routine);
                    }
        }

        static object Call(MonoBehaviour script, string message, params object[] args)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static float Radius(Collider2D body) => body.radius * Math.Abs(body.transform.localScale.x);

        // Circles of active objects that start to overlap get one OnTriggerEnter2D or OnCollisionEnter2D each way.
        static void Contacts()
        {
            var bodies = new List<Collider2D>();
            foreach (GameObject obj in objects)
                if (obj.active && obj.GetComponent<Collider2D>() is Collider2D body)
                    bodies.Add(body);
            bodies.Sort((a, b) => (a.transform.position.x - Radius(a)).CompareTo(b.transform.position.x - Radius(b)));

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                Vector3 p = bodies[i].transform.position;
                for (int j = i + 1; j < bodies.Count && bodies[j].transform.position.x - Radius(bodies[j]) < p.x + Radius(bodies[i]); j++)
                {
                    Vector3 q = bodies[j].transform.position;
                    float reach = Radius(bodies[i]) + Radius(bodies[j]);
                    if ((p.x - q.x) * (p.x - q.x) + (p.y - q.y) * (p.y - q.y) < reach * reach)
                        now.Add((bodies[i], bodies[j]));
                }
            }

            var started = new List<(Collider2D, Collider2D)>();
            foreach (var (a, b) in now)
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    started.Add((a, b));
            touching = now;
            // Only enter messages are sent, with no exit or stay messages. Neither body needs a
            // Rigidbody2D, which Unity's physics requires for these messages.
            foreach (var (a, b) in started)
            {
                Touch(a, b, a.isTrigger || b.isTrigger);
                Touch(b, a, a.isTrigger || b.isTrigger);
            }
        }

        static void Touch(Collider2D self, Collider2D other, bool trigger)
        {
            foreach (Component part in self.gameObject.components.ToArray())
                if (part is MonoBehaviour script)
                    Call(script, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity also offers Additive, which keeps the running scene; only Single exists here.
    /// </summary>
    public enum LoadSceneMode { Single }

    // The named scene replaces the running one at the frame's end.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.next = sceneName;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName);
        }
    }
}
