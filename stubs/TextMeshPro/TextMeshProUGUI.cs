// Stand-in for TMPro.TextMeshProUGUI (TextMeshPro): the concrete text component used on canvases.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
