/*
 * Turns its GameObject into a kinematic trigger sphere on the "Collider Detector" layer, and
 * forwards each trigger enter, stay and exit to whatever handler is assigned to the matching
 * public callback. BushVisionSyncData carries a bush state snapshot, including the ids of entities
 * that can see.
 */
using System;
using System.Collections.Generic;
using QuavoVan.CoreGameplay;
using FishNet;
using FishNet.Connection;
using FishNet.Demo.AdditiveScenes;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BushVisionDetector : MonoBehaviour
    {
        public Action<Collider> onTriggerEnter;
        public Action<Collider> onTriggerStay;
        public Action<Collider> onTriggerExit;

        Rigidbody rig;
        SphereCollider collider;

        /// <summary>
        /// Can be called again to resize: the Rigidbody and SphereCollider are added only once and
        /// reused, while the radius and centre are reset on every call.
        /// </summary>
        public void SetUp(float size)
        {
            if(this.rig == null)
            {
                this.rig = this.gameObject.AddComponent<Rigidbody>();
            }

            this.rig.isKinematic = true;

            if(this.collider == null)
            {
                this.collider = this.gameObject.AddComponent<SphereCollider>();
            }

            this.collider.isTrigger = true;
            this.collider.radius = size;
            this.collider.center = new Vector3(0,0,0);

            this.gameObject.layer = LayerMask.NameToLayer("Collider Detector");
        }

        void OnTriggerEnter(Collider other)
        {
            this.onTriggerEnter?.Invoke(other);
        }

        void OnTriggerStay(Collider other)
        {
            this.onTriggerStay?.Invoke(other);
        }

        void OnTriggerExit(Collider other)
        {
            this.onTriggerExit?.Invoke(other);
        }
    }
    public class BushVisionSyncData
    {
        public bool isInBush;
        public bool isTemporaryReveal;
        public List<int> entityIdCanSee;
    }
}
