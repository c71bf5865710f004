using Xunit;

namespace CheckPlaca.Tests
{
    public class MATests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEAsMultasEReabreDosFavoritos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("ROJ3A70", "MARANHÃO");
            app.Executar("type Renavam 35571850270", "tap CONSULTAR");
            Assert.Contains("PROPRIETÁRIO | ANA PAULA RODRIGUES", app.Tela);
            Assert.Contains("7633-5 - DIRIGIR USANDO TELEFONE CELULAR", app.Tela);
            Assert.Contains("NENHUM DÉBITO ENCONTRADO", app.Tela);

            // Toggle 1 is the switch that saves the result as a favourite. The Favoritos list then
            // shows the plate with a hyphen.
            app.Executar("toggle 1", "menu", "tap Favoritos");
            Assert.Contains("ROJ-3A70", app.Tela);
            // CONSULTAR is tapped without typing the Renavam again, so this step works only if the
            // favourite brings the Renavam back.
            app.Executar("tap ROJ-3A70", "tap CONSULTAR");
            Assert.Contains("MARCA/MODELO | RENAULT/SANDERO EXP 10", app.Tela);
        }

        [Fact]
        public void VeiculoSemMultasMostraOsTributos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("NXE5512", "MARANHÃO");
            app.Executar("type Renavam 65627291575", "tap CONSULTAR");
            Assert.Contains("NENHUMA MULTA ENCONTRADA", app.Tela);
            Assert.Contains("IPVA 2026 - COTA ÚNICA", app.Tela);
            Assert.Contains("VENCIMENTO | 15/03/2026", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("35571850271", "Veículo não encontrado.")]
        public void RenavamErradoMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("ROJ3A70", "MARANHÃO");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }
    }
}
