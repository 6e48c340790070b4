/*
 * Contract for looking up body-part objects by name once InitParts has built the map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
    public interface IBodyPartManager
    {
        IReadOnlyDictionary<string, BodyPartEntry> Parts { get; }
        void InitParts();
        GameObject GetBodyPart(string partName);
    }
}
