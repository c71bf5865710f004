/*
 * Contract for showing an interstitial ad for a given ad unit.
 */
namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface IAdmobInterstitial
    {
        void Show(string adUnit);
    }
}
