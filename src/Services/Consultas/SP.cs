/*
 * Queries a vehicle by renavam as JSON, then its registered debts through a SOAP service, and
 * records the merged result in Settings. ConsultarPlacaRenavamAsync stores the parsed vehicle in
 * the static _detran, which ConsultarDebitosVeiculoAsync later reads for the Denatran fallback and
 * for MontaResultado, so the first must complete before the second. Each debt from the list call
 * is enriched by one more SOAP call, and all of these calls go through ChamarAsync on the shared
 * client. MontaResultado lays out the vehicle, restrictions, debts and dívida ativa as numbered
 * Campo rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Models.SP;
using velreZo.CheckPlaca.App.Models.SP.PesquisarDebitosContribuinte.Out;
using velreZo.CheckPlaca.App.Models.SP.PesquisarInformacaoDebito.Out;
using DebitosIn = velreZo.CheckPlaca.App.Models.SP.PesquisarDebitosContribuinte.In;
using InformacaoIn = velreZo.CheckPlaca.App.Models.SP.PesquisarInformacaoDebito.In;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class SP
    {
        public const string Server = "https://www.detran.sp.gov.br";
        public const string UrlVeiculo = "https://www.detran.sp.gov.br/wps/proxy/veiculo/consultarDebitosRestricoes?renavam=";
        public const string UrlDividaAtiva = "https://sda.prodesp.sp.gov.br/sda-ws/ContribuinteWebService";

        /// <summary>
        /// This is shared between calls and across callers. It is null until the first
        /// ConsultarPlacaRenavamAsync and is overwritten by every later one.
        /// </summary>
        private static Detran _detran;

        public class RetornoConsulta
        {
            public DetalheVeiculo Detalhe { get; set; }
        }

        /// <summary>
        /// ConsultarPlacaRenavamAsync fills only Renavam, MarcaModelo, Cor, AnoFabricacaoModelo and
        /// Municipio here; IdPesquisa, Debitos and Chassi stay null.
        /// </summary>
        public class DetalheVeiculo
        {
            public string Renavam { get; set; }
            public string IdPesquisa { get; set; }
            public List<Debito> Debitos { get; set; }
            public string MarcaModelo { get; set; }
            public string Cor { get; set; }
            public string AnoFabricacaoModelo { get; set; }
            public string Municipio { get; set; }
            public string Chassi { get; set; }
        }

        public static async Task<RetornoConsulta> ConsultarPlacaRenavamAsync(string renavam)
        {
            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();

            var retorno = await client.GetAsync(UrlVeiculo + renavam);
            await retorno.EnsureSuccessStatusCodeAsync();

            // The vehicle is stored before the error check, so a failed lookup still replaces the
            // previous vehicle in _detran.
            _detran = JsonConvert.DeserializeObject<Detran>(await retorno.Content.ReadAsStringAsync());

            // codErro is compared as the string "0". Any other value, null included, throws with
            // the service's mensagem.
            if (_detran.codErro != "0")
                throw new CheckPlacaException(_detran.mensagem, false, false, false, false, false, false);

            // The two years are joined with a slash, so 2015 and 2016 give "2015/2016".
            return new RetornoConsulta
            {
                Detalhe = new DetalheVeiculo
                {
                    Renavam = _detran.numRenavam,
                    MarcaModelo = _detran.marca,
                    Cor = _detran.cor,
                    AnoFabricacaoModelo = _detran.anoFabricacao + "/" + _detran.anoModelo,
                    Municipio = _detran.descMunicipio
                }
            };
        }

        public static async Task<(string id, List<Debito> debitos)> ConsultarDebitosVeiculoAsync(string renavam)
        {
            // The first SOAP call lists the debts for the renavam. Its answer also carries the
            // contributor's CpfCnpj, which the detail calls and the return value need.
            var pesquisa = await ChamarAsync<PesquisarDebitosContribuinteResponse>(new DebitosIn.PesquisarDebitosContribuinte
            {
                Requisicao = new DebitosIn.Requisicao { Renavam = renavam }
            });

            // A response without Debito elements becomes an empty list, so no detail call is made
            // and only the fixed rows are built.
            var debitos = pesquisa.Retorno.Debito ?? new List<Debito>();

            foreach (var debito in debitos)
            {
                // There is one detail call per debt, each awaited after the previous one, so n
                // debts cost n+1 SOAP requests. An exception in any call ends the method before
                // Settings are touched.
                var informacao = (await ChamarAsync<PesquisarInformacaoDebitoResponse>(new InformacaoIn.PesquisarInformacaoDebito
                {
                    Requisicao = new InformacaoIn.Requisicao { CpfCnpj = pesquisa.Retorno.CpfCnpj, IdDebito = debito.IdDebito }
                })).Retorno;

                // The detail fields are copied onto the same Debito objects, which are both shown
                // by MontaResultado and returned to the caller.
                debito.Cda = informacao.Cda;
                debito.CpfCnpjContribuinte = informacao.CpfCnpjContribuinte;
                debito.DataInscricao = informacao.DataInscricao;
                debito.DataSolicitacaoParcelamento = informacao.DataSolicitacaoParcelamento;
                debito.Ie = informacao.Ie;
                debito.NomeRazaoSocial = informacao.NomeRazaoSocial;
                debito.Situacao = informacao.Situacao;
                debito.SituacaoParcelamento = informacao.SituacaoParcelamento;
                debito.TipoParcelamento = informacao.TipoParcelamento;
            }

            var denatran = Settings.ConsultaSinesp;

            // A stored query without Municipio is replaced by a new Denatran that keeps only the
            // plate parts and takes brand, color and city from _detran, with state SP. Otherwise
            // the stored query is kept as it is, including its Estado.
            if (denatran.Municipio == null)
            {
                denatran = new Denatran
                {
                    Placa = denatran.Placa,
                    PlacaLetras = denatran.PlacaLetras,
                    PlacaNumeros = denatran.PlacaNumeros,
                    MarcaModelo = _detran.marca,
                    Cor = _detran.cor,
                    Municipio = _detran.descMunicipio,
                    Estado = "SP"
                };
            }

            denatran.Renavam = renavam;
            // TargetType is set on both paths, so the stored query points back to the SP page.
            denatran.TargetType = typeof(Views.SPConsultaPage).FullName;

            Settings.ConsultaSinesp = denatran;

            Settings.InformacoesAdicionais = new ResultadoConsulta(denatran.Placa, denatran.Estado)
            {
                Campos = MontaResultado(_detran, debitos),
                DataHoraConsulta = DateTime.UtcNow
            };

            // The tuple's id is the contributor's CpfCnpj from the list response.
            return (pesquisa.Retorno.CpfCnpj, debitos);
        }

        /// <summary>
        /// Wraps a serialized request object in a SOAP 1.1 envelope, posts it to UrlDividaAtiva,
        /// and deserializes the first element inside the response Body into T.
        /// </summary>
        private static async Task<T> ChamarAsync<T>(object requisicao)
        {
            var corpo = new StringBuilder();

            // The XML declaration is omitted because this XML is embedded inside the envelope.
            // Disposing the writer flushes it into corpo before the string is built.
            using (var xmlWriter = XmlWriter.Create(corpo, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(requisicao.GetType()).Serialize(xmlWriter, requisicao);

            var envelope = $"<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>{corpo}</soapenv:Body></soapenv:Envelope>";

            var client = HttpClientHelper.HttpClient;

            client.DefaultRequestHeaders.Clear();
            // An empty quoted SOAPAction is sent with text/xml content, as SOAP 1.1 over HTTP
            // expects.
            client.DefaultRequestHeaders.Add("SOAPAction", "\"\"");

            var retorno = await client.PostAsync(UrlDividaAtiva, new StringContent(envelope, Encoding.UTF8, "text/xml"));
            await retorno.EnsureSuccessStatusCodeAsync();

            // Only the first child of Body is read, and First throws InvalidOperationException
            // when Body has no child element.
            var resposta = XDocument.Parse(await retorno.Content.ReadAsStringAsync())
                                    .Descendants(XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/")).Elements().First();

            return (T)new XmlSerializer(typeof(T)).Deserialize(resposta.CreateReader());
        }

        /// <summary>
        /// Builds rows in four groups (1 vehicle, 2 restrictions, 3 debts, 4 dívida ativa), each
        /// opened by a Grupo header, with ordem counting up from 1 across all rows.
        /// </summary>
        private static List<Campo> MontaResultado(Detran detran, List<Debito> debitos)
        {
            var retorno = new List<Campo>();
            var ordem = 0;

            // ordem is pre-incremented, so the first row gets 1 and every row gets a distinct,
            // rising number.
            retorno.Add(new Campo(++ordem, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++ordem, 1, "PLACA", detran.placa, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "RENAVAM", detran.numRenavam, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "MARCA/MODELO", detran.marca, TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "ANO FABRICAÇÃO/MODELO", detran.anoFabricacao + "/" + detran.anoModelo, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "COR", detran.cor, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "COMBUSTÍVEL", detran.combustivel, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "CATEGORIA", detran.categoria, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "TIPO", detran.tipo, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 1, "MUNICÍPIO", detran.descMunicipio, TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 1, "ANO LICENCIAMENTO", detran.anoLicenciamento, TipoCampoEnum.CampoLinhaUnica));

            retorno.Add(new Campo(++ordem, 2, null, "RESTRIÇÕES", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++ordem, 2, "BLOQUEIO DE FURTO", detran.bloqueioFurto, TipoCampoEnum.CampoLinhaUnicaSimVermelho));
            retorno.Add(new Campo(++ordem, 2, "RESTRIÇÃO ADMINISTRATIVA", detran.restricaoADM, TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 2, "RESTRIÇÃO FINANCEIRA", detran.restricaoFinanceira, TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 2, "RESTRIÇÃO JUDICIÁRIA", detran.restricaoJudiciaria, TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 2, "RESTRIÇÃO TRIBUTÁRIA", detran.restricaoTributaria, TipoCampoEnum.CampoLinhaDupla));
            retorno.Add(new Campo(++ordem, 2, "REGISTRO DE GUINCHO", detran.registroGuincho, TipoCampoEnum.CampoLinhaUnica));
            retorno.Add(new Campo(++ordem, 2, "INSPEÇÃO VEICULAR", detran.inspecaoVeicular, TipoCampoEnum.CampoLinhaUnica));

            retorno.Add(new Campo(++ordem, 3, null, "DÉBITOS", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++ordem, 3, "IPVA", detran.IPVA, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            retorno.Add(new Campo(++ordem, 3, "MULTAS DETRAN", detran.multasDETRAN, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            retorno.Add(new Campo(++ordem, 3, "MULTAS DER", detran.multasDER, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            retorno.Add(new Campo(++ordem, 3, "MULTAS DERSA", detran.multasDERSA, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            retorno.Add(new Campo(++ordem, 3, "MULTAS CETESB", detran.multasCETESB, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            retorno.Add(new Campo(++ordem, 3, "MULTAS MUNICIPAIS", detran.multasMUNIC, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            retorno.Add(new Campo(++ordem, 3, "MULTAS PRF", detran.multasPRF, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));

            retorno.Add(new Campo(++ordem, 4, null, "DÍVIDA ATIVA", TipoCampoEnum.Grupo, false));
            retorno.Add(new Campo(++ordem, 4, null, detran.DividaAtivaMensagem, TipoCampoEnum.CampoLinhaDupla));

            // The fixed rows end at ordem 29, with the groups closing at 11, 19, 27 and 29. Each
            // debt then adds five rows in group 4, so two debts end at 39.
            foreach (var debito in debitos)
            {
                retorno.Add(new Campo(++ordem, 4, null, debito.TipoDebito, TipoCampoEnum.CampoLinhaDupla, false));
                retorno.Add(new Campo(++ordem, 4, "CDA", debito.Cda, TipoCampoEnum.CampoLinhaUnica, false));
                retorno.Add(new Campo(++ordem, 4, "INSCRIÇÃO", debito.DataInscricao, TipoCampoEnum.CampoLinhaUnica, false));
                retorno.Add(new Campo(++ordem, 4, "SITUAÇÃO", debito.Situacao, TipoCampoEnum.CampoLinhaUnica, false));
                // The value is prefixed with "R$ " as given, without parsing or formatting.
                retorno.Add(new Campo(++ordem, 4, "VALOR", "R$ " + debito.ValorDebito, TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho));
            }

            return retorno;
        }
    }
}
