/*
 * A config asset creates a KnockbackEffect with its serialized force, and OnTrigger drives it. On
 * add the effect takes the push direction from the buff's extra data and halts the target. For a
 * character allowed to be knocked back, it also locks movement and rotation and disables any AI
 * nav agent. Each refresh pushes the target along that direction by the force, and end lifts both
 * locks and reactivates the agent. The ignore flag and the direction stored on add are read by the
 * later steps.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [CreateAssetMenu(
        fileName = "KnockbackEffectCreator",
        menuName = "Arena/CoreGameplay/Config/BuffEffect/KnockbackEffectCreator")]
    public class KnockbackEffectCreator : ABuffEffectCreator
    {
        [SerializeField] private float knockbackForce;

        public override IArenaBuffEffect CreateEffect()
        {
            return new KnockbackEffect(knockbackForce);
        }

        public class KnockbackEffect : IArenaBuffEffect
        {
            private float force;
            private bool ignoreKnockBack;
            private Vector3 forceDirection;

            public KnockbackEffect(float force)
            {
                this.force = force;
            }

            public void OnTrigger(BuffMoment moment, IArenaBuff buff)
            {
                switch (moment) {
                    case BuffMoment.OnAdd:
                        TriggerOnAdd(buff);
                        break;
                    case BuffMoment.OnRefresh:
                        TriggerOnRefresh(buff);
                        break;
                    case BuffMoment.OnEnd:
                        TriggerOnEnd(buff);
                        break;
                }
            }

            private void TriggerOnRefresh(IArenaBuff buff)
            {
                if (buff.Target == null)
                {
                    return;
                }

                // The flag is only set for character targets, so any other target keeps false and
                // is still pushed on refresh.
                if (ignoreKnockBack)
                {
                    return;
                }

                // Normalizing makes the push independent of the stored vector's length: (3,0,4)
                // becomes (0.6,0,0.8), so force alone sets how far the target moves.
                buff.Target.Transform.MoveDirection(forceDirection.normalized, force);
            }

            private void TriggerOnEnd(IArenaBuff buff)
            {
                if (buff.Target == null)
                {
                    return;
                }

                if (buff.Target is not IArenaCharacter character)
                {
                    return;
                }

                // Skipped when add never placed the locks, so end removes exactly what add added.
                if (ignoreKnockBack)
                {
                    return;
                }
                
                character.RemoveStatusModifier(Const.LOCK_MOVEMENT_STATUS);
                character.RemoveStatusModifier(Const.LOCK_ROTATION_STATUS);

                if (buff.Target.GetContainer().TryGetComponent(out IAISupporter supporter))
                {
                    supporter.ActiveNavAgent();
                }
            }

            private void TriggerOnAdd(IArenaBuff buff)
            {
                if (buff.Target == null)
                {
                    return;
                }
                
                // The cast requires the buff's extra data to hold a Vector3. It is stored before
                // the knockback check so that refresh can reuse it.
                forceDirection = (Vector3) buff.AdditionalTakeBuffData;
                // Stopping and cancelling happen for every non-null target, even ones that turn
                // out to ignore the knockback.
                buff.Target.StopMovement();
                buff.Target.CancelCurrentActions();
                
                if (buff.Target is not IArenaCharacter character)
                {
                    return;
                }
                
                ignoreKnockBack = !character.Statuses.GetStatusValue(CharacterStatusType.CanBeKnockBack);

                if (ignoreKnockBack)
                {
                    return;
                }
                
                character.AddStatusModifier(Const.LOCK_MOVEMENT_STATUS);
                character.AddStatusModifier(Const.LOCK_ROTATION_STATUS);

                if (buff.Target.GetContainer().TryGetComponent(out IAISupporter supporter))
                {
                    supporter.DisableNavAgent();
                }
            }
        }
    }
}
