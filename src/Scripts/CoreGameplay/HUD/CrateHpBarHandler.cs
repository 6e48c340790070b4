/*
 * Drives a crate's HP bar from the LevelCrateProp on the same object: the fill is colored once
 * with the red team color and refreshed on each HP change event.
 */
using UnityEngine;

namespace QuavoVan.CoreGameplay
{
    [RequireComponent(typeof(LevelCrateProp))]
    public class CrateHpBarHandler : MonoBehaviour
    {
        #region Variable
        private LevelCrateProp crateProp;
        #endregion
        #region Serialize
        [SerializeField] private HpFillerBar hpbar;
        [SerializeField] private Color redTeamColor;
        #endregion
        #region Unity Methods
        private void Awake()
        {
            crateProp = GetComponent<LevelCrateProp>();
            if (crateProp == null)
            {
                return;
            }
            // The bar keeps its prefab fill until the first onHpChange arrives.
            crateProp.onHpChange += OnHpChanged;
            hpbar.SetFillerColor(redTeamColor);
        }
        private void OnDestroy()
        {
            if (crateProp == null)
            {
                return;
            }
            // Matches the subscription in Awake so the destroyed handler is not called again.
            crateProp.onHpChange -= OnHpChanged;
        }
        #endregion
        #region InGame Methods
        private void OnHpChanged()
        {
            if (crateProp == null)
            {
                return;
            }
            hpbar.SetPercent(crateProp.CurrentHP, crateProp.MaxHP);
        }
        #endregion
    }
}
