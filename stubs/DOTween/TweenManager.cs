// Stand-in helper for DOTween's tween manager: the live tweens, advanced on each frame's update.
using System.Collections.Generic;
using StandIn;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> live = new List<Tween>();

        static TweenManager()
        {
            Engine.OnUpdate += Update;
            Engine.OnReset += Clear;
        }

        internal static void Add(Tween tween)
        {
            live.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            live.Remove(tween);
        }

        private static void Update(float deltaTime)
        {
            // Tweens created by callbacks during this pass start on the next frame.
            Tween[] running = live.ToArray();
            foreach (Tween tween in running)
            {
                if (!tween.isSequenced)
                {
                    tween.Advance(deltaTime);
                }
            }
            live.RemoveAll(tween => !tween.active || tween.isSequenced);
        }

        private static void Clear()
        {
            live.Clear();
        }
    }
}
