/*
 * Queries the DF vehicle web service over SOAP by RENAVAM and turns the reply into display rows.
 * The reply body is read first, checked for a SOAP fault, then checked for HTTP success, and
 * finally deserialized into the output envelope. Rows are emitted in five groups (vehicle, debits,
 * fines, restrictions, processes), each after a Grupo header row. Besides the rows, the method
 * returns plate, make and model, color and municipality as received.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using In = velreZo.CheckPlaca.App.Models.DF.InConsultaVeiculo;
using Out = velreZo.CheckPlaca.App.Models.DF.OutConsultaVeiculo;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class DF
    {
        public class DadosVeiculo
        {
            public string Placa { get; set; }
            public string MarcaModelo { get; set; }
            public string Pintura { get; set; }
            public string Municipio { get; set; }
        }

        public const string URL = "https://getran.detran.df.gov.br/getranServicos/ConsultaVeiculoWS";

        private const string NamespaceWS = "http://ws.veiculo.site.servicos.getran.searchtecnologia.com.br/";

        public static async Task<(IEnumerable<Campo> campos, DadosVeiculo veiculo)> DadosDeConsultaAsync(string renavam)
        {
            // Header is an empty string rather than null so that the serializer still writes an
            // empty soapenv:Header element.
            var envelope = new In.Envelope
            {
                Header = "",
                Body = new In.Body { ConsultarVeiculo = new In.ConsultarVeiculo { Renavam = renavam } }
            };

            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("soapenv", "http://schemas.xmlsoap.org/soap/envelope/");
            namespaces.Add("ws", NamespaceWS);

            // OmitXmlDeclaration makes the body start directly at the envelope. Disposing the
            // writer through using flushes it into the StringWriter before ToString is called.
            var xml = new StringWriter();
            using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(typeof(In.Envelope)).Serialize(writer, envelope, namespaces);

            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            // An empty quoted SOAPAction header, since SOAP 1.1 requires the header to be present.
            client.DefaultRequestHeaders.Add("SOAPAction", "\"\"");

            var retorno = await client.PostAsync(URL, new StringContent(xml.ToString(), Encoding.UTF8, "text/xml"));
            // The body is read before the status check because SOAP 1.1 faults come with HTTP 500.
            // Checking the status first would raise SimpleHttpResponseException with raw XML
            // instead of the fault text.
            var resposta = await retorno.Content.ReadAsStringAsync();

            // Singleline lets the lazy group span line breaks while stopping at the first closing
            // tag. HtmlDecode turns entities such as &amp; back into characters.
            var falha = Regex.Match(resposta, "<faultstring>(?<mensagem>.*?)</faultstring>", RegexOptions.Singleline);
            if (falha.Success)
                throw new CheckPlacaException(WebUtility.HtmlDecode(falha.Groups["mensagem"].Value.Trim()));

            await retorno.EnsureSuccessStatusCodeAsync();

            // Each null-conditional step means a missing Body, response or Return ends as null,
            // which the Placa check then reports as not found.
            var r = ((Out.Envelope)new XmlSerializer(typeof(Out.Envelope)).Deserialize(new StringReader(resposta))).Body?.ConsultarVeiculoResponse?.Return;
            if (string.IsNullOrEmpty(r?.Placa))
                throw new CheckPlacaException("Veículo não encontrado para o RENAVAM informado.");

            var campos = new List<Campo>();
            int ordem = 0;

            // Pre-increment numbers the rows in call order: PLACA gets 1, ROUBO/FURTO 16 and the
            // DÉBITOS header 17. Only the value is trimmed and upper-cased (null stays null);
            // labels are kept as given. Grupo headers get ShowDivisor false.
            void Adiciona(int grupo, string label, string valor, TipoCampoEnum tipo = TipoCampoEnum.CampoLinhaUnica) =>
                campos.Add(new Campo(++ordem, grupo, label, valor?.Trim().ToUpper(), tipo, tipo != TipoCampoEnum.Grupo));

            Adiciona(1, "PLACA", r.Placa);
            Adiciona(1, "RENAVAM", r.Renavam);
            Adiciona(1, "CHASSI", r.Chassi);
            Adiciona(1, "MARCA/MODELO", r.MarcaModelo, TipoCampoEnum.CampoLinhaDupla);
            Adiciona(1, "ANO FABRICAÇÃO/MODELO", r.AnoFabricacaoModelo);
            Adiciona(1, "COR", r.Cor);
            Adiciona(1, "TIPO", r.Tipo);
            Adiciona(1, "ESPÉCIE", r.Especie);
            Adiciona(1, "CATEGORIA", r.Categoria);
            Adiciona(1, "COMBUSTÍVEL", r.Combustivel);
            Adiciona(1, "NACIONALIDADE", r.Nacionalidade);
            Adiciona(1, "CAPACIDADE", r.CapacidadePasageiros);
            Adiciona(1, "MUNICÍPIO", r.Municipio, TipoCampoEnum.CampoLinhaDupla);
            Adiciona(1, "SITUAÇÃO", r.SituacaoVeiculo, TipoCampoEnum.CampoLinhaDupla);
            Adiciona(1, "ÚLTIMO LICENCIAMENTO", r.AnoUltimoLicenciamento);
            Adiciona(1, "ROUBO/FURTO", r.RouboFurto, TipoCampoEnum.CampoLinhaUnicaSimVermelho);

            // Header rows carry their title in Valor with a null label, and Tipo Grupo makes the
            // selector pick GrupoTemplate.
            Adiciona(2, null, "DÉBITOS", TipoCampoEnum.Grupo);
            Adiciona(2, "IPVA", r.Ipva, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho);
            Adiciona(2, "LICENCIAMENTO", r.Licenciamento, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho);
            Adiciona(2, "SEGURO DPVAT", r.Seguro, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho);
            Adiciona(2, "SERVIÇOS", r.Servico, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho);

            Adiciona(3, null, "MULTAS", TipoCampoEnum.Grupo);
            // Each tuple is (label, count, amount). Categories whose count is null or exactly "0"
            // are dropped, so MultasVencidas "2" yields a row labelled "VENCIDAS (2)".
            var multas = new[] {
                ("VENCIDAS", r.MultasVencidas, r.ValorMultasVencidas),
                ("A VENCER", r.MultasNaoVencidas, r.ValorMultasNaoVencidas),
                ("NOTIFICADAS", r.MultasNotificadas, r.ValorMultasNotificadas),
                ("EM COBRANÇA", r.MultasCobranca, r.ValorMultasCobranca),
                ("DÍVIDA ATIVA", r.MultasDividaAtiva, r.ValorMultasDividaAtiva),
                ("PARCELADAS", r.MultasParceladas, r.ValorMultasParceladas),
                ("SOB JUDICE", r.MultasSobJudice, r.ValorMultasSobJudice) }.Where(x => x.Item2 != null && x.Item2 != "0").ToList();
            // The TOTAL row appears only when at least one category passed the filter.
            if (multas.Count == 0)
                Adiciona(3, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla);
            else
            {
                foreach (var (situacao, quantidade, valor) in multas)
                    Adiciona(3, $"{situacao} ({quantidade})", valor, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho);
                Adiciona(3, $"TOTAL ({r.MultasTotal})", r.ValorMultasTotal, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho);
            }

            Adiciona(4, null, "RESTRIÇÕES", TipoCampoEnum.Grupo);
            // A null list and an empty list both show a single NADA CONSTA row; otherwise there is
            // one CampoLinhaDupla row per restriction text.
            if (r.Restricoes == null || r.Restricoes.Count == 0)
                Adiciona(4, null, "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla);
            else
                r.Restricoes.ForEach(x => Adiciona(4, null, x.Restricao, TipoCampoEnum.CampoLinhaDupla));

            Adiciona(5, null, "PROCESSOS", TipoCampoEnum.Grupo);
            if (r.Processos == null || r.Processos.Count == 0)
                Adiciona(5, null, "NENHUM PROCESSO ENCONTRADO", TipoCampoEnum.CampoLinhaDupla);
            else
            {
                // Each process adds four rows to group 5, so several processes follow one another
                // with no sub-header between them.
                foreach (var p in r.Processos)
                {
                    Adiciona(5, "PROCESSO", p.Processo);
                    Adiciona(5, "TIPO", p.Tipo, TipoCampoEnum.CampoLinhaDupla);
                    Adiciona(5, "SITUAÇÃO", p.Situacao);
                    Adiciona(5, "DATA ABERTURA", p.DataAbertura);
                }
            }

            // The summary uses the raw reply values, not the trimmed and upper-cased row values.
            return (campos, new DadosVeiculo { Placa = r.Placa, MarcaModelo = r.MarcaModelo, Pintura = r.Cor, Municipio = r.Municipio });
        }
    }
}
