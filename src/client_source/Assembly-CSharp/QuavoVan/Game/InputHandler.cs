/*
 * Turns UserActionInput events from the network event dispatcher into typed move, attack and spell
 * callbacks. UserInputData pairs an input type with an untyped payload. OnUserInput picks the
 * struct to build from that type and invokes whichever callback a listener, such as
 * ArenaNetworkPlayer, has assigned.
 */
using System;
using UnityEngine;

namespace QuavoVan
{
    public class UserInputData
    {
        public UserInputType inputType;
        public object inputData;
    }
    
    public struct MoveInputData
    {
        public bool isPressing;
        public Vector2 inputDirection;

        public MoveInputData(Vector2 inputDirection, bool isPressing)
        {
            this.isPressing = isPressing;
            this.inputDirection = inputDirection;
        }
    }
    
    /// <summary>
    /// status holds an AttackInputStatus cast to int: 1 while holding and 2 on release.
    /// </summary>
    public struct AttackInputData
    {
        public enum AttackInputStatus
        {
            holding = 1,
            release = 2
        }
        
        public int status;
        public Vector2 inputDirection;

        public AttackInputData(Vector2 inputDirection, int status)
        {
            this.status = status;
            this.inputDirection = inputDirection;
        }
    }
    
    public struct CastSpellInputData
    {
        public int spellIndex;
        public Vector2 inputDirection;

        public CastSpellInputData(int spellIndex, Vector2 inputDirection)
        {
            this.spellIndex = spellIndex;
            this.inputDirection = inputDirection;
        }
    }
    
    public class InputHandler : MonoBehaviour
    {
        public Action<MoveInputData> onMoveInput;
        public Action<AttackInputData> onAttackInput;
        public Action<CastSpellInputData> onCastSpellInput;

        private void Awake()
        {
            ArenaNetworkEventManager.networkEventDispatcher.RegisterListener(NetworkEventID.UserActionInput, OnUserInput);
        }

        private void OnDestroy()
        {
            ArenaNetworkEventManager.networkEventDispatcher.RemoveListener(NetworkEventID.UserActionInput, OnUserInput);
        }

        /// <summary>
        /// The payload type depends on inputType. PressingMovement, HoldingAttack and ReleaseAttack
        /// expect a boxed Vector2, ReleaseSpell expects a boxed CastSpellInputData, and
        /// StopPressingMovement ignores the payload. A payload of the wrong type throws
        /// InvalidCastException. An unlisted input type is ignored, and an object that is not
        /// UserInputData is logged and dropped.
        /// </summary>
        private void OnUserInput(object obj)
        {
            if (!(obj is UserInputData inputData))
            {
                Debug.LogError("input data is not accept");
                return;
            }
            
            switch (inputData.inputType)
            {
                case UserInputType.PressingMovement:
                    onMoveInput?.Invoke(new MoveInputData((Vector2) inputData.inputData, true));
                    break;
                case UserInputType.StopPressingMovement:
                    // Stopping reads no payload and reports a zero direction with isPressing
                    // false.
                    onMoveInput?.Invoke(new MoveInputData(Vector2.zero, false));
                    break;
                case UserInputType.HoldingAttack:
                    onAttackInput?.Invoke(new AttackInputData((Vector2) inputData.inputData, (int)AttackInputData.AttackInputStatus.holding));
                    break;
                case UserInputType.ReleaseAttack:
                    onAttackInput?.Invoke(new AttackInputData((Vector2) inputData.inputData, (int)AttackInputData.AttackInputStatus.release));
                    break;
                case UserInputType.ReleaseSpell:
                    onCastSpellInput?.Invoke((CastSpellInputData) inputData.inputData);
                    break;
            }
        }
    }
}
