/*
 * Contract for loading models, animators, effects and sprites by path as tasks; GraphicLoader
 * serves each from its own Resources folder.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace CombatSystem.Core
{
    public interface IGraphicLoader
    {
        Task<GameObject> LoadCharacterModelAsync(string path);
        Task<AnimatorOverrideController> LoadAnimatorAsync(string path);
        Task<GameObject> LoadMapPropModelAsync(string path);
        Task<GameObject> LoadProjectileModelAsync(string path);
        Task<GameObject> LoadVfxAsync(string path);
        Task<GameObject> LoadEquipmentModelAsync(string path);
        Task<Sprite> LoadSpriteAsync(string path);
    }
}
