/*
 * Contract with one method returning an IP address as a string.
 */
namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface INetwork
    {
        string GetIpAddress();
    }
}
