/*
 * Read-only equipment definition: identity, icon, type and size, an animation suffix override, and
 * a normal attack override flagged by HasOverrideNormalAttackSpell with its id in
 * OverrideNormalAttackID. It also holds extra spell ids, graphic and controller codes, and
 * key-value data.
 */
using System.Collections.Generic;

namespace QuavoVan
{
    public interface IEquipmentData
    {
         string ID { get;  }
         string Name { get;  }
         string Description { get;  }
         string IconPath { get; }
         EquipmentType EquipmentType { get; }
         EquipmentSize EquipmentSize { get; }
         string OverrideAnimationSuffix { get; }
         bool HasOverrideNormalAttackSpell { get; }
         string OverrideNormalAttackID { get; }
         IEnumerable<string> AdditionalSpells { get;  }
         string GraphicCode { get; }
         string EquipmentController { get; }
         IEnumerable<KeyValuePairData> AdditionalDatas { get; }
    }
}
