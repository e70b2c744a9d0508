// Stand-in for Unity's Animator, written for this project. It runs no animation: it keeps the
// parameters it is given and a record of the states it was asked to play, which tests read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Layer names seen so far; the base layer is index 0.
        private readonly List<string> m_LayerNames = new List<string> { "Base Layer" };

        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        // Stand-in record: every state name passed to Play, in order.
        public List<string> playedStates { get; } = new List<string>();

        // Stand-in record: the state last played on each layer index.
        public Dictionary<int, string> currentStates { get; } = new Dictionary<int, string>();

        // Index of the named layer; a name not seen before gets the next free index.
        public int GetLayerIndex(string layerName)
        {
            if (!m_LayerNames.Contains(layerName))
            {
                m_LayerNames.Add(layerName);
            }
            return m_LayerNames.IndexOf(layerName);
        }

        // Layer -1 means "the layer that has the state"; it is recorded on layer 0.
        public void Play(string stateName, int layer = -1)
        {
            playedStates.Add(stateName);
            currentStates[layer < 0 ? 0 : layer] = stateName;
        }

        public void SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }
    }
}
