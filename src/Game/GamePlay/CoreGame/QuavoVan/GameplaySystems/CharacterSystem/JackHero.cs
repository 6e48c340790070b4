/*
 * A hero whose head model part can be hidden and whose special skills lock one another while one
 * is in use. Head visibility is a server-side flag. It is pushed to all observers when it changes
 * and sent again to each connection that requests a sync, so late clients match. Casting checks
 * add a recast path for the skill that is already being cast.
 */
namespace QuavoVan.CoreGameplay
{
    using FishNet.Object;
    using FishNet.Connection;
    using UnityEngine;

    public class JackHero : ArenaHero
    {
        /// <summary>
        /// True means the head is hidden; the value is passed unchanged to DoShowHead, which
        /// deactivates the head when it is true.
        /// </summary>
        private bool isHidinghead = false;

        protected override void ServerSyncData(NetworkConnection connection)
        {
            base.ServerSyncData(connection);
            // Sent only to the requesting connection, after the base hero data. The observers RPC
            // in HideHead and ShowHead reaches only the clients present when it is sent.
            this.TargetRpcShowHead(connection, this.isHidinghead);
        }

        [TargetRpc]
        private void TargetRpcShowHead(NetworkConnection connection, bool isHidinghead)
        {
            this.DoShowHead(isHidinghead);
        }
        
        public void HideHead()
        {
            this.isHidinghead = true;
            this.ClientRpcShowHead(this.isHidinghead);
        }

        [ObserversRpc]
        private void ClientRpcShowHead(bool isHidinghead)
        {
            this.DoShowHead(isHidinghead);
        }

        public void ShowHead()
        {
            this.isHidinghead = false;
            this.ClientRpcShowHead(this.isHidinghead);
        }
        
        private void DoShowHead(bool isHideHead)
        {
            GameObject head = this.GetModelPart("Head");
            // If the model has no part named "Head", nothing changes.
            if(head == null)
            {
                return;
            }
            head.gameObject.SetActive(!isHideHead);
        }

        public override bool CanCastSpell(IArenaSpell spell)
        {
            // Being dead, stunned or knocked back, or lacking the can-cast status, blocks every
            // cast, including recasts.
            if (this.IsDead() || this.Statuses.GetStatusValue(CharacterStatusType.Stun) || this.Statuses.GetStatusValue(CharacterStatusType.Knockback) || !this.Statuses.GetStatusValue(CharacterStatusType.CanCastSpell))
                return false;

            // if this skill is currently casting and it is able to recast, check if this hero can recast it
            if (this.CastingSpell == spell && spell is BaseJackSkill jackSkill)
            {
                // A recast of the current skill skips both CanCast and the cancel check.
                return jackSkill.AbleToRecast();
            }
            // Any other spell needs its own CanCast, plus either no current cast or a current cast
            // that can be cancelled.
            return spell.CanCast() && (this.CastingSpell == null || this.CastingSpell.CanCancel());
        }

        public void LockOtherSkills(BaseJackSkill exception)
        {
            foreach(var spell in this.spells.Values)
            {
                // Every Jack skill except the one passed in is locked; other spell types are left
                // alone.
                if(spell is BaseJackSkill baseJackSkill && baseJackSkill != exception)
                {
                    baseJackSkill.Lock();
                }
            }
        }

        public void UnlockSkills()
        {
            foreach (var spell in this.spells.Values)
            {
                if (spell is BaseJackSkill baseJackSkill)
                {
                    // Unlocks every Jack skill, including the one that was excluded from locking.
                    baseJackSkill.Unlock();
                }
            }
        }
    }
}
