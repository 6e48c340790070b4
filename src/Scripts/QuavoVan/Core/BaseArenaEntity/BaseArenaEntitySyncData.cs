/*
 * Plain data record holding an arena entity's id, tag, activation flag and name.
 */
using QuavoVan;
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class BaseArenaEntitySyncData
    {
        public int id;
        public EntityTag tag;
        public bool isActivated;
        public string name;
    }
}
