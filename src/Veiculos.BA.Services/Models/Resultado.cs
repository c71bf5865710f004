namespace Veiculos.BA.Services.Models
{
    // Corpo de erro {"mensagem": "…"}; null = sucesso.
    public class Resultado
    {
        public string mensagem { get; set; }
    }
}
