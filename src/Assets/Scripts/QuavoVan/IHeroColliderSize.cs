namespace QuavoVan
{
    public interface IHeroColliderSize : ICapsuleColliderSize
    {
    }
}
