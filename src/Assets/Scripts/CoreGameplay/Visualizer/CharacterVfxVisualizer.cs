/*
 * Drives per-character visual effects from the server to every observing client. Burn, freeze and
 * a short hit flash switch integer shader properties on the model's renderer materials, and a
 * knock-up lifts the graphic holder with a tween. Each public entry point does nothing unless it
 * is called on the server, which forwards the arguments through an observers RPC. The RPC body
 * then calls a protected virtual method that subclasses can override. Start caches the graphic
 * component and sets the initialized flag; the burn, freeze and knock-up paths wait on that flag
 * because an RPC can arrive before Start runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using FishNet.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Rendering;

namespace QuavoVan.CoreGameplay
{
    [RequireComponent(typeof(IEntityGraphic))]
    public class CharacterVfxVisualizer : AEntityVfxVisualizer
    {
        #region Private

        /// <summary>
        /// The current knock-up tween; it is killed before a new one is built, so two lifts never
        /// move the holder at once.
        /// </summary>
        private Sequence knockInAirborneSequence;
        private IEntityGraphic entity;
        /// <summary>
        /// Set only in Start, after entity is assigned; the async handlers poll it to learn that
        /// GetComponent has run.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Owns the running hit flash; a new hit replaces it, and the finally block compares
        /// against it to decide whether to clear the flash.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        #endregion

        #region MonoBehavior Callbacks

        private void Start()
        {
            entity = GetComponent<IEntityGraphic>();
            initialized = true;
        }

        #endregion

        #region Network

        public override void ActiveBurnVfx(bool active)
        {
            if (IsServer)
            {
                ClientRpcActiveBurnVfx(active);
            }
        }

        /// <summary>
        /// BufferLast keeps the last call, so clients that start observing later also receive the
        /// current burn state.
        /// </summary>
        [ObserversRpc(BufferLast = true)]
        private void ClientRpcActiveBurnVfx(bool active)
        {
            DoShowBurnVfx(active);
        }

        /// <summary>
        /// Because this is async void, callers do not wait. If the RPC lands before Start, the
        /// method resumes once initialized is set, then writes 1 or 0 to _Burn_Active on the
        /// material of each non-null renderer.
        /// </summary>
        protected virtual async void DoShowBurnVfx(bool active)
        {
            if (entity == null)
            {
                await UniTask.WaitUntil(() => initialized);
                // After the wait, entity can still be null if no IEntityGraphic was found, so it
                // is checked again.
                if(entity == null)
                {
                    return;
                }
            }

            IEnumerable<Renderer> modelRenderers = entity.GetAllModelGraphicPart();
            if (modelRenderers == null)
            {
                return;
            }

            // Renderer.material gives each renderer its own material instance, so the property
            // change does not spread to other objects that share the asset.
            var mainMaterials = modelRenderers
                .Where(part => part != null)
                .Select(part => part.material)
                .ToList();

            foreach (var mainMaterial in mainMaterials)
            {
                mainMaterial.SetInt("_Burn_Active", active ? 1 : 0);
            }
        }

        public override void ActiveFreezeVfx(bool active)
        {
            if (IsServer)
            {
                ClientRpcActiveFreezeVfx(active);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcActiveFreezeVfx(bool active)
        {
            DoShowFreezeVfx(active);
        }

        /// <summary>
        /// Same flow as DoShowBurnVfx, but it writes _Freeze_Active.
        /// </summary>
        protected virtual async void DoShowFreezeVfx(bool active)
        {
            if (entity == null)
            {
                await UniTask.WaitUntil(() => initialized);
                if(entity == null)
                {
                    return;
                }
            }

            IEnumerable<Renderer> modelRenderers = entity.GetAllModelGraphicPart();
            if (modelRenderers == null)
            {
                return;
            }

            var mainMaterials = modelRenderers
                .Where(part => part != null)
                .Select(part => part.material)
                .ToList();

            foreach (var mainMaterial in mainMaterials)
            {
                mainMaterial.SetInt("_Freeze_Active", active ? 1 : 0);
            }
        }

        public override void ActiveStunVfx(bool active)
        {
            if (IsServer)
            {
                ClientRpcActiveStunVfx(active);
            }
        }

        [ObserversRpc(BufferLast = true)]
        private void ClientRpcActiveStunVfx(bool active)
        {
            DoActiveStunVfx(active);
        }

        /// <summary>
        /// Empty here, so stun shows nothing unless a subclass overrides it.
        /// </summary>
        protected virtual void DoActiveStunVfx(bool active)
        {
        }

        /// <summary>
        /// The server broadcasts the flash, and any peer that is a client also plays it directly
        /// instead of waiting for the RPC.
        /// </summary>
        public override void TriggerHitVfx()
        {
            if (IsServer)
            {
                ClientRpcActiveHitVfx();
            }

            if (IsClient)
            {
                DoActiveHitVfx();
            }
        }

        [ObserversRpc]
        private void ClientRpcActiveHitVfx()
        {
            DoActiveHitVfx();
        }

        /// <summary>
        /// Turns _Fresnel_Active on for 100 ms. Example: with hits at 0 ms and 60 ms, the second
        /// hit cancels the first. The first hit's finally block sees a different source and leaves
        /// the flash on, and the second hit clears it at 160 ms.
        /// </summary>
        protected virtual async void DoActiveHitVfx()
        {
            if (cancellationTokenSource?.Token.CanBeCanceled == true)
            {
                cancellationTokenSource.Cancel();
            }
            // The local copy lets the finally block tell whether a newer hit has replaced this
            // one.
            var tokenSource = cancellationTokenSource = new CancellationTokenSource();

            IEnumerable<Renderer> modelRenderers = entity.GetAllModelGraphicPart();
            if (modelRenderers == null)
            {
                return;
            }

            var mainMaterials = modelRenderers
                .Where(part => part != null)
                .Select(part => part.material)
                .ToList();

            try
            {
                foreach (var mainMaterial in mainMaterials)
                {
                    mainMaterial.SetInt("_Fresnel_Active", 1);
                }

                await UniTask.Delay(100, cancellationToken: tokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Only the latest hit clears the property; otherwise a replaced hit would switch
                // off the newer flash early.
                if (cancellationTokenSource == tokenSource)
                {
                    cancellationTokenSource = null;

                    foreach (var mainMaterial in mainMaterials)
                    {
                        mainMaterial.SetInt("_Fresnel_Active", 0);
                    }
                }
            }
        }

        public override void VisualKnockInAirborne(int duration, int height)
        {
            if (IsServer)
            {
                ClientRpcVisualKnockInAirborne(duration, height);
            }
        }

        [ObserversRpc]
        private void ClientRpcVisualKnockInAirborne(int duration, int height)
        {
            DoKnockInAirBorne(duration, height);    
        }

        /// <summary>
        /// Moves the holder up to height and back down, each half taking half the duration; both
        /// values are in thousandths. For example, height 1500 and duration 800 rise 1.5 units over
        /// 0.4 s and fall over 0.4 s.
        /// </summary>
        protected virtual async void DoKnockInAirBorne(int duration, int height)
        {
            if (entity == null)
            {
                await UniTask.WaitUntil(() => initialized);
                if (entity == null)
                {
                    return;
                }
            }

            if (entity == null || entity.GraphicHolder == null)
            {
                return;
            }

            if (knockInAirborneSequence != null)
            {
                // Killing the old sequence runs its OnKill, which snaps the holder back to zero
                // before the new lift starts.
                knockInAirborneSequence.Kill(); // If any then clear
            }

            knockInAirborneSequence = DOTween.Sequence();
            knockInAirborneSequence.Append(entity.GraphicHolder.DOLocalMoveY(height / 1000f, (duration / 1000f) * 0.5f).SetEase(Ease.OutSine));
            knockInAirborneSequence.Append(entity.GraphicHolder.DOLocalMoveY(0f, (duration / 1000f) * 0.5f).SetEase(Ease.OutSine));
            // Both completion and kill reset the local position, so a finished or an interrupted
            // tween leaves the holder at rest.
            knockInAirborneSequence.OnComplete(() =>
            {
                entity.GraphicHolder.localPosition = Vector3.zero; // recheck position just in case
            });
            knockInAirborneSequence.OnKill(() =>
            {
                entity.GraphicHolder.localPosition = Vector3.zero; // recheck position just in case
            });
            knockInAirborneSequence.Play();
        }

        #endregion
    }
}
