// Stand-in for Unity's Animator: named clips of a length with events sent to the object's scripts; no poses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;

        public AnimationEvent() { }
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class Animator : Behaviour
    {
        class Clip
        {
            public string name;
            public float length;
            public AnimationEvent[] events;
        }

        List<Clip> clips = new List<Clip>();
        [NonSerialized] string state = "";
        [NonSerialized] Clip clip;
        [NonSerialized] float time;
        [NonSerialized] int next, plays;
        [NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string currentState { get { return state; } }

        public void AddClip(string name, float length, params AnimationEvent[] events)
        {
            clips.RemoveAll(c => c.name == name);
            clips.Add(new Clip { name = name, length = length, events = events.OrderBy(e => e.time).ToArray() });
        }

        public void Play(string stateName)
        {
            if (stateName != state) Play(stateName, 0, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            plays++;
            // A name with no clip still becomes the current state and fires no events; Unity
            // instead warns that the state could not be found.
            clip = clips.Find(c => c.name == stateName);
            time = clip == null ? 0 : normalizedTime * clip.length;
            next = clip == null ? 0 : clip.events.Count(e => e.time < time);
        }

        /// <summary>
        /// Parameters are only stored and nothing reads them, unlike Unity, where they can drive
        /// transitions.
        /// </summary>
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        internal void Advance(float dt)
        {
            if (clip == null) return;
            time += dt;
            int p = plays;
            while (next < clip.events.Length && clip.events[next].time <= time + 1e-5f)
            {
                string method = clip.events[next++].functionName;
                foreach (Component c in go.components.ToArray()) Engine.Send(c, method);
                if (p != plays) return;
            }
        }

        internal override void Enabled(bool on)
        {
            if (on) return;
            state = "";
            clip = null;
            plays++;
        }
    }
}
