/*
 * Indicator definition: an id, a logic controller name and a position offset.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface ISpellIndicatorData
    {
        string ID { get; }
        string LogicController { get; }
        Vector3 PositionOffset { get; }
    }
}
