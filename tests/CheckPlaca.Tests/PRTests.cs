using System.Linq;
using velreZo.CheckPlaca.App.Models.PR;
using velreZo.CheckPlaca.App.Helpers;
using Xunit;

namespace CheckPlaca.Tests
{
    public class PRTests
    {
        [Fact]
        public void ConsultaMostraOVeiculoEAsMultas()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("AVX6245", "PARANÁ");
            app.Executar("type Renavam 58887529145", "tap CONSULTAR");
            Assert.Contains("PLACA | AVX-6245", app.Tela);
            Assert.Contains("PROPRIETÁRIO | LUCIANA FERREIRA GOMES", app.Tela);
            Assert.Contains("LICENCIAMENTO\nNENHUM DÉBITO ENCONTRADO", app.Tela);
            Assert.Contains("NÚMERO | R281933673\nSITUAÇÃO | A VENCER\nVALOR | R$ 195,23\nTOTAL | R$ 195,23", app.Tela);
            Assert.Equal("CURITIBA", Settings.ConsultaSinesp.Municipio);
        }

        [Fact]
        public void DebitoDeLicenciamentoMostraOTotal()
        {
            using var app = new Aplicativo();
            app.AbrirEstado("BEZ4K19", "PARANÁ");
            app.Executar("type Renavam 58196622397", "tap CONSULTAR");
            Assert.Contains("LICENCIAMENTO 2026\nVENCIMENTO | 30/04/2026\nVALOR | R$ 111,10\nTOTAL | R$ 111,10", app.Tela);
        }

        [Theory]
        [InlineData("", "Renavam não informado.")]
        [InlineData("12345678901", "Veículo não encontrado para o RENAVAM informado.")]
        [InlineData("58196622397", "Renavam não pertence a placa informada.")]
        public void ErroMostraOAviso(string renavam, string aviso)
        {
            using var app = new Aplicativo();
            app.AbrirEstado("AVX6245", "PARANÁ");
            app.Executar($"type Renavam {renavam}", "tap CONSULTAR");
            Assert.Contains(aviso, app.Plataforma.LastAlert);
        }

        [Fact]
        public void ListasAusentesMostramNenhumDebito()
        {
            // MontaResultado gets a DetranPR whose debt and IPVA details are new, empty objects.
            // This shows how it fills sections whose lists are absent.
            var campos = velreZo.CheckPlaca.App.Services.Resultados.PR.MontaResultado(new DetranPR
            {
                VeiculoExtratoLevelDetail = new VeiculoExtratoLevelDetail { Placa = "AVX-6245", Renavam = "58887529145", ChassiStl = "9BR8HSZ6ZDC072388", Modelo = "TOYOTA/COROLLA XEI20FLEX", AnomodeloStc = "2012/2013", Situacao = "EM CIRCULAÇÃO" },
                ExtratosDebitosDetalheLevelDetail = new ExtratosDebitosDetalheLevelDetail(),
                ExtratoIpvaLevelDetail = new ExtratoIpvaLevelDetail()
            });
            // Assert.Equal compares the values in order: two debit sections, then the autuação
            // section, then the fine section. The StartsWith filter matches both NENHUM and
            // NENHUMA.
            Assert.Equal(new[] { "NENHUM DÉBITO ENCONTRADO", "NENHUM DÉBITO ENCONTRADO", "NENHUMA AUTUAÇÃO ENCONTRADA", "NENHUMA MULTA ENCONTRADA" },
                         campos.Where(c => c.Valor.StartsWith("NENHUM")).Select(c => c.Valor));
        }
    }
}
