/*
 * Keeps the list of buffs on one character and sorts each new buff by the stack rule from its
 * content data. Stack and Reset reuse the newest buff with the same ID and source, while
 * Independence always builds a fresh one through the game controller. Each new buff is loaded,
 * bound to its source and target, added to the list and then activated. Refresh passes the frame
 * delta to every buff, and LateRefresh drops those that have ended, so a buff that ends mid-frame
 * stays listed until the late pass.
 */
using System;
using System.Collections.Generic;
using FishNet.Managing.Logging;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class CharacterBuffHandler : ACharacterBuffHandler
    {
        #region Fields

        /// <summary>
        /// Holds buffs in the order they were added, so the reverse loops below treat the last
        /// entry as the newest.
        /// </summary>
        [SerializeField] 
        private readonly List<ArenaBuff> buffs = new List<ArenaBuff>();
        #endregion // Fields
        
        #region Properties
        
        /// <summary>
        /// Exposes the live list itself, so a caller that enumerates it sees adds and removals made
        /// afterwards.
        /// </summary>
        public override IEnumerable<IArenaBuff> Buffs => buffs;
        #endregion // Properties

        #region Methods
        
        /// <summary>
        /// An ID with no buff data is ignored. A stack type outside the three cases also does
        /// nothing.
        /// </summary>
        public override void AddBuff(string buffId, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData = null)
        {
            var targetBuffData = AContentProvider.Instance.GetBuffData(buffId);
            
            if(targetBuffData == null) return;

            switch (targetBuffData.StackType)
            {
                case BuffStackLogic.Stack:
                    DoStackBuff(targetBuffData, source, target, additionalTakeBuffData);
                    break;
                
                case BuffStackLogic.Reset:
                    DoResetBuff(targetBuffData, source, target, additionalTakeBuffData);
                    break;
                
                case BuffStackLogic.Independence:
                    DoCreateBuff(targetBuffData, source, target, additionalTakeBuffData);
                    break;
            }
        }

        /// <summary>
        /// Matching is per source, so the same buff from two sources gives two separate instances.
        /// Only a repeat from the same source goes to AddStack.
        /// </summary>
        private void DoStackBuff(IArenaBuffData buffData, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData)
        {
            var stackingBuff = GetBuff(buffData.ID, source);

            if (stackingBuff == null)
            {
                DoCreateBuff(buffData, source, target, additionalTakeBuffData);
            }
            else
            {
                stackingBuff.AddStack(additionalTakeBuffData);
            }
        }

        /// <summary>
        /// Same lookup as stacking, but a repeat from the same source calls ResetBuff on the
        /// existing instance instead of adding a stack.
        /// </summary>
        private void DoResetBuff(IArenaBuffData buffData, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData)
        {
            var resetBuff = GetBuff(buffData.ID, source);

            if (resetBuff == null)
            {
                DoCreateBuff(buffData, source, target, additionalTakeBuffData);
            }
            else
            {
                resetBuff.ResetBuff(additionalTakeBuffData);
            }
        }

        private void DoCreateBuff(IArenaBuffData buffData, IArenaEntity source, IArenaEntity target, object additionalTakeBuffData)
        {
            // If the controller can't build a buff for this name, nothing is added and no error is
            // raised.
            var newBuff = AGameController.Instance.CreateBuff(buffData.BuffControllerName);
            
            if(newBuff == null) return;
            
            // Load buff data
            newBuff.LoadBuffData(buffData);
            
            // Set Source & Target
            newBuff.SetSource(source);
            // The buff is added to the list before Active runs, so code it triggers can already
            // find it through GetBuff.
            newBuff.SetTarget(target);
            
            // Add buff buff to list
            buffs.Add(newBuff as ArenaBuff);
            
            // Active
            newBuff.Active(additionalTakeBuffData);
        }

        /// <summary>
        /// Searches from the end and returns the newest buff whose ID and source both match.
        /// Returns null when none match.
        /// </summary>
        public override IArenaBuff GetBuff(string id, IArenaEntity source)
        {
            for (var i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].BuffData.ID.Equals(id) && buffs[i].Source == source)
                {
                    return buffs[i];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Runs lazily, so the list is only read when the result is enumerated. It yields newest
        /// first and ignores source.
        /// </summary>
        public override IEnumerable<IArenaBuff> GetEffectingBuffWithID(string id)
        {
            for (var i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].BuffData.ID.Equals(id))
                {
                    yield return buffs[i];
                }
            }
        }

        /// <summary>
        /// Iterates backwards so that RemoveAt doesn't shift entries that haven't been visited yet.
        /// End is skipped for buffs that have already ended, but Remove is always called.
        /// </summary>
        public override void RemoveAllBuffs()
        {
            for (var i = buffs.Count - 1; i >= 0; i--)
            {
                if (!buffs[i].IsEnd)
                {
                    buffs[i].End();
                }
                buffs[i].Remove();
                buffs.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes only the newest match, then stops.
        /// </summary>
        public override void RemoveBuff(string id, IArenaEntity source)
        {
            for (var i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].BuffData.ID.Equals(id) && buffs[i].Source == source)
                {
                    if (!buffs[i].IsEnd)
                    {
                        buffs[i].End();
                    }
                    buffs[i].Remove();
                    buffs.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Matches on ID and source rather than on the instance itself. With several Independence
        /// copies from one source, the last one added is removed.
        /// </summary>
        public override void RemoveBuff(IArenaBuff buff)
        {
            RemoveBuff(buff.BuffData.ID, buff.Source);
        }

        public override void Refresh(float delta)
        {
            foreach (var buff in Buffs)
            {
                buff.Refresh(delta);
            }
        }

        /// <summary>
        /// Ended buffs are only cleared here, after Refresh, and End isn't called again.
        /// </summary>
        public override void LateRefresh(float lateDelta)
        {
            for (var i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i].IsEnd)
                {
                    buffs[i].Remove();
                    buffs.RemoveAt(i);
                }
            }
        }
        #endregion // Methods
    }
}
