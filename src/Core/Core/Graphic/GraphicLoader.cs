/*
 * Loads graphic assets from Resources under Graphics/<category>/<path>, one category folder per
 * public method. The assets come back as already-finished tasks, so awaiting callers continue at
 * once. LoadVfxAsync("Hit"), for instance, reads Graphics/Vfxs/Hit. A missing asset is logged as
 * an error and the task's result is null.
 */
using System.Threading.Tasks;
using CombatSystem.Core;
using UnityEngine;

namespace CombatSystem.GamePlay
{
    public class GraphicLoader : MonoBehaviour, IGraphicLoader
    {
        private const string GRAPHIC_LOAD_PATH = "Graphics";

        public static GraphicLoader Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // The newest loader to wake becomes the instance. This clears it only if it is still
            // this one, so destroying an older loader leaves a newer one in place.
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public Task<GameObject> LoadCharacterModelAsync(string path) => Load<GameObject>("Characters", path);

        public Task<AnimatorOverrideController> LoadAnimatorAsync(string path) => Load<AnimatorOverrideController>("Animators", path);

        public Task<GameObject> LoadMapPropModelAsync(string path) => Load<GameObject>("MapProps", path);

        public Task<GameObject> LoadProjectileModelAsync(string path) => Load<GameObject>("Projectiles", path);

        public Task<GameObject> LoadVfxAsync(string path) => Load<GameObject>("Vfxs", path);

        public Task<GameObject> LoadEquipmentModelAsync(string path) => Load<GameObject>("Equipments", path);

        public Task<Sprite> LoadSpriteAsync(string path) => Load<Sprite>("Sprites", path);

        private static Task<T> Load<T>(string folder, string path) where T : Object
        {
            var asset = Resources.Load<T>($"{GRAPHIC_LOAD_PATH}/{folder}/{path}");
            if (asset == null)
            {
                Debug.LogError($"Graphic not found: {folder}/{path}");
            }

            return Task.FromResult(asset);
        }
    }
}
