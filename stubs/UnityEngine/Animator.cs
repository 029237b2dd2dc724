// Plain stand-in for the Unity engine (not Unity itself): an Animator of bool parameters whose clips
// fire their animation events, and Gizmos that keep what was drawn for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>A clip plays while its bool parameter is true; each event fires once a play.</summary>
        public sealed class Clip
        {
            public string parameter;
            public (float time, string function)[] events;
        }

        public List<Clip> clips = new List<Clip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<Clip, (float start, int next)> playing = new Dictionary<Clip, (float, int)>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        public void AddClip(string parameter, params (float time, string function)[] events) =>
            clips.Add(new Clip { parameter = parameter, events = events });

        internal void Animate()
        {
            foreach (var clip in clips)
            {
                if (!playing.TryGetValue(clip, out var play)) play = (Time.time, 0);
                while (GetBool(clip.parameter) && play.next < clip.events.Length && Time.time - play.start >= clip.events[play.next].time - 1e-4f)
                    gameObject.SendMessage(clip.events[play.next++].function);
                if (GetBool(clip.parameter)) playing[clip] = play;
                else playing.Remove(clip);
            }
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static readonly List<(Vector3 center, Vector3 size, Color color, bool wire)> drawn = new List<(Vector3, Vector3, Color, bool)>();

        public static void DrawCube(Vector3 center, Vector3 size) => drawn.Add((center, size, color, false));
        public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add((center, size, color, true));
    }
}
