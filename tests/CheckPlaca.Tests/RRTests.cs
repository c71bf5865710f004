using Xunit;

namespace CheckPlaca.Tests
{
    public class RRTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEOsDebitos()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("NAQ1843", "RORAIMA");
            app.Executar("type Renavam 64552305800", "tap CONSULTAR");
            Assert.Contains("PROPRIETÁRIO | PATRÍCIA CARVALHO MELO", app.Tela);
            Assert.Contains("FURTO/ROUBO | NÃO", app.Tela);
            Assert.Contains("2026\nLICENCIAMENTO | R$ 119,30\nTOTAL | R$ 119,30 (red)", app.Tela);
            Assert.Contains("MULTAS\nNENHUMA MULTA ENCONTRADA", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("25985680402", "Veículo não encontrado. Verifique a placa e o Renavam informados.")]
        public void ErroApareceEmAlerta(string renavam, string alerta)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("NAQ1843", "RORAIMA");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(alerta, app.Plataforma.LastAlert);
            // The bracketed button text shows the form is still open after the alert.
            Assert.Contains("[ CONSULTAR ]", app.Tela);
        }
    }
}
