// Stand-in for the Unity engine: input, time, cursor and quitting as the host sets them, and the frame loop that plays the scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        E,
        Space,
        Escape
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only sets a flag that the host loop reads; Unity's Application.Quit ends the player and
        /// is ignored in the editor.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        private static float mouseX;
        private static float mouseY;

        public static void Set(IEnumerable<KeyCode> keys, float mouseX, float mouseY)
        {
            held = new HashSet<KeyCode>(keys);
            Input.mouseX = mouseX;
            Input.mouseY = mouseY;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        /// <summary>
        /// Every name other than the two mouse axes gives 0 here; Unity reads axes from the input
        /// settings, such as Horizontal, and throws for an undefined one.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0.0f;
    }

    public static class PlayerLoop
    {
        private static readonly HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        public static void LoadScene()
        {
            GameObject.all.Clear();
            overlapping.Clear();
            Input.Set(new KeyCode[0], 0.0f, 0.0f);
            Input.heldBefore.Clear();
            Cursor.lockState = CursorLockMode.None;
            Application.quitRequested = false;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = All<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            behaviours.ForEach(behaviour => Send(behaviour, "Update"));

            // Stands in for physics with gravity alone: each non-kinematic body falls at 9.81 and
            // stops with its centre at its collider's radius, passing through other colliders,
            // unlike Unity.
            foreach (Rigidbody body in All<Rigidbody>().Where(body => !body.isKinematic))
            {
                Vector3 position = body.transform.position;
                float floor = body.GetComponent<Collider>()?.radius ?? 0.0f;
                body.fallSpeed -= 9.81f * deltaTime;
                position.y += body.fallSpeed * deltaTime;
                if (position.y <= floor)
                {
                    position.y = floor;
                    body.fallSpeed = 0.0f;
                }
                body.transform.position = position;
            }

            List<Collider> colliders = All<Collider>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.transform.root != b.transform.root)
                    {
                        bool overlaps = (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
                        if (overlaps ? overlapping.Add((a, b)) : overlapping.Remove((a, b)))
                        {
                            string message = overlaps ? "OnTriggerEnter" : "OnTriggerExit";
                            Tell(a, message, b);
                            Tell(b, message, a);
                        }
                    }
                }
            }
            Input.heldBefore = Input.held;
        }

        private static List<T> All<T>() => GameObject.all.SelectMany(gameObject => gameObject.components).OfType<T>().ToList();

        private static void Tell(Collider self, string message, Collider other)
        {
            self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Send(behaviour, message, other));
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
