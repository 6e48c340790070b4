/*
 * Contract for renderers looked up by part name once InitParts has built the map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    public interface IGraphicPartManager
    {
        IReadOnlyDictionary<string, GraphicPartEntry> Parts { get; }
        void InitParts();
        Renderer GetGraphicPart(string partName);
    }
}
