/*
 * A NetworkBehaviour with no members of its own, so it carries only inherited behaviour.
 */
using UnityEngine;
using FishNet.Object;

namespace QuavoVan.SolePvpGameplay
{
    public class UserHeroInfoHolder : NetworkBehaviour
    {
    }
}
