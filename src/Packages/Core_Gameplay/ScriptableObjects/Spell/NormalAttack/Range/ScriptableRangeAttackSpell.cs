/*
 * Spell data for ranged normal attacks that adds magazine, bullet projectile, burst and recoil
 * settings. These are exposed read-only through IRangeAttackSpellData alongside the inherited
 * spell settings, and each getter returns its field unchanged.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(fileName = "ScriptableRangeAttackSpell", menuName = "Arena/CoreGameplay/Config/Spell/NormalAttack/RangeAttackSpell", order = 12)]
    public class ScriptableRangeAttackSpell : ScriptableBaseSpellData, IRangeAttackSpellData
    {
        /// <summary>
        /// maxBulletCount, reloadTime and bulletCost are independent ints, and nothing here keeps
        /// bulletCost within maxBulletCount or rejects zero.
        /// </summary>
        [Space]
        [SerializeField] int maxBulletCount;
        [SerializeField] int reloadTime;
        [SerializeField] int bulletCost;

        [Space]
        [SerializeField] string bulletID;
        [SerializeField] int bulletStartSpeed;
        [SerializeField] int bulletStartLifeTime;

        [Space]
        [SerializeField] int bulletPerLaunch;
        [SerializeField] int delayPerBullet;
        /// <summary>
        /// recoil is a float and useRandomRecoil is a separate flag; the code that reads them
        /// decides how they combine.
        /// </summary>
        [SerializeField] float recoil;
        [SerializeField] bool useRandomRecoil;

        [Space]
        [SerializeField] Vector3 bulletPositionOffset;

        public int MaxBulletCount => maxBulletCount;
        public int ReloadTime => reloadTime;
        public int BulletCost => bulletCost;
        public int BulletPerLaunch => bulletPerLaunch;
        public int DelayPerBullet => delayPerBullet;
        public float Recoil => recoil;
        public Vector3 BulletPositionOffset => bulletPositionOffset;
        public string BulletID => bulletID;
        public int BulletStartSpeed => bulletStartSpeed;
        public int BulletStartLifeTime => bulletStartLifeTime;
        public bool UseRandomRecoil => useRandomRecoil;
    }
}
