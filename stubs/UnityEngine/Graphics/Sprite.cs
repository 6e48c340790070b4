// Stand-in for UnityEngine.Sprite (Unity engine): a sprite asset, no pixels.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite()
        {
        }
    }
}
