/*
 * Holds a prop id string and a skin id, which defaults to 1.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    public class PropPlaceHolder : MonoBehaviour
    {
        public string shouldReplacePropId;
        public int propSkinId = 1;
    }
}
