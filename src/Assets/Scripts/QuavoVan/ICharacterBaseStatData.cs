/*
 * Read-only base values for a character's stats, all floats, covering health, offense, defense,
 * speeds, regeneration, cooldown rate, life steal, healing and turning; ICharacterStats.Initialize
 * takes this data.
 */
namespace QuavoVan
{
    public interface ICharacterBaseStatData
    {
        float HP { get; }
        float ATK { get; }
        float DEF { get; }
        float EvadeRate { get; }
        float CritRate { get; }
        float CritDmgRate { get; }
        float MoveSpeed { get; }
        float AttackSpeed { get; }
        float HpRegen { get; }
        float ReloadSpeed { get; }
        float HeroSkillCdRate { get; }
        float MaxHpPercentRegen { get; }
        float LifeSteal { get; }
        float HealingModify { get; }
        float TurnSpeed { get; }
    }
}
