/*
 * Contract returning a token for placa and chave, and converting strings.
 */
namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface ISecurity
    {
        string GetToken(string placa, string chave);
        string GetConversao(string valor);
    }
}
