namespace QuavoVan
{
    public class AttributeSyncBaseData
    {
        public float currentHp;
        public float currentVirtualHp;
    }
}
