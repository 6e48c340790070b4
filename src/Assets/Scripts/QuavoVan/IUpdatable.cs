/*
 * Three refresh hooks, each taking the elapsed time for its own kind of update.
 */
namespace QuavoVan
{
    public interface IUpdatable
    {
        void Refresh(float delta);
        void LateRefresh(float lateDelta);
        void FixedRefresh(float fixedDelta);
    }
}
