/*
 * Live effect instance: InitializeVfx supplies its IArenaVfxData, and Show attaches it to an
 * entity. CurrentLifeTime is a float, matching IArenaVfxData.LifeTime.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IArenaVfxHandler : IUpdatable
    {
        float CurrentLifeTime { get; }
        IArenaVfxData VfxData { get; }
        Transform GraphicHolder { get; }
        GameObject Model { get; }
        void InitializeVfx(IArenaVfxData vfxData);
        void Show(IArenaEntity attachEntity);
        void Hide();
    }
}
