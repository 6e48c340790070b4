/*
 * Callback signature that receives a power-up count as an int.
 */
namespace QuavoVan.CoreGameplay
{
    public delegate void OnPowerUpCountChanged(int count);
}
