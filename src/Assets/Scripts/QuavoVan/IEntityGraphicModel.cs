/*
 * Looks up a model's graphic parts and bones by name and returns both as GameObjects.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IEntityGraphicModel
    {
        GameObject GetGraphicPart(string partName);
        GameObject GetBone(string boneName);
    }
}
