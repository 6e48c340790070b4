/*
 * Byte-backed kinds of stat calculation; Undefined is the zero default.
 */
namespace QuavoVan
{
    public enum StatCalculatingType : byte
    {
        Undefined = 0,
        Normal = 1,
        TimeReduce = 2,
        Rate = 3
    }
}
