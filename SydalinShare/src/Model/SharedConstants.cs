/*
 * Holds one constant string shared by the model code.
 */
namespace Sydalin.Share.Model
{
    public static class SharedConstants
    {
        public const string SydalinPurchaseLink = "http://purchase.example/Fu";
    }
}
