using UnityEngine;

namespace QuavoVan.SolePvpGameplay
{
    public class PvpGameplayUIManager : MonoBehaviour
    {
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            IsInitialized = true;
        }
    }
}
