/*
 * Settings for ranged spells: bullets per launch with a delay between them, recoil with a random
 * option, a spawn offset, bullet capacity, reload time and cost, and the bullet id.
 * BulletStartSpeed and BulletStartLifeTime are ints, matching IArenaProjectile's CurrentSpeed and
 * CurrentLifeTime.
 */
using UnityEngine;

namespace QuavoVan
{
    public interface IRangeAttackSpellData
    {
        int BulletPerLaunch { get; }
        int DelayPerBullet { get; }
        float Recoil { get; }
        bool UseRandomRecoil { get; }
        Vector3 BulletPositionOffset { get; }
        int MaxBulletCount { get; }
        int ReloadTime { get; }
        int BulletCost { get; }
        string BulletID { get; }
        int BulletStartSpeed { get; }
        int BulletStartLifeTime { get; }
    }
}
