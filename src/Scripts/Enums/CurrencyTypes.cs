/*
 * Currency kinds a profile can hold; Coins is the only one.
 */
namespace MelsaVo
{
    public enum CurrencyTypes
    {
        Coins
    }
}
