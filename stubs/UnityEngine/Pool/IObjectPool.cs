// Stand-in for UnityEngine.Pool.IObjectPool<T> (Unity engine): a pool that lends objects and takes them back.
namespace UnityEngine.Pool
{
    public interface IObjectPool<T> where T : class
    {
        T Get();

        void Release(T element);

        void Clear();
    }
}
