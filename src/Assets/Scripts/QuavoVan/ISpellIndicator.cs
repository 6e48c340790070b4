/*
 * Aiming indicator bound to a spell and its data by SetData; it follows a Transform set by
 * AssignTransform and is pointed with SetDirection.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface ISpellIndicator
    {
        ISpellIndicatorData Data { get; }
        Transform FollowTransform { get; }
        void SetData(ISpellIndicatorData data, IArenaSpell spell);
        void AssignTransform(Transform transform);
        void Show();
        void Hide();
        void Remove();
        void SetDirection(Vector3 direction);
    }
}
