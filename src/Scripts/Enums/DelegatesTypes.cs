/*
 * Selects the argument kind of the handler list that a GameplayEvent adds to, removes from or
 * invokes.
 */
namespace MelsaVo
{
    public enum DelegatesTypes
    {
        Void,
        Bool,
        Int,
        String,
        Float,
        Double,
        Object
    }
}
