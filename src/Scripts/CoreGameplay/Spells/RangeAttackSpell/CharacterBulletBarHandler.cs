/*
 * Keeps a character's head-mounted bullet and reload bars in step with the RangeAttackSpell active
 * on it, across the network. The server calls ShowBulletBar, which stores the flag and spell and
 * broadcasts them to every observer. A client that starts later pulls the same pair through a
 * server RPC, which answers with a target RPC to that one connection. On each client
 * DoShowBulletBar moves the event subscriptions onto the new spell and toggles the bar objects;
 * from then on the spell's bullet and state events drive the fill and decide which bar is visible.
 */
using FishNet.Connection;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [RequireComponent(typeof(ArenaCharacter))]
    public class CharacterBulletBarHandler : NetworkBehaviour
    {
        private CharacterHeadUI headUI;

        /// <summary>
        /// Looked up among child objects on first access and cached; the search repeats only while
        /// no CharacterHeadUI is found.
        /// </summary>
        private CharacterHeadUI HeadUI
        {
            get
            {
                if (headUI == null)
                {
                    this.headUI = GetComponentInChildren<CharacterHeadUI>();
                }
                return headUI;
            }
        }
        
        [Space]
        private bool isShowBulletBar;
          private RangeAttackSpell rangeAttackSpell;

        public override void OnStartClient()
        {
            base.OnStartClient();
            // Asks the server for the current bar state so a client that starts after
            // ShowBulletBar was broadcast still sees it; LocalConnection tells the server where to
            // send the reply.
            this.ServerRpcSyncData(this.LocalConnection);
        }

        [ServerRpc(RequireOwnership = false)]
        private void ServerRpcSyncData(NetworkConnection connection)
        {
            TargetRpcSyncData(connection, this.isShowBulletBar, this.rangeAttackSpell);
        }

        [TargetRpc]
        private void TargetRpcSyncData(NetworkConnection connection, bool isShowBulletBar, RangeAttackSpell rangeAttackSpell)
        {
            DoShowBulletBar(isShowBulletBar, rangeAttackSpell);
        }

        public void ShowBulletBar(bool value, RangeAttackSpell spell = null)
        {
            this.isShowBulletBar = value;
            if (IsServer)
            {
                this.ClientRpcShowBulletBar(value, spell);
            }
            this.rangeAttackSpell = spell;
        }

        [ObserversRpc]
        private void ClientRpcShowBulletBar(bool value, RangeAttackSpell spell)
        {
            DoShowBulletBar(value, spell);
        }

        protected virtual void DoShowBulletBar(bool value, RangeAttackSpell spell)
        {
            this.isShowBulletBar = value;
            
            // Unsubscribing from the previous spell first keeps a spell switch from leaving
            // handlers attached to two spells, or attached twice to the same one; passing a null
            // spell only detaches.
            if (this.rangeAttackSpell != null)
            {
                this.rangeAttackSpell.onBulletChanged -= this.OnBulletChanged;
                this.rangeAttackSpell.onChangeState   -= this.OnSpellStateChanged;
            }
            
            this.rangeAttackSpell = spell;
            
            if (this.rangeAttackSpell != null)
            {
                this.rangeAttackSpell.onBulletChanged += this.OnBulletChanged;
                this.rangeAttackSpell.onChangeState   += this.OnSpellStateChanged;
            }

            this.HeadUI.bulletBar.gameObject.SetActive(isShowBulletBar);
            this.HeadUI.reloadBar.gameObject.SetActive(isShowBulletBar);
            this.HeadUI.bulletBarHolder.gameObject.SetActive(isShowBulletBar);
        }

        private void OnSpellStateChanged(int spellState)
        {
            if (spellState == RangeAttackSpellState.Reload)
            {
              this.HeadUI.reloadBar.gameObject.SetActive(true);
              this.HeadUI.bulletBar.gameObject.SetActive(false);
            }
            else
            {
              this.HeadUI.bulletBar.gameObject.SetActive(true);
              this.HeadUI.reloadBar.gameObject.SetActive(false);
            }
        }

        protected virtual void OnBulletChanged(int currentValue, int maxValue)
        {
            // During reload both bars receive the same fill, so the bullet bar already shows the
            // right value when the state switches back.
            if (this.rangeAttackSpell.CurrentState == RangeAttackSpellState.Reload)
            {
                this.HeadUI.reloadBar.SetPercent(currentValue, maxValue);
                this.HeadUI.bulletBar.SetPercent(currentValue, maxValue);
            }
            else
            {
                this.HeadUI.bulletBar.SetPercent(currentValue, maxValue);
            }
        }
    }
}
