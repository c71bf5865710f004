// Part of the stand-in for the DETRAN services (not the real service): DETRAN/CE's vehicle consult.
// GET /sistemas.detran.ce.gov.br/central/captcha.php → PNG (code kept in the session);
// POST /sistemas.detran.ce.gov.br/central/veiculo.php (form: renavam, captcha) → ISO-8859-1 HTML page with the label/value
// pairs and sections that the app's Resultados.CE reads; a wrong captcha or an unknown Renavam gets the page's error box.
using System.Text;

namespace Detran.Estados;

public static class CE
{
    public const string Host = "sistemas.detran.ce.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/central/captcha.php", (HttpContext ctx) => Results.Bytes(Captcha.Emitir(ctx, Host), "image/png"));
        app.MapPost($"/{Host}/central/veiculo.php", async (HttpContext ctx) =>
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
            if (!Captcha.Conferir(ctx, form["captcha"]))
                return Html.Iso88591(Pagina(Erro("Código de verificação inválido. Tente novamente.")));
            var v = Dados.PorRenavam("CE", form["renavam"]);
            return Html.Iso88591(Pagina(v == null ? Erro("Veículo não encontrado para o RENAVAM informado.") : Veiculo(v)));
        });
    }

    static string Pagina(string corpo) =>
        "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"><title>DETRAN-CE - Consulta de Veículo</title></head>\n" +
        "<body>\n<div class=\"container\">\n" + corpo + "</div>\n</body></html>\n";

    static string E(string? s) => Html.Texto(s);

    static string Erro(string mensagem) =>
        $"<div class=\"alert alert-danger\"><ul><li><font color=\"red\"><strong>{E(mensagem)}</strong></font></li></ul></div>\n";

    static string Valor(string rotulo, string valor) =>
        $"<label class=\"control-label\">{rotulo}</label><div class=\"col-md-3\"><p class=\"form-control-static\">{valor}</p></div>";

    static string Par(string r1, string v1, string? r2 = null, string? v2 = null) =>
        "<div class=\"form-group\">" + Valor(r1, v1) + (r2 == null ? "" : Valor(r2, v2!)) + "</div>\n";

    static string SimNao(bool sim) => sim ? "SIM" : "NÃO";

    // A section with a Código/Descrição table, or its empty marker.
    static string Secao(string titulo, IList<string> linhas, string vazio) =>
        $"<div class=\"panel\">\n<div class=\"panel-heading\"><h3 class=\"panel-title\"><b>{titulo}</b></h3></div>\n<div class=\"panel-body\">" +
        (linhas.Count == 0 ? $"<p>{vazio}</p>" : "<table class=\"table\">\n<tr>\n<th>Código</th><th>Descrição</th></tr>\n" + string.Concat(linhas) + "</table>") +
        "</div>\n</div>\n";

    static string Veiculo(Dados.Veiculo v)
    {
        var debitos = v.DebitosEmAberto.ToList();
        var financeira = v.Restricoes.FirstOrDefault(r => r.Tipo == "FINANCEIRA");
        var multas = v.MultasEmAberto.ToList();
        var sb = new StringBuilder("<form class=\"form-horizontal\">\n");
        sb.Append(Par("Placa", E(v.Placa)));
        sb.Append(Par("Renavam", E(v.Renavam), "Chassi", E(v.Chassi)));
        sb.Append(Par("Munic. Emplac.", E(v.Municipio), "Ano Fabricação", v.AnoFabricacao.ToString()));
        sb.Append(Par("Ano Modelo", v.AnoModelo.ToString(), "Número Motor", E(v.Motor)));
        sb.Append(Par("Marca", E(v.MarcaModelo), "Cor", E(v.Cor)));
        sb.Append(Par("Tipo", E(v.Tipo), "Espécie", E(v.Especie)));
        sb.Append(Par("Combustível", E(v.Combustivel), "Nacionalidade", E(v.Nacionalidade)));
        sb.Append(Par("Categoria", E(v.Categoria), "Ano Exercício", v.LicenciadoAte.ToString()));
        sb.Append(Par("Isento IPVA", "NÃO", "Débito IPVA", SimNao(debitos.Any(d => d.Tipo == "IPVA"))));
        sb.Append(Par("Queixa Roubo", $"<font color=\"red\">{SimNao(v.RouboFurto)}</font>", "SNG", financeira == null ? "NADA CONSTA" : E(financeira.Descricao)));
        sb.Append(Par("Ano Seguro", $"<font color=\"blue\">{v.LicenciadoAte}</font>", "Débito Licenciamento", SimNao(debitos.Any(d => d.Tipo == "LICENCIAMENTO"))));
        sb.Append("</form>\n");

        sb.Append(Secao("OBSERVAÇÕES", debitos.Select((d, i) => $"<tr>\n<td>{i + 1:D2}</td><td>{E(d.Descricao)} EM ABERTO - VENC. {E(d.Vencimento)} - R$ {Html.Reais(d.Valor)}</td>\n</tr>\n").ToList(),
            "Nenhuma Observação Encontrada"));
        sb.Append(Secao("RESTRIÇÕES", v.Restricoes.Select((r, i) => $"<tr>\n<td><center>{i + 1:D2}</center></td><td><center>{E(r.Tipo)} - {E(r.Descricao)}</center></td>\n</tr>\n").ToList(),
            "Nenhuma Restrição Encontrada"));

        sb.Append("<div class=\"row\"><div class=\"col-md-12\"><div class=\"panel-heading\"><h3 class=\"panel-title\"><b>MULTAS</b></h3></div>\n<div class=\"panel-body\">\n");
        if (multas.Count == 0) sb.Append("<p>Nenhuma Multa Encontrada</p>\n");
        foreach (var m in multas)
            sb.Append("<table class=\"table\">\n<tr>\n<th> <b>Codigo Infração</b> </th>\n<th> <b>Descrição Multa</b> </th>\n<th> <b>Situação</b> </th>\n<th> <b>Data Vencimento</b> </th>\n</tr>\n" +
                $"<tr>\n<td>{E(m.Infracao)}</td>\n<td>{E(m.Descricao)}</td>\n<td>{E(m.Situacao)}</td>\n<td>{E(m.Vencimento)}</td>\n</tr>\n" +
                "<tr>\n<th> <b>Orgão Autuador</b> </th>\n<th> <b>AIT Infração</b> </th>\n<th> <b>Data / Hora Infração</b> </th>\n<th> <b>Local Infração</b> </th>\n<th> <b>Valor Multa(R$)</b> </th>\n<th> <b>Valor a Pagar(R$)</b> </th>\n</tr>\n" +
                $"<tr>\n<td>{E(m.OrgaoAutuador)}</td>\n<td>{E(m.Auto)}</td>\n<td>{E(m.Data)} {E(m.Hora)}</td>\n<td>{E(m.Local)}</td>\n<td>{Html.Reais(m.Valor)}</td>\n<td>{Html.Reais(m.Valor)}</td>\n</tr>\n</table>\n");
        sb.Append("</div>\n</div></div>\n");
        return sb.ToString();
    }
}
