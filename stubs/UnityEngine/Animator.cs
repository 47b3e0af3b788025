// Stand-in for the Unity engine: the Animator. Nothing is animated; it records the state played and
// the parameters set, so they can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        /// <summary>The state last played or faded to.</summary>
        public string currentState { get; private set; } = "";
        public float speed { get; set; } = 1f;

        /// <summary>The controller's layer names, and its state tags as "State:Tag".</summary>
        public string[] layers = { "Base Layer" };
        public string[] stateTags = new string[0];
        readonly Dictionary<int, string> layerStates = new Dictionary<int, string>();
        /// <summary>The frame's root motion: nothing is animated, so the host sets it.</summary>
        public Vector3 deltaPosition { get; set; }
        public int layerCount => layers.Length;
        public string GetLayerName(int layerIndex) => layers[layerIndex];

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => SetState(stateName, layer);
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) => SetState(stateName, layer);

        void SetState(string stateName, int layer)
        {
            if (layer <= 0) currentState = stateName;
            else layerStates[layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = layerIndex <= 0 ? currentState : layerStates.TryGetValue(layerIndex, out string s) ? s : "";
            string tag = "";
            foreach (string entry in stateTags)
                if (entry.StartsWith(state + ":")) tag = entry.Substring(state.Length + 1);
            return new AnimatorStateInfo(state, tag);
        }
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    /// <summary>The state a layer plays: its name and tag.</summary>
    public struct AnimatorStateInfo
    {
        readonly string name, tag;
        public AnimatorStateInfo(string name, string tag) { this.name = name; this.tag = tag; }
        public bool IsName(string stateName) => name == stateName;
        public bool IsTag(string stateTag) => tag == stateTag;
    }
}
