/*
 * A config asset creates a VfxAttachEffect for its configured VFX id. On add the effect posts a
 * ShowGameVfx event carrying the target's position and rotation, with the target as parent, and
 * keeps the handler that the event's callback hands back. On end it hides that handler and clears
 * it.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "VfxAttachEffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/VfxAttachEffectCreator")]
    public class VfxAttachEffectCreator : ABuffEffectCreator
    {
        [SerializeField] private string attachVfxId;
        
        public override IArenaBuffEffect CreateEffect()
        {
            return new VfxAttachEffect(attachVfxId);
        }
    }

    public class VfxAttachEffect : IArenaBuffEffect
    {
        string vfxId;
        /// <summary>
        /// Set only by the callback, so it stays null until the event's receiver invokes it. An end
        /// before then hides nothing.
        /// </summary>
        IArenaVfxHandler vfxHandler;
        
        public VfxAttachEffect(string vfxId)
        {
            this.vfxId = vfxId;
        }
        
        public void OnTrigger(BuffMoment moment, IArenaBuff buff)
        {
            switch (moment) {
                case BuffMoment.OnAdd:
                    // A held handler means this instance already shows its VFX, so a repeated add
                    // posts no second event.
                    if (vfxHandler != null)
                    {
                        return;
                    }

                    Vector3 pos = buff.Target.Transform.Position;
                    Quaternion quaternion = buff.Target.Transform.Rotation;
                    // The as cast gives null when the target isn't an ArenaEntity, so the data
                    // then carries no parent.
                    ArenaEntity parent = buff.Target as ArenaEntity;
                    ShowVfxData data = new ShowVfxData(vfxId, pos, quaternion, parent, handler =>
                    {
                        vfxHandler = handler;
                        Debug.Log($"set vfx handler {vfxHandler == null}");
                    });
                    CoreGamePlayEventManager.coreGameplayEventDispatcher.PostEvent(CoreGameplayEventID.ShowGameVfx, data);
                    break;
                case BuffMoment.OnEnd:
                    Debug.Log($"vfx handler end {vfxHandler == null}");
                    if (vfxHandler != null)
                    {
                        vfxHandler.Hide();
                        vfxHandler = null;
                    }
                    break;
            }
        }
    }
}
