/*
 * Carries character status flags keyed by integer, with the same shape as the stat sync payload.
 * It starts with an empty dictionary.
 */
using System.Collections.Generic;

namespace QuavoVan.CoreGameplay
{
    public class CharacterStatusSyncData
    {
        #region Public Variable

        public Dictionary<int, bool> syncValue;

        #endregion

        #region Constructor

        public CharacterStatusSyncData()
        {
            syncValue = new Dictionary<int, bool>();
        }

        #endregion // Constructor
    }
}
