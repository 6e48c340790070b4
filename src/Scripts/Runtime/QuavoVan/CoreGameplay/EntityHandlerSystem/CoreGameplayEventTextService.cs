/*
 * Shows floating damage and heal text for gameplay events, using a pool of WorldEventText objects.
 * Awake subscribes to both text events and OnDestroy unsubscribes, but the pool is only built in
 * Start. Each handler takes a text from the pool, fills in its content and color, and starts its
 * animation. The animation's callback returns the text to the pool, where Release hides and parks
 * it. The pool destroys any released text that exceeds its maximum size.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Pool;

namespace QuavoVan.CoreGameplay
{
    public class CoreGameplayEventTextService : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private int defaultTextCount = 100;
        [SerializeField]
        private int maxTextCount = 250;
        [SerializeField]
        private WorldEventText textObject;

        [SerializeField]
        private Transform textHolder;

        [Space]
        [SerializeField]
        private Color damageColor;
        [SerializeField]
        private Color missedColor;

        [SerializeField]
        private Color healColor;

        private ObjectPool<WorldEventText> textPool;

        protected virtual void Awake()
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.TextServiceShowDamage, OnShowDamageText);
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RegisterListener(CoreGameplayEventID.TextServiceShowHeal, OnShowHealText);
        }
        protected virtual void OnDestroy()
        {
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.TextServiceShowDamage, OnShowDamageText);
            CoreGamePlayEventManager.coreGameplayEventDispatcher.RemoveListener(CoreGameplayEventID.TextServiceShowHeal, OnShowHealText);
        }

        protected void Start()
        {
            // Collection checking is on, so releasing a text that is already in the pool throws.
            textPool = new ObjectPool<WorldEventText>(CreateText, OnGetText, OnReleaseText, OnDestroyText, true, defaultTextCount, maxTextCount);

        }
        protected virtual void OnShowDamageText(object obj)
        {
            WorldEventDamageTextData worldEventDamageTextData = (WorldEventDamageTextData)obj;
            WorldEventText textObj = textPool.Get();

            string content = worldEventDamageTextData.text;

            // A miss overrides a crit. A crit appends to the number, so "120" becomes "120 CRIT",
            // and only a miss uses missedColor.
            if (worldEventDamageTextData.isMissed)
            {
                content = "Missed";
            }
            else if (worldEventDamageTextData.isCrit)
            {
                content = content + " CRIT";
            }
            Color color = worldEventDamageTextData.isMissed ? missedColor : damageColor;
            textObj.SetData(worldEventDamageTextData.position, content, color);
            textObj.AnimationShow(() =>
            {
                // Runs about 650 ms later, once the animation is done, and hands the text back for
                // reuse.
                textPool.Release(textObj);
            });
        }
        protected virtual void OnShowHealText(object obj)
        {
            WorldEventTextData worldEventTextData = (WorldEventTextData)obj;
            WorldEventText textObj = textPool.Get();
            textObj.SetData(worldEventTextData.position, worldEventTextData.text, healColor);
            textObj.AnimationShow(() =>
            {
                textPool.Release(textObj);
            });
        }

        private WorldEventText CreateText()
        {
            // New texts spawn far off at (1000, 1000, 1000) and are released at once, so they
            // start hidden under textHolder.
            WorldEventText text = Instantiate(textObject, Vector3.one * 1000f, Quaternion.identity);
            text.transform.SetParent(textHolder);
            text.Release();
            return text;
        }
        /// <summary>
        /// Nothing happens on Get; AnimationShow is what makes the text visible again.
        /// </summary>
        private void OnGetText(WorldEventText text)
        {

        }
        private void OnReleaseText(WorldEventText text)
        {
            text.Release();

        }
        private void OnDestroyText(WorldEventText text)
        {
            // Called when the pool is full on release or is cleared.
            Destroy(text.gameObject);
        }
    }
}
