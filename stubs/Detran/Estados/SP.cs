// Part of the stand-in for the DETRAN services (not the real service): DETRAN/SP's vehicle consult and the Prodesp
// dívida ativa web service.
// GET /www.detran.sp.gov.br/wps/proxy/veiculo/consultarDebitosRestricoes?renavam= → JSON of the app's Models.SP.Detran
// (codErro "0"; an unknown Renavam gets codErro "1" and the message).
// POST /sda.prodesp.sp.gov.br/sda-ws/ContribuinteWebService (SOAP 1.1) → pesquisarDebitosContribuinte (renavam: the
// open debts, or codigoRetorno "1" when there are none) and pesquisarInformacaoDebito (cpfCnpj, idDebito: its details).
using System.Xml.Linq;

namespace Detran.Estados;

public static class SP
{
    public const string Host = "www.detran.sp.gov.br";
    public const string HostProdesp = "sda.prodesp.sp.gov.br";

    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Ws = "http://webservice.contribuinte.sda.prodesp.sp.gov.br/";
    static readonly System.Text.Json.JsonSerializerOptions Json = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/wps/proxy/veiculo/consultarDebitosRestricoes", (string? renavam) =>
        {
            var v = Dados.PorRenavam("SP", renavam);
            if (v == null)
                return Results.Json(new { codErro = "1", mensagem = "Veículo não encontrado. Verifique o Renavam informado." }, Json);
            string Restricao(string tipo) => v.Restricoes.Any(r => r.Tipo == tipo)
                ? string.Join("; ", v.Restricoes.Where(r => r.Tipo == tipo).Select(r => r.Descricao)) : "NADA CONSTA";
            string Multas(Func<string, bool> orgao) =>
                "R$ " + Html.Reais(v.Multas.Where(m => m.Situacao is "A VENCER" or "VENCIDA" && orgao(m.OrgaoAutuador)).Sum(m => m.Valor));
            return Results.Json(new
            {
                codErro = "0", mensagem = "", placa = v.Placa, numRenavam = v.Renavam, marca = v.MarcaModelo, cor = v.Cor,
                anoFabricacao = v.AnoFabricacao.ToString(), anoModelo = v.AnoModelo.ToString(), combustivel = v.Combustivel,
                categoria = v.Categoria, tipo = v.Tipo, descMunicipio = v.Municipio, anoLicenciamento = v.LicenciadoAte.ToString(),
                bloqueioFurto = v.RouboFurto ? "SIM" : "NÃO", restricaoADM = Restricao("ADMINISTRATIVA"),
                restricaoFinanceira = Restricao("FINANCEIRA"), restricaoJudiciaria = Restricao("JUDICIAL"),
                restricaoTributaria = Restricao("TRIBUTARIA"), registroGuincho = "NADA CONSTA", inspecaoVeicular = "NADA CONSTA",
                IPVA = "R$ " + Html.Reais(v.DebitosEmAberto.Where(d => d.Tipo == "IPVA").Sum(d => d.Valor)),
                multasDETRAN = Multas(o => o.StartsWith("DETRAN")), multasDER = Multas(o => o == "DER"),
                multasDERSA = Multas(o => o == "DERSA"), multasCETESB = Multas(o => o == "CETESB"),
                multasMUNIC = Multas(o => o.StartsWith("PREFEITURA")), multasPRF = Multas(o => o == "PRF"),
                DividaAtivaMensagem = v.DebitosEmAberto.Any() ? "CONSTAM DÉBITOS INSCRITOS EM DÍVIDA ATIVA" : "NADA CONSTA EM DÍVIDA ATIVA",
            }, Json);
        });

        app.MapPost($"/{HostProdesp}/sda-ws/ContribuinteWebService", async (HttpContext ctx) =>
        {
            var operacao = (await XDocument.LoadAsync(ctx.Request.Body, LoadOptions.None, ctx.RequestAborted))
                .Descendants(Soap + "Body").Elements().FirstOrDefault();
            string Campo(string nome) => operacao?.Descendants().FirstOrDefault(e => e.Name.LocalName == nome)?.Value ?? "";
            return operacao?.Name.LocalName switch
            {
                "pesquisarDebitosContribuinte" => Resposta("pesquisarDebitosContribuinteResponse", Debitos(Dados.PorRenavam("SP", Campo("renavam")))),
                "pesquisarInformacaoDebito" => Resposta("pesquisarInformacaoDebitoResponse", Informacao(Campo("cpfCnpj"), Campo("idDebito"))),
                _ => Resultado(new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", "Operação desconhecida")), 500),
            };
        });
    }

    /// <summary>
    /// The CPF here is just the 11-character Renavam reformatted, for example 12345678901 →
    /// 123.456.789-01; the real service returns the taxpayer's own CPF or CNPJ, which has no
    /// relation to the Renavam.
    /// </summary>
    static string Cpf(Dados.Veiculo v) => $"{v.Renavam[..3]}.{v.Renavam[3..6]}.{v.Renavam[6..9]}-{v.Renavam[9..]}";

    /// <summary>
    /// Debt ids here are the Renavam plus a two-digit position in the open-debt list, such as
    /// "1234567890102" for the second debt; Informacao relies on this shape, splitting at index 11
    /// to find the vehicle and the debt again.
    /// </summary>
    static string IdDebito(Dados.Veiculo v, int n) => $"{v.Renavam}{n:D2}";

    static object[] Debitos(Dados.Veiculo? v)
    {
        var debitos = v?.DebitosEmAberto.ToList() ?? new List<Dados.Debito>();
        if (debitos.Count == 0)
            return new object[] { new XElement("codigoRetorno", "1"), new XElement("descricao", "NENHUM DÉBITO ENCONTRADO") };
        return new object[] { new XElement("codigoRetorno", "0"), new XElement("descricao", "SUCESSO"), new XElement("cpfCnpj", Cpf(v!)) }
            .Concat(debitos.Select((d, i) => new XElement("debito", new XElement("idDebito", IdDebito(v!, i + 1)),
                new XElement("tipoDebito", d.Descricao), new XElement("valorDebito", Html.Reais(d.Valor)))))
            .Append(new XElement("nomeRazaoSocial", v!.Proprietario)).ToArray();
    }

    static object[] Informacao(string cpfCnpj, string idDebito)
    {
        var v = idDebito.Length == 13 ? Dados.PorRenavam("SP", idDebito[..11]) : null;
        var d = v == null || Cpf(v) != cpfCnpj ? null : v.DebitosEmAberto.ElementAtOrDefault(int.TryParse(idDebito[11..], out var n) ? n - 1 : -1);
        if (d == null)
            return new object[] { new XElement("codigoRetorno", "1"), new XElement("descricao", "DÉBITO NÃO ENCONTRADO") };
        return new object[]
        {
            new XElement("codigoRetorno", "0"), new XElement("descricao", "SUCESSO"),
            new XElement("cda", $"{d.Exercicio}.{idDebito[4..11]}.{idDebito[11..]}"), new XElement("cpfCnpjContribuinte", cpfCnpj),
            new XElement("dataInscricao", d.Vencimento), new XElement("dataSolicitacaoParcelamento", ""), new XElement("ie", ""),
            new XElement("nomeRazaoSocial", v!.Proprietario), new XElement("situacao", d.Situacao),
            new XElement("situacaoParcelamento", "NÃO PARCELADO"), new XElement("tipoDebito", d.Descricao),
            new XElement("tipoParcelamento", ""), new XElement("valorDebito", Html.Reais(d.Valor)),
        };
    }

    static IResult Resposta(string operacao, object[] retorno) =>
        Resultado(new XElement(Ws + operacao, new XAttribute(XNamespace.Xmlns + "ns2", Ws), new XElement("retorno", retorno)), 200);

    static IResult Resultado(XElement corpo, int status) => Results.Text(
        new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", corpo)).ToString(),
        "text/xml; charset=utf-8", System.Text.Encoding.UTF8, status);
}
