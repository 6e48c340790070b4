/*
 * Weapon equipment that loads its model asynchronously and pins it to a bone of the wearer's
 * model. LoadAdditionalData takes the bone name from the attach_bone entry, so LoadData must run
 * before AttachToActor. AttachToActor then loads the model by graphic code and instantiates it
 * under graphicHolder. It waits until the frame's last late-update stage and then reparents the
 * model onto that bone with zero local offset.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class WeaponEquipment : ArenaEquipment
    {
        private const string ATTACH_BONE_KEY = "attach_bone";
        private string boneToAttach;

        private GameObject equipmentGraphic;
        private Transform targetAttachBone;
        /// <summary>
        /// As an async void method, it returns to the caller before the model exists, and the
        /// caller cannot await it.
        /// </summary>
        public async override void AttachToActor(IEntityGraphic graphic)
        {
            var modelObject = await ArenaServiceLocator.GetService<CombatSystem.Core.IGraphicLoader>().LoadEquipmentModelAsync(EquipmentData.GraphicCode);
            // A missing model ends the call with nothing created.
            if (modelObject == null)
            {
                return;
            }

            equipmentGraphic = Instantiate(modelObject, graphicHolder);
            targetAttachBone = graphic.FindModelBone(boneToAttach);

            // Until this resumes, the model stays under graphicHolder; afterwards it moves to the
            // bone found above.
            await UniTask.Yield(PlayerLoopTiming.LastPostLateUpdate);

            equipmentGraphic.transform.SetParent(targetAttachBone);
            equipmentGraphic.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
        }
        public override void LoadAdditionalData(IEnumerable<KeyValuePairData> additionalDatas)
        {
            foreach (var additionalData in additionalDatas)
            {
                // The first matching entry wins. With no match, boneToAttach keeps its earlier
                // value, which is null if it was never set.
                if (additionalData.key.Equals(ATTACH_BONE_KEY))
                {
                    boneToAttach = additionalData.value;
                    break;
                }
            }
        }
    }
}
