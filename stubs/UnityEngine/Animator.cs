// Stands in for Unity's animation components (UnityEngine.Animator, AnimatorStateInfo, controllers, Animation).
// An Animator keeps its parameters and the state last played or cross-faded on each layer.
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
        public void SetInteger(string name, int v) => parms[StringToHash(name)] = v;
        public int GetInteger(string name) => (int)GetFloat(name);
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
            states[layer < 0 ? 0 : layer] = name;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
            => new AnimatorStateInfo { layer = layer < layers.Count ? layers[layer] : "", state = states.TryGetValue(layer, out var s) ? s : "" };
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation) => true;
        public void Stop() { }
    }
}
