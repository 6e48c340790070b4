/*
 * A pooled floating label placed in the world. SetData places, fills and colors it. AnimationShow
 * fades it in over 0.1 s, drifts it up 0.3 units over 0.6 s, then runs the callback after 650 ms.
 * Release hides it and parks it at (1000, 1000, 1000).
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoVan.CoreGameplay
{
    public class WorldEventText : MonoBehaviour
    {
        [SerializeField]
        protected TMP_Text text;


        public virtual void Release()
        {
            gameObject.SetActive(false);
            transform.position = Vector3.one * 1000f;
        }

        public virtual void SetData(Vector3 position, string content, Color color)
        {
            transform.position = position;
            text.text = content;
            text.color = color;
        }

        public virtual async void AnimationShow(Action callback = null)
        {
            transform.DOMoveY(transform.position.y + 0.3f, 0.6f).SetEase(Ease.InSine);
            Color textColor = text.color;
            // Color is a struct, so the tween edits this copy and writes it back each step,
            // starting from fully transparent.
            textColor.a = 0;
            DOVirtual.Float(0f, 1f, 0.1f, (value) =>
            {
                textColor.a = value;
                text.color = textColor;
            }).SetEase(Ease.InSine);
            gameObject.SetActive(true);

            // The 650 ms wait outlasts the 600 ms drift, so the callback fires after the movement
            // ends.
            await UniTask.Delay(650);
            callback?.Invoke();
        }

    }
}
