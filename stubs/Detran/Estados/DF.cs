// Part of the stand-in for the DETRAN services (not the real service): DETRAN/DF's vehicle web service (SOAP 1.1).
// POST /getran.detran.df.gov.br/getranServicos/ConsultaVeiculoWS with consultarVeiculo/renavam → consultarVeiculoResponse/return
// with the fields the app's Models.DF.OutConsultaVeiculo reads; a Renavam with a wrong check digit gets a SOAP fault,
// an unknown one an empty response (no return).
using System.Xml.Linq;

namespace Detran.Estados;

/// <summary>
/// Reads the SOAP body, takes the first consultarVeiculo element and normalizes its renavam through
/// Dados, then answers in one of three ways: XML that does not parse, or no such element, gives a
/// Client fault; a Renavam failing the eleven-digit check gives a Server fault (both are HTTP 500);
/// otherwise a 200 envelope whose return element is filled from the vehicle Dados.PorRenavam finds
/// for DF. Fine counts and sums come from grouping the vehicle's fines by situation, while the
/// cobrança, dívida ativa and parcelamento fields are always zero.
/// </summary>
public static class DF
{
    public const string Host = "getran.detran.df.gov.br";

    static readonly XNamespace S = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Ws = "http://ws.veiculo.site.servicos.getran.searchtecnologia.com.br/";

    public static void Mapear(WebApplication app)
    {
        app.MapPost($"/{Host}/getranServicos/ConsultaVeiculoWS", async (HttpContext ctx) =>
        {
            XElement? pedido;
            try { pedido = (await XDocument.LoadAsync(ctx.Request.Body, LoadOptions.None, ctx.RequestAborted)).Descendants(Ws + "consultarVeiculo").FirstOrDefault(); }
            catch (System.Xml.XmlException) { pedido = null; }
            var renavam = Dados.NormalizarRenavam(pedido?.Element("renavam")?.Value ?? "");
            if (pedido == null) return Falha("S:Client", "Requisição inválida.");
            if (!RenavamValido(renavam)) return Falha("S:Server", "RENAVAM inválido.");
            var v = Dados.PorRenavam("DF", renavam);
            return Envelope(new XElement(Ws + "consultarVeiculoResponse", new XAttribute(XNamespace.Xmlns + "ns2", Ws), v == null ? null : Retorno(v)), 200);
        });
    }

    // Renavam check digit: the first ten digits reversed, weighted 2..9,2,3; (sum × 10) mod 11, 10 → 0.
    static bool RenavamValido(string r)
    {
        if (r.Length != 11 || !r.All(char.IsAsciiDigit)) return false;
        int[] pesos = { 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
        var dv = pesos.Select((p, i) => p * (r[i] - '0')).Sum() * 10 % 11;
        return (dv == 10 ? 0 : dv) == r[10] - '0';
    }

    static IResult Envelope(XElement corpo, int status) => Results.Content(
        new XElement(S + "Envelope", new XAttribute(XNamespace.Xmlns + "S", S), new XElement(S + "Body", corpo)).ToString(SaveOptions.DisableFormatting),
        "text/xml; charset=utf-8", System.Text.Encoding.UTF8, status);

    static IResult Falha(string codigo, string mensagem) =>
        Envelope(new XElement(S + "Fault", new XElement("faultcode", codigo), new XElement("faultstring", mensagem)), 500);

    static string R(decimal valor) => Html.Reais(valor);

    static XElement Retorno(Dados.Veiculo v)
    {
        decimal Debito(string tipo) => v.DebitosEmAberto.Where(d => d.Tipo == tipo).Sum(d => d.Valor);
        List<Dados.Multa> Multas(params string[] situacoes) => v.Multas.Where(m => situacoes.Contains(m.Situacao)).ToList();
        var (vencidas, aVencer, notificadas, judice) = (Multas("VENCIDA"), Multas("A VENCER"), Multas("AUTUAÇÃO"), Multas("EM RECURSO"));
        var abertas = v.MultasEmAberto.ToList();
        object[] campos =
        {
            ("anoFabricacaoModelo", v.AnoFabricacaoModelo), ("anoUltimoLicenciamento", v.LicenciadoAte.ToString()),
            ("capacidadePasageiros", v.Lugares.ToString()), ("categoria", v.Categoria), ("chassi", v.Chassi),
            ("combustivel", v.Combustivel), ("cor", v.Cor), ("especie", v.Especie), ("ipva", R(Debito("IPVA"))),
            ("licenciamento", R(Debito("LICENCIAMENTO"))), ("marcaModelo", v.MarcaModelo),
            ("multa", R(vencidas.Concat(aVencer).Sum(m => m.Valor))),
            ("multasCobranca", "0"), ("multasDividaAtiva", "0"), ("multasNaoVencidas", aVencer.Count.ToString()),
            ("multasNotificadas", notificadas.Count.ToString()), ("multasParceladas", "0"),
            ("multasSobJudice", judice.Count.ToString()), ("multasTotal", abertas.Count.ToString()),
            ("multasVencidas", vencidas.Count.ToString()), ("municipio", v.Municipio), ("nacionalidade", v.Nacionalidade),
            ("placa", v.Placa), ("potenciaCilindradas", "0/0"),
            judice.Select(m => new XElement("processos", new XElement("dataAbertura", m.Data), new XElement("processo", $"{m.Data[^4..]}/{m.Auto[^6..]}"),
                new XElement("situacao", "EM ANÁLISE"), new XElement("tipo", "RECURSO À JARI - AUTO " + m.Auto))),
            ("renavam", v.Renavam),
            v.Restricoes.Select(r => new XElement("restricoes", new XElement("restricao", $"{r.Tipo} - {r.Descricao}"))),
            ("rouboFurto", v.RouboFurto ? "SIM" : "NÃO"), ("seguro", R(Debito("DPVAT"))), ("servico", R(Debito("TAXA"))),
            ("situacaoVeiculo", v.Situacao), ("tipo", v.Tipo),
            ("valorMultasCobranca", R(0)), ("valorMultasDescontoTotal", R(aVencer.Sum(m => m.Valor) * 0.2m)),
            ("valorMultasDividaAtiva", R(0)), ("valorMultasNaoVencidas", R(aVencer.Sum(m => m.Valor))),
            ("valorMultasNaoVencidasDesconto", R(aVencer.Sum(m => m.Valor) * 0.8m)),
            ("valorMultasNotificadas", R(notificadas.Sum(m => m.Valor))), ("valorMultasNotificadasDesconto", R(notificadas.Sum(m => m.Valor) * 0.8m)),
            ("valorMultasParceladas", R(0)), ("valorMultasSobJudice", R(judice.Sum(m => m.Valor))),
            ("valorMultasTotal", R(abertas.Sum(m => m.Valor))), ("valorMultasVencidas", R(vencidas.Sum(m => m.Valor))),
        };
        return new XElement("return", campos.Select(c => c is ValueTuple<string, string> t ? new XElement(t.Item1, t.Item2) : c));
    }
}
