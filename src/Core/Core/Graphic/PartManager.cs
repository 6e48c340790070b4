/*
 * Indexes a model's body parts and renderers by name for both part interfaces. InitParts rebuilds
 * both maps from the inspector lists and serves as InitParts for either interface. Before it runs,
 * or for an unknown name, lookups return null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    // Sits on a model prefab and names its body parts and their renderers.
    public class PartManager : MonoBehaviour, IBodyPartManager, IGraphicPartManager
    {
        [SerializeField]
        private List<BodyPartEntry> bodyParts = new List<BodyPartEntry>();

        [SerializeField]
        private List<GraphicPartEntry> graphicParts = new List<GraphicPartEntry>();

        private readonly Dictionary<string, BodyPartEntry> bodyPartMap = new Dictionary<string, BodyPartEntry>();
        private readonly Dictionary<string, GraphicPartEntry> graphicPartMap = new Dictionary<string, GraphicPartEntry>();

        /// <summary>
        /// Both interfaces declare Parts, so each gets an explicit implementation, and callers get
        /// the map of the interface they hold.
        /// </summary>
        IReadOnlyDictionary<string, BodyPartEntry> IBodyPartManager.Parts => bodyPartMap;
        IReadOnlyDictionary<string, GraphicPartEntry> IGraphicPartManager.Parts => graphicPartMap;

        public void InitParts()
        {
            bodyPartMap.Clear();
            foreach (var part in bodyParts)
            {
                // A repeated name keeps the last entry; indexer assignment does not throw.
                bodyPartMap[part.name] = part;
            }

            graphicPartMap.Clear();
            foreach (var part in graphicParts)
            {
                graphicPartMap[part.name] = part;
            }
        }

        public GameObject GetBodyPart(string partName)
        {
            return bodyPartMap.TryGetValue(partName, out var part) ? part.Part : null;
        }

        public Renderer GetGraphicPart(string partName)
        {
            return graphicPartMap.TryGetValue(partName, out var part) ? part.Graphic : null;
        }
    }
}
