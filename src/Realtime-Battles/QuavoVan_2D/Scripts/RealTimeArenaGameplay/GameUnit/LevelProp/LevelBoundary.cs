/*
 * A HardProp subclass that adds nothing, so it behaves exactly like one.
 */
using UnityEngine;
namespace QuavoVan.CoreGameplay
{
    public class LevelBoundary : HardProp
    {
    }
}
