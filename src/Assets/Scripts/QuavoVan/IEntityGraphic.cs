/*
 * Visual side of an entity. LoadGraphic asynchronously loads a model and animator for a skin and
 * applies position and rotation offsets. The other members forward animator parameters, show or
 * hide the bush graphic, and set the model's scale, local position and rotation or reset them.
 * Bones, parts and renderers can be looked up by name or all at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace QuavoVan
{
    public interface IEntityGraphic
    {
        GameObject Model { get; }
        Transform GraphicHolder { get; }
        IEntityAnimator Animator { get; }
        IEntityVfxVisualizer VfxVisualizer { get; }
        bool IsShowBushGraphic { get; }
        Task LoadGraphic(string modelPath, string animatorPath, int skinId, Vector3 graphicPositionOffset, Quaternion graphicRotationOffset);
        void SetObjectLayer(int layer);
        /// <summary>
        /// These five methods have the same signatures as IEntityAnimator's parameter setters.
        /// </summary>
        void TriggerAnimator(string triggerName);
        void ResetTriggerAnimator(string triggerName);
        void SetBoolAnimator(string boolName, bool value);
        void SetFloatAnimator(string floatName, float value);
        void SetIntAnimator(string intName, int value);
        void ShowBushGraphic(bool canSeeThrough);
        void HideBushGraphic();
        /// <summary>
        /// Called with no argument, this overload passes 1f; the Vector3 overload below sets a
        /// separate scale for each axis.
        /// </summary>
        void SetModelScale(float value = 1f);
        void SetModelScale(Vector3 scale);
        void SetModelLocalPosition(Vector3 localPosition);
        void SetModelLocalRotation(Quaternion rotation);
        void ResetModelPosition();
        void ResetModelRotation();
        GameObject GetContainer();
        Transform FindModelBone(string boneName);
        GameObject GetModelPart(string partName);
        Renderer GetGraphicPart(string partName);
        IEnumerable<Renderer> GetAllModelGraphicPart();
        IEnumerable<Transform> GetAllModelBone();
        IEnumerable<GameObject> GetAllModelPart();
    }
}
