/*
 * Entity with a buff handler that accepts buffs by id; TakeBuff has the same parameters as
 * ICharacterBuffHandler.AddBuff, including the optional extra data.
 */
namespace QuavoVan
{
    public interface IBuffableEntity
    {
        ICharacterBuffHandler BuffHandler { get; }
        bool CanTakeBuff();
        void TakeBuff(string buffId, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData = null);
    }
}
