/*
 * Projectile entity with a source entity, projectile data and integer speed and lifetime that
 * setters can overwrite. Its data arrives through LoadProjectileData and LoadAdditionalData.
 * Handlers subscribed to onDie receive the projectile itself through ProjectileEvent, so one
 * handler can serve many projectiles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public delegate void ProjectileEvent(IArenaProjectile projectile);

    public interface IArenaProjectile : IArenaEntity
    {
        event ProjectileEvent onDie;
        IProjectileData ProjectileData { get; }
        IArenaEntity Source { get; }
        int CurrentSpeed { get; }
        int CurrentLifeTime { get; }
        void SetCurrentSpeed(int speed);
        void SetCurrentLifeTime(int lifeTime);
        void LoadProjectileData(IProjectileData projectileData);
        void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas);
    }
}
