// Part of the stand-in for the DETRAN services (not the real service): DETRAN/PI's licensing taxes (JSF/PrimeFaces).
// GET /taxas.detran.pi.gov.br/licenciamento/index.jsf → the form and its ViewState; GET Captcha.jpg → the captcha;
// POST index.jsf (ajax, source botaoConsultar: inputPlaca, inputRenavam, selectExercicio, inputCaptcha) → partial
// response with the header and the "Taxas DETRAN" and "Multa" tables; POST (source j_idt43) → the "IPVA" table of the
// vehicle found before in that session. Errors are the site's messages that the app's Consultas.PI checks for.
using System.Text;

namespace Detran.Estados;

public static class PI
{
    public const string Host = "taxas.detran.pi.gov.br";
    const string ChaveViewState = "pi.viewstate", ChaveRenavam = "pi.renavam";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/licenciamento/index.jsf", (HttpContext ctx) =>
        {
            var viewState = $"-{Random.Shared.NextInt64(1L << 62)}:{Random.Shared.NextInt64(1L << 62)}";
            Sessao.Obter(ctx)[ChaveViewState] = viewState;
            return Results.Content(Formulario(viewState), "text/html; charset=UTF-8");
        });
        app.MapGet($"/{Host}/Captcha.jpg", (HttpContext ctx) => Results.Bytes(Captcha.Emitir(ctx, Host), "image/png"));
        app.MapPost($"/{Host}/licenciamento/index.jsf", async (HttpContext ctx) =>
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
            var sessao = Sessao.Obter(ctx);
            if (!sessao.TryGetValue(ChaveViewState, out var viewState) || viewState != form["javax.faces.ViewState"])
                return Parcial("formLicenciamento", Mensagem("Erro ao consultar o licenciamento: a sessão expirou."));
            if (form["javax.faces.source"] == "j_idt43")
                return Parcial("groupIpva", sessao.TryGetValue(ChaveRenavam, out var renavam) && Dados.PorRenavam("PI", renavam) is { } v1
                    ? Ipva(v1) : Mensagem("Erro ao consultar o licenciamento"));
            if (!Captcha.Conferir(ctx, form["inputCaptcha"]))
                return Parcial("formLicenciamento", Mensagem("Letras informadas não conferem com a imagem"));
            string placa = form["inputPlaca"].ToString(), exercicio = form["selectExercicio"].ToString();
            var v = placa.Trim().Length == 0 ? null : Dados.Encontrar("PI", placa, form["inputRenavam"].ToString());
            if (v == null)
                return Parcial("formLicenciamento", Mensagem("RENAVAM invalido"));
            sessao[ChaveRenavam] = v.Renavam;
            return Parcial("formLicenciamento", Licenciamento(v, exercicio));
        });
    }

    static string E(string? s) => Html.Texto(s);
    static string Reais(decimal valor) => "R$ " + Html.Reais(valor);

    static string Formulario(string viewState) =>
        "<!DOCTYPE html>\n<html><head><meta charset=\"UTF-8\"/><title>DETRAN-PI - Taxas de Licenciamento</title></head><body>\n" +
        "<form id=\"formLicenciamento\" name=\"formLicenciamento\" method=\"post\" action=\"/licenciamento/index.jsf\">\n" +
        "<input id=\"inputPlaca\" name=\"inputPlaca\" type=\"text\"/>\n<input id=\"inputRenavam\" name=\"inputRenavam\" type=\"text\"/>\n" +
        $"<select id=\"selectExercicio\" name=\"selectExercicio\"><option>{DateTime.Now.Year}</option></select>\n" +
        "<img src=\"/Captcha.jpg\"/>\n<input id=\"inputCaptcha\" name=\"inputCaptcha\" type=\"text\"/>\n" +
        "<button id=\"botaoConsultar\" name=\"botaoConsultar\">Consultar</button>\n" +
        $"<input type=\"hidden\" name=\"javax.faces.ViewState\" id=\"javax.faces.ViewState\" value=\"{viewState}\" autocomplete=\"off\" />\n" +
        "</form>\n</body></html>\n";

    // JSF ajax answer: the re-rendered part inside a partial-response.
    static IResult Parcial(string id, string html) => Results.Content(
        "<?xml version='1.0' encoding='UTF-8'?>\n<partial-response><changes><update id=\"" + id + "\"><![CDATA[\n" + html +
        "]]></update></changes></partial-response>", "text/xml; charset=UTF-8");

    static string Mensagem(string texto) =>
        "<div id=\"messages\" class=\"ui-messages ui-widget\"><div class=\"ui-messages-error ui-corner-all\"><ul><li>" +
        $"<span class=\"ui-messages-error-summary\">{E(texto)}</span></li></ul></div></div>\n";

    static string Campo(string rotulo, string valor) =>
        $"<div class=\"ui-g-4\"><label class=\"rotulo\">\n {rotulo}:</label>\n <div class=\"valor\">\n  <p class=\"texto\">{E(valor)}</p>\n </div>\n</div>\n";

    // A PrimeFaces data table: header, then rows of cells written without spaces between the tags.
    static string Tabela(string id, string titulo, string[] colunas, IEnumerable<string[]> linhas)
    {
        var sb = new StringBuilder($"<div id=\"{id}\" class=\"ui-datatable\"><div class=\"ui-datatable-header\">{titulo}</div>" +
            "<div class=\"ui-datatable-tablewrapper\"><table role=\"grid\"><thead><tr>");
        foreach (var c in colunas) sb.Append($"<th class=\"ui-state-default\">{c}</th>");
        sb.Append($"</tr></thead><tbody id=\"{id}_data\" class=\"ui-datatable-data\">");
        int n = 0;
        foreach (var l in linhas)
            sb.Append($"<tr data-ri=\"{n}\" class=\"ui-widget-content\"><td>{++n}</td>").Append(string.Concat(l.Select(c => $"<td role=\"gridcell\">{c}</td>")))
              .Append("<td class=\"ui-selection-column\"><input type=\"checkbox\" name=\"" + id + "_checkbox\"/></td></tr>");
        if (n == 0) sb.Append($"<tr class=\"ui-widget-content ui-datatable-empty-message\"><td colspan=\"{colunas.Length}\">Nenhum registro encontrado.</td></tr>");
        return sb.Append("</tbody></table></div></div>\n").ToString();
    }

    static string Licenciamento(Dados.Veiculo v, string exercicio) =>
        Campo("Placa", v.Placa) + Campo("RENAVAM", v.Renavam) + Campo("Exercício", exercicio) +
        Tabela("dtTaxas", "Taxas DETRAN", new[] { "Nº", "Vencimento", "Tipo Taxa", "Descrição", "Exercício", "Valor", "Situação", "" },
            v.DebitosEmAberto.Where(d => d.Tipo != "IPVA").Select(d => new[] { E(d.Vencimento), E(d.Tipo), E(d.Descricao), $"{d.Exercicio}", Reais(d.Valor), E(d.Situacao) })) +
        Tabela("dtMultas", "Multa", new[] { "Nº", "Data Infração", "Vencto Penalidade", "Vencto Boleto", "Auto", "Infração", "Órgão Autuador", "Local", "Status", "Valor", "Pontos", "" },
            v.MultasEmAberto.Select(m => new[] { E(m.Data), E(m.Vencimento), E(m.Vencimento), $"nº AUTO: {E(m.Auto)} INFRAÇÃO: {E(m.Infracao)}",
                E(m.Descricao), E(m.OrgaoAutuador), E($"{m.Local} - {m.Municipio}"), E(m.Situacao), Reais(m.Valor), $"{m.Pontos}" }));

    static string Ipva(Dados.Veiculo v) =>
        Tabela("dtIpva", "IPVA", new[] { "Nº", "Vencimento", "Descrição", "Parcela", "Exercício", "Valor", "Situação", "Valor Atualizado", "" },
            v.DebitosEmAberto.Where(d => d.Tipo == "IPVA").Select(d => new[] { E(d.Vencimento), E(d.Descricao),
                d.Parcela == 0 ? "ÚNICA" : $"{d.Parcela}ª PARCELA", $"{d.Exercicio}", Reais(d.Valor), E(d.Situacao), Reais(d.Valor) }));
}
