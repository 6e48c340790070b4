/*
 * A hero that forwards its normal attack's kill callback through a public action and controls
 * whether its weapon graphic is shown. The visibility flag is set on the server and broadcast with
 * a buffered observers RPC. The flag is also applied when the weapon graphic is created, so the
 * weapon matches the flag whichever of the two happens first.
 */
namespace QuavoVan.CoreGameplay
{
    using FishNet.Object;
    using FishNet.Connection;
    using UnityEngine;
    using System;

    public class LyHero : ArenaHero
    {
        public Action onNormalAttackSpellKill;
        private bool isShowWeaponGraphic = false;
        
        public override void SetNormalAttackSpell(IArenaSpell spell)
        {
            base.SetNormalAttackSpell(spell);
            if (spell is LyAttackSpell lyAttackSpell)
            {
                // The kill callback is hooked only when the spell is a LyAttackSpell; with any
                // other normal attack spell, this path never raises onNormalAttackSpellKill.
                lyAttackSpell.onKillEnemy = this.RaiseNormalAttackKill;
            }
        }

        private void RaiseNormalAttackKill()
        {
            this.onNormalAttackSpellKill?.Invoke();
        }

        public void ShowSword(bool value)
        {
            this.isShowWeaponGraphic = value;
            if (this.IsServer)
            {
                // Only the server broadcasts. On a client, the call changes just the local flag,
                // which a weapon created later will pick up.
                this.ClientRpcShowSword(value);
            }
        }
        
        /// <summary>
        /// BufferLast makes observers that join later receive the latest value.
        /// </summary>
        [ObserversRpc(BufferLast = true)]
        private void ClientRpcShowSword(bool value)
        {
            this.DoShowSword(value);
        }

        private void DoShowSword(bool value)
        {
            this.isShowWeaponGraphic = value;
            // If the weapon does not exist yet, the stored flag is applied later by
            // CreateWeaponGraphic.
            if (this.EquippedWeapon == null)
            {
                return;
            }
            
            this.EquippedWeapon.GraphicHolder.gameObject.SetActive(this.isShowWeaponGraphic);
        }

        protected override IEquipment CreateWeaponGraphic(IEquipmentData weaponData)
        {
            var equippedWeapon = base.CreateWeaponGraphic(weaponData);
            // The flag defaults to false, so the weapon starts hidden until ShowSword(true) has
            // set it.
            equippedWeapon.GraphicHolder.gameObject.SetActive(this.isShowWeaponGraphic);
            return equippedWeapon;
        }
    }
}
