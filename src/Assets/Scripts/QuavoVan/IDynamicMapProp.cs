/*
 * Map prop that is also a full game unit with a team and targeting, set up from IMapPropData and a
 * skin id; its walk and bullet flags come from IStaticMapProp.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan
{
    public interface IDynamicMapProp : IStaticMapProp, IArenaGameUnit
    {
        IMapPropData PropData { get; }
        int SelectedSkinId { get; }
        void InitializeProp(IMapPropData propData, int skinId);
        void LoadPropData(IMapPropData propData);
        void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas);
    }
}
