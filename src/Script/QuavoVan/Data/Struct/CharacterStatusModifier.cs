/*
 * Serializable status type and boolean pair, passed to ACharacterStatusController to add or remove
 * one status.
 */
using System;
using UnityEngine.Serialization;

namespace QuavoVan
{
    [Serializable]
    public struct CharacterStatusModifier
    {
        public CharacterStatusType statusType;
        public bool value;

        public CharacterStatusModifier(CharacterStatusType statusType, bool value)
        {
            this.statusType = statusType;
            this.value = value;
        }
    }
}
