/*
 * Networked player object that forwards local input to the server. InputHandler callbacks fire on
 * the client, and each one is sent as a ServerRpc. On the server, the request is passed to the
 * ArenaPlayerDelegate together with this player's PlayerID. The server assigns PlayerID and
 * mirrors it to the owning client through a TargetRpc, so the owner and the server use the same
 * id.
 */
using System;
using Cysharp.Threading.Tasks;
using FishNet.Connection;
using FishNet.Managing.Logging;
using FishNet.Object;
using UnityEngine;

namespace QuavoVan
{
    public class ArenaNetworkPlayer : NetworkBehaviour
    {
        [SerializeField]
        private InputHandler inputHandler;

        public ArenaPlayerDelegate Delegate { set; get; }

        public int PlayerID { get; private set; }

        private void OnDestroy()
        {
            inputHandler.onMoveInput = null;
        }

        public void Kick()
        {
            Owner.Kick(FishNet.Managing.Server.KickReason.Unset, LoggingType.Common, "");
        }

        /// <summary>
        /// Called on the server after spawn. The TargetRpc goes only to the owner, so other
        /// clients' copies of this object keep the default id 0.
        /// </summary>
        public void SetPlayerId(int id)
        {
            PlayerID = id;
            if (IsServer)
            {
                ClientRpcSetId(Owner, id);
            }
        }

        [TargetRpc]
        private void ClientRpcSetId(NetworkConnection connection, int id)
        {
            PlayerID = id;
        }
        
        private void OnReceiveMoveInput(MoveInputData data)
        {
            if (IsClient)
            {
                ServerRpcRequestMove(data);
            }
        }

        [ServerRpc]
        private void ServerRpcRequestMove(MoveInputData data)
        {
            // Runs on the server. If no Delegate is assigned, the request is dropped.
            Delegate?.CommandCharacterMove(PlayerID, data);
        }
        
        private void OnReceiveAttackInput(AttackInputData data)
        {
            if (IsClient)
            {
                ServerRpcRequestAttack(data);
            }
        }

        [ServerRpc]
        private void ServerRpcRequestAttack(AttackInputData data)
        {
            Delegate?.CommandCharacterAttack(PlayerID, data);
        }
        
        private void OnReceiveCastSpellInput(CastSpellInputData data)
        {
            if (IsClient)
            {
                ServerRpcRequestCastSpell(data);
            }
        }

        [ServerRpc]
        private void ServerRpcRequestCastSpell(CastSpellInputData data)
        {
            Delegate?.CommandCharacterCastSpell(PlayerID, data);
        }
        
        /// <summary>
        /// Binds the serialized handler's three callbacks to this player. inputHandler must be
        /// assigned in the inspector, or this throws NullReferenceException.
        /// </summary>
        public override void Awake()
        {
            inputHandler.onMoveInput = OnReceiveMoveInput;
            inputHandler.onAttackInput = OnReceiveAttackInput;
            inputHandler.onCastSpellInput = OnReceiveCastSpellInput;
        }
    }
}
