/*
 * Image-based fill bars: the base class maps a value out of a maximum onto the filler image's fill
 * amount, and subclasses give HP bars and a second virtual-HP layer their own types.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuavoVan.CoreGameplay
{
    public class FillerBar : MonoBehaviour
    {
        [SerializeField] protected Image background;
        [SerializeField] protected Image filler;
        public virtual void SetFillerColor(Color color) => filler.color = color;
        public virtual void SetBackgroundColor(Color color) => background.color = color;

        public virtual void SetPercent(float currentValue, float maxValue)
        {
            // Clamped to 0..1, so 30 of 120 gives 0.25 and a value above the maximum still shows
            // full.
            filler.fillAmount = Mathf.Clamp01(currentValue / maxValue);
        }
    }

    public class HpFillerBar : FillerBar
    {
        public override void SetPercent(float currentValue, float maxValue)
        {
            base.SetPercent(currentValue, maxValue);
        }
    }

    public class VirtualHpFillerBar : FillerBar
    {
        // Drawn behind the HP bar, which covers 0..start; the virtual HP shows from start to end (both 0..1).
        public virtual void SetValue(float start, float end)
        {
            filler.fillAmount = Mathf.Clamp01(end);
        }
    }
}
