/*
 * A prop placeholder that also lists the power-up ids the created prop should drop.
 */
using UnityEngine;
using QuavoVan.CoreGameplay;

namespace QuavoVan.SolePvpGameplay
{
    public class PowerUpDropPlaceHolder : PropPlaceHolder
    {
        [Space]
        public string[] powerUpIdsShouldDrop;
    }
}
