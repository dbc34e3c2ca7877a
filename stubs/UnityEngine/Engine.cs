// The host side of the engine stand-in (not Unity's): levels, the frame loop, taps, the log and a text view of the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static float step = 1f / 30f;
        public static bool echo = true;
        public static List<string> log = new List<string>();
        public static List<GameObject> described = new List<GameObject>();

        static Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static int nextLevel = -1;
        static AsyncOperation levelLoad;
        static double hostTime;
        static bool pressing, releasing;
        static GameObject pressed;
        static string prefs;

        public static string prefsFile
        {
            get { return prefs; }
            set { prefs = value; PlayerPrefs.Load(value); }
        }

        public static void Log(string line)
        {
            log.Add(line);
            if (echo) Console.WriteLine(line);
        }

        public static void AddLevel(int index, Action build) { levels[index] = build; }
        public static void LoadLevel(int index)
        {
            levels[index]();
            Flush();
        }

        internal static AsyncOperation QueueLevel(int index)
        {
            nextLevel = index;
            return levelLoad = new AsyncOperation();
        }

        public static GameObject NewTemplate(string name)
        {
            GameObject g = new GameObject(name);
            roots.Remove(g);
            g.template = true;
            templates.Add(g);
            return g;
        }

        public static void Frame()
        {
            frameCount++;
            // deltaTime is the fixed step times timeScale rather than the measured frame time
            // Unity reports.
            Time.deltaTime = step * Time.timeScale;
            Time.now += Time.deltaTime;
            hostTime += step;
            Input.down = pressing;
            Input.up = releasing;
            pressing = releasing = false;
            // As in Unity, what appeared last frame has its Start before input reaches it.
            StartAll();
            // The Button's onClick, the Toggle's flip and OnMouseDown all fire on the press frame
            // and go straight to the target, with no raycast or Collider; Unity fires a Button or
            // Toggle on release over it and sends OnMouseDown only to objects with a Collider.
            if (Input.down && pressed != null) Click(pressed);
            pressed = null;

            Component[] list = StartAll();
            foreach (Component c in list)
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null && m.started && m.isActiveAndEnabled) Send(m, "Update");
            }
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.stopped || r.done) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) r.stopped = true;
                else if (Ready(r)) Step(r);
            }
            foreach (Component c in list)
            {
                Animator a = c as Animator;
                if (a != null && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            }
            EndOfFrame();
            Input.down = Input.up = false;
        }

        static Component[] StartAll()
        {
            Component[] list = comps.ToArray();
            foreach (Component c in list)
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || m.started || !m.isActiveAndEnabled) continue;
                m.started = true;
                IEnumerator routine = Send(m, "Start") as IEnumerator;
                if (routine != null) m.StartCoroutine(routine);
            }
            return list;
        }

        public static void Run(float seconds)
        {
            double end = hostTime + seconds - 1e-6;
            while (hostTime < end) Frame();
        }

        // Press on one frame (the object's Button or Toggle and OnMouseDown), release on the next.
        public static void Tap(GameObject go)
        {
            Camera cam = Camera.main;
            Vector3 p = go.transform.position;
            Press(cam != null ? cam.WorldToScreenPoint(p) : p, go);
        }

        public static void TapScreen(Vector3 screenPoint) { Press(screenPoint, null); }

        static void Press(Vector3 point, GameObject target)
        {
            Input.mousePosition = point;
            pressing = true;
            pressed = target;
            Frame();
            releasing = true;
            Frame();
        }

        public static void Swipe(Vector2 from, Vector2 to, float seconds)
        {
            Vector3 a = from, b = to;
            Input.mousePosition = a;
            pressing = true;
            Frame();
            int n = Math.Max(1, (int)Math.Round(seconds / step));
            for (int i = 1; i <= n; i++)
            {
                Input.mousePosition = a + (b - a) * ((float)i / n);
                releasing = i == n;
                Frame();
            }
        }

        static void Click(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray()) Send(c, "OnMouseDown");
            Button button = g.GetComponent<Button>();
            if (button != null && button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
            Toggle toggle = g.GetComponent<Toggle>();
            if (toggle != null && toggle.interactable && toggle.isActiveAndEnabled) toggle.isOn = !toggle.isOn;
        }

        public static string Describe()
        {
            described.Clear();
            StringBuilder sb = new StringBuilder();
            foreach (GameObject g in roots.ToArray()) Describe(g, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject g, int depth, StringBuilder sb)
        {
            if (!g.activeSelf) return;
            string s = "";
            foreach (Component c in g.components)
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                if (c is Text) s += Quote(((Text)c).text);
                else if (c is TextMesh) s += Quote(((TextMesh)c).text);
                else if (c is Image && ((Image)c).sprite != null) s += " <" + ((Image)c).sprite.name + ">";
                else if (c is SpriteRenderer && ((SpriteRenderer)c).sprite != null) s += " <" + ((SpriteRenderer)c).sprite.name + ">";
                else if (c is Animator && ((Animator)c).currentState != "") s += " {" + ((Animator)c).currentState + "}";
                else if (c is Button || c is Toggle)
                {
                    described.Add(g);
                    s += " [" + described.Count + "]";
                    if (c is Toggle) s += ((Toggle)c).isOn ? " on" : " off";
                    if (!((Selectable)c).interactable) s += " (disabled)";
                }
            }
            if (s != "") sb.Append(' ', depth * 2).Append(g.name).Append(s).Append('\n');
            foreach (Transform t in g.transform.children.ToArray()) Describe(t.gameObject, depth + 1, sb);
        }

        static string Quote(string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            text = text.Replace("\r", "").Replace("\n", " / ");
            return " \"" + (text.Length > 40 ? text.Substring(0, 37) + "..." : text) + "\"";
        }

        public static void Reset()
        {
            // OnDisable first, as at quit, so the old level's scripts leave the static events they joined.
            foreach (Component c in comps.ToArray()) if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) Send(c, "OnDisable");
            foreach (Component c in comps) c.destroyed = c.go.destroyed = true;
            foreach (GameObject g in templates) g.destroyed = true;
            roots.Clear(); templates.Clear(); comps.Clear(); routines.Clear(); doomed.Clear(); levels.Clear();
            nextLevel = -1;
            Resources.Clear();
            prefsFile = null;
            log.Clear(); described.Clear();
            Time.now = 0; Time.deltaTime = 0; Time.timeScale = 1f;
            hostTime = 0; frameCount = 0;
            Input.mousePosition = new Vector3();
            Input.down = Input.up = pressing = releasing = false;
            pressed = null;
            Screen.SetResolution(640, 1136, true);
            Social.Active = null;
        }
    }
}
