// Stands in for Unity's animation components (UnityEngine.Animator, AnimatorStateInfo, controllers, Animation).
// An Animator keeps its parameters and the state last played or cross-faded on each layer, or entered by an int
// parameter's value; a state's clip raises its animation events while it plays, as the host's asset table gives them.
using System.Collections.Generic;
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimationClip this[string name] { get => clips.TryGetValue(name, out var c) ? c : null; set => clips[name] = value; }
    }
    public class AnimationClip : Object { }
    public class AnimationState { public float length; }

    public struct AnimatorStateInfo
    {
        internal string layer, state;
        public int nameHash => Animator.StringToHash(layer + "." + state);
        public bool IsName(string name) => name == state || name == layer + "." + state;
    }

    public class Animator : Behaviour
    {
        // Layer names of the game's controllers ("Layer.State" names the layer); others get the next indexes.
        static readonly List<string> layers = new List<string> { "Base Layer", "DownMask", "DownMask2" };
        readonly Dictionary<int, float> parms = new Dictionary<int, float>();
        readonly Dictionary<int, string> states = new Dictionary<int, string>();
        public RuntimeAnimatorController runtimeAnimatorController;

        // The host's asset table, by controller name or else by the animator's object name: the state an int parameter's
        // value enters ("State=7" -> "Base Layer.FireGrenadeTree"), and the animation events of each state's clip
        // ("Base Layer.FireGrenadeTree" -> method names at seconds into the state).
        public class Controller
        {
            public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();
            public readonly Dictionary<string, List<(float time, string method)>> Events = new Dictionary<string, List<(float, string)>>();
        }
        public static readonly Dictionary<string, Controller> Controllers = new Dictionary<string, Controller>();
        static readonly HashSet<Animator> playing = new HashSet<Animator>();
        readonly List<(int layer, float at, string method)> due = new List<(int, float, string)>();
        float clock;
        Controller Table => Controllers.TryGetValue(runtimeAnimatorController ? runtimeAnimatorController.name : "", out var c)
            || Controllers.TryGetValue(name ?? "", out c) ? c : null;

        // Unity's hash: CRC-32 of the UTF-8 name.
        public static int StringToHash(string name)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
            }
            return (int)~c;
        }

        public void SetBool(string name, bool v) => parms[StringToHash(name)] = v ? 1 : 0;
        public void SetFloat(string name, float v) => parms[StringToHash(name)] = v;
        public float GetFloat(string name) => parms.TryGetValue(StringToHash(name), out var v) ? v : 0;
        public void SetInteger(string name, int v)
        {
            int hash = StringToHash(name);
            bool same = parms.TryGetValue(hash, out var old) && old == v;
            parms[hash] = v;
            if (!same && Table != null && Table.Transitions.TryGetValue(name + "=" + v, out var state)) Enter(state, -1);
        }
        public int GetInteger(string name) => (int)GetFloat(name);
        /// <summary>
        /// Layer weights are dropped in this stub; Unity's Animator keeps them and blends its
        /// layers by them.
        /// </summary>
        public void SetLayerWeight(int layer, float weight) { }

        public void Play(string stateName, int layer = -1) => Enter(stateName, layer);
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Enter(stateName, layer);
        void Enter(string name, int layer)
        {
            int dot = name.IndexOf('.');
            if (dot >= 0)
            {
                string ln = name.Substring(0, dot); name = name.Substring(name.LastIndexOf('.') + 1);
                if (!layers.Contains(ln)) layers.Add(ln);
                layer = layers.IndexOf(ln);
            }
            // A plain name with layer -1 lands on layer 0 here, while Unity plays the first state
            // of that name on any layer.
            layer = layer < 0 ? 0 : layer;
            states[layer] = name;
            // The events of the clip the layer played before are dropped; the new state's are due at their times.
            due.RemoveAll(d => d.layer == layer);
            if (Table != null && Table.Events.TryGetValue(layers[layer] + "." + name, out var events))
                foreach (var e in events) due.Add((layer, clock + e.time, e.method));
            if (due.Count > 0 && playing.Add(this)) { EngineLoop.OnFrame -= Tick; EngineLoop.OnFrame += Tick; }
        }

        // Each frame a playing animator's clock runs on (scaled time); an event due calls its method on every script
        // of the animator's object, as Unity delivers animation events.
        static void Tick()
        {
            playing.RemoveWhere(a => !a || a.due.Count == 0);
            foreach (var a in new List<Animator>(playing))
            {
                if (!a.isActiveAndEnabled) continue;
                a.clock += Time.deltaTime;
                foreach (var d in a.due.ToArray())
                    if (d.at <= a.clock + 1e-4f && a.due.Remove(d))
                        foreach (var m in a.gameObject.GetComponents<MonoBehaviour>()) m.Call(d.method);
            }
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
            => new AnimatorStateInfo { layer = layer < layers.Count ? layers[layer] : "", state = states.TryGetValue(layer, out var s) ? s : "" };
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true and nothing plays; Unity's Animation returns false when it has no clip of
        /// that name.
        /// </summary>
        public bool Play(string animation) => true;
        public AnimationState this[string name] => new AnimationState();
        public void Stop() { }
    }
}
