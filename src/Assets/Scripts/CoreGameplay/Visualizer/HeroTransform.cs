/*
 * Routes a hero's transform through its CharacterController's transform and keeps the hero on the
 * ground plane by forcing y to 0 whenever it moves or is placed.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class HeroTransform : AEntityTransform
    {
        [SerializeField] private CharacterController characterController;

        #region Transform

        public override Vector3 Position => characterController.transform.position;
        public override Quaternion Rotation => characterController.transform.rotation;
        public override Vector3 FaceDirection => characterController.transform.forward;

        public override void AIWarpPosition(Vector3 position)
        {
            
        }

        public override Transform GetTransform()
        {
            return characterController.transform;
        }

        public override void MoveDirection(Vector3 direction, float speed)
        {
            // SimpleMove takes a velocity per second and applies gravity itself. Direction (3,0,4)
            // at speed 5 normalizes to (0.6,0,0.8), so the hero moves 3 and 4 units per second
            // along x and z. A zero direction gives no motion. The position is then reset to y 0.
            characterController.SimpleMove(direction.normalized * speed);
            Vector3 position = Position;
            position.y = 0f;
            SetPosition(position);
        }

        public override void MoveToPosition(Vector3 destination, float speed)
        {
        }

        public override void RotateTo(Quaternion rotation, float speed)
        {
            characterController.transform.rotation = Quaternion.Lerp(characterController.transform.rotation, rotation, speed * Time.deltaTime);
        }

        public override void SetPosition(Vector3 position)
        {
            // The y value is dropped, so placing the hero at (2,5,1) puts it at (2,0,1).
            position.y = 0f;
            GetTransform().position = position;
        }

        public override void SetRotation(Quaternion rotation)
        {
            characterController.transform.rotation = rotation;
        }

        #endregion
    }
}
