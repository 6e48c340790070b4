// Stand-in for TMPro.TextMeshPro (TextMeshPro): the concrete text component used in the world (not on a canvas).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
