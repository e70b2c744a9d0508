// Stand-in for Unity's Animator, written for this project's tests. It is not Unity's code and runs
// no animation: it keeps the parameters it is given and a plain record of the states it was asked
// to play (playedStates, in order, and the current state per layer), which is how tests see
// animations.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField]
        private float m_Speed = 1f;

        // Layer names seen so far; the base layer is index 0.
        private readonly List<string> m_LayerNames = new List<string> { "Base Layer" };

        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Integers = new Dictionary<string, int>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

        private readonly List<string> m_PlayedStates = new List<string>();
        private readonly Dictionary<int, string> m_CurrentStates = new Dictionary<int, string>();

        // Stand-in record: every state name passed to Play/PlayInFixedTime/CrossFade, in order.
        public List<string> playedStates
        {
            get { return m_PlayedStates; }
        }

        // Stand-in record: the state last played on each layer index.
        public Dictionary<int, string> currentStates
        {
            get { return m_CurrentStates; }
        }

        // Stand-in record: the state last played on the layer, or null.
        public string GetCurrentStateName(int layerIndex)
        {
            return m_CurrentStates.TryGetValue(layerIndex, out string state) ? state : null;
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public int layerCount
        {
            get { return m_LayerNames.Count; }
        }

        // Index of the named layer; a name not seen before gets the next free index.
        public int GetLayerIndex(string layerName)
        {
            int index = m_LayerNames.IndexOf(layerName);
            if (index < 0)
            {
                m_LayerNames.Add(layerName);
                index = m_LayerNames.Count - 1;
            }
            return index;
        }

        public string GetLayerName(int layerIndex)
        {
            return layerIndex >= 0 && layerIndex < m_LayerNames.Count ? m_LayerNames[layerIndex] : null;
        }

        // ---- Playing states ----

        // Layer -1 means "the layer that has the state"; the stand-in records it on layer 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Record(stateName, layer);
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Record(stateName, layer);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Record(stateName, layer);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Record(stateName, layer);
        }

        private void Record(string stateName, int layer)
        {
            int layerIndex = layer < 0 ? 0 : layer;
            m_PlayedStates.Add(stateName);
            m_CurrentStates[layerIndex] = stateName;
        }

        // ---- Parameters ----

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return m_Floats.TryGetValue(name, out float value) ? value : 0f;
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }

        public void SetInteger(string name, int value)
        {
            m_Integers[name] = value;
        }

        public int GetInteger(string name)
        {
            return m_Integers.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            m_Triggers.Remove(name);
        }

        // Stand-in record: whether the trigger is set (nothing consumes triggers here).
        public bool IsTriggerSet(string name)
        {
            return m_Triggers.Contains(name);
        }

        // No animation runs, so there is nothing to advance.
        public void Update(float deltaTime)
        {
        }
    }
}
