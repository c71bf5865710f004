// Part of the stand-in for the DETRAN services (not the real service): DETRAN/SE's vehicle consult.
// GET /seguro.detran.se.gov.br/veiculo/captcha.asp → PNG (code kept in the session);
// POST …/veiculo/consulta.asp (form: renavam, codigoSeguranca, captcha) → ISO-8859-1 page about the vehicle (fields, restrictions,
// fines in fsMultas), the vehicle kept in the session; GET …/veiculo/debitos.asp → that vehicle's debts table.
// A wrong captcha, an unknown Renavam/security code pair or a missing session gets the site's msgErro box.
using System.Text;

namespace Detran.Estados;

public static class SE
{
    public const string Host = "seguro.detran.se.gov.br";
    const string ChaveRenavam = "se-renavam";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/veiculo/captcha.asp", (HttpContext ctx) => Results.Bytes(Captcha.Emitir(ctx, Host), "image/png"));
        app.MapPost($"/{Host}/veiculo/consulta.asp", async (HttpContext ctx) =>
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
            var sessao = Sessao.Obter(ctx);
            sessao.TryRemove(ChaveRenavam, out _);
            if (!Captcha.Conferir(ctx, form["captcha"]))
                return Html.Iso88591(Pagina(Erro("Os caracteres da imagem não conferem. Tente novamente.")));
            var v = Dados.PorRenavam("SE", form["renavam"]);
            if (v == null || v.CodigoSeguranca != form["codigoSeguranca"].ToString().Trim())
                return Html.Iso88591(Pagina(Erro("Veículo não encontrado. Verifique o RENAVAM e o código de segurança informados.")));
            sessao[ChaveRenavam] = v.Renavam;
            return Html.Iso88591(Pagina(SobreVeiculo(v)));
        });
        app.MapGet($"/{Host}/veiculo/debitos.asp", (HttpContext ctx) =>
        {
            var v = Sessao.Obter(ctx).TryGetValue(ChaveRenavam, out var renavam) ? Dados.PorRenavam("SE", renavam) : null;
            return Html.Iso88591(Pagina(v == null ? Erro("Sessão expirada. Faça a consulta novamente.") : Debitos(v)));
        });
    }

    static string Pagina(string corpo) =>
        "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\"><title>DETRAN/SE - Consulta de Veículo</title></head>\n" +
        "<body>\n" + corpo + "</body></html>\n";

    static string E(string? s) => Html.Texto(s);

    static string Erro(string mensagem) => $"<div class=\"msgErro\">{E(mensagem)}</div>\n";

    const string Titulo = "<td class=\"tblTitulo\" width=\"23%\" bgcolor=\"CCCCCC\">";
    const string Registro = "<td class=\"tblRegistro\" align=\"left\" bgcolor=\"F2F2F2\"";

    // One row "label | value"; the site writes a few of its cells a little differently, as Resultados.SE expects.
    static string Linha(string rotulo, string valor, string titulo = Titulo, string registro = Registro + ">") =>
        $"<tr>\n{titulo}{rotulo}</td>\n{registro}{E(valor)}</td>\n</tr>\n";

    static string SobreVeiculo(Dados.Veiculo v)
    {
        const string TituloJunto = "<td class=\"tblTitulo\"width=\"23%\" bgcolor=\"CCCCCC\">";
        const string Largo = Registro + " colspan=\"2\">";
        var sb = new StringBuilder("<table class=\"form\">\n");
        sb.Append($"<tr><td class=\"titCampoForm\">Placa:</td>\n<td>{E(v.Placa)}</td></tr>\n");
        sb.Append($"<tr><td class=\"titCampoForm\">Renavam:</td>\n<td>{E(v.Renavam)}</td></tr>\n</table>\n");
        sb.Append("<table class=\"tblDados\" width=\"100%\">\n");
        sb.Append(Linha("Proprietário", v.Proprietario, registro: "<td align=\"left\" bgcolor=\"F2F2F2\">"));
        sb.Append(Linha("Proprietário Anterior", v.ProprietarioAnterior, registro: "<td align=\"left\" bgcolor=\"F2F2F2\">"));
        sb.Append(Linha("Placa Anterior", v.PlacaAnterior));
        sb.Append(Linha("Município", v.Municipio));
        sb.Append(Linha("Espécie", v.Especie));
        sb.Append(Linha("Tipo", v.Tipo, TituloJunto));
        sb.Append(Linha("Combustível", v.Combustivel, TituloJunto));
        sb.Append(Linha("Data Aquisição", v.DataAquisicao));
        sb.Append(Linha("Marca/Modelo", v.MarcaModelo));
        sb.Append(Linha("Ano de Fabricação", v.AnoFabricacao.ToString()));
        sb.Append(Linha("Ano Modelo", v.AnoModelo.ToString()));
        sb.Append(Linha("Capacidade", $"{v.Lugares} LUGARES"));
        sb.Append(Linha("Potência", "NÃO INFORMADA"));
        sb.Append(Linha("Categoria", v.Categoria));
        sb.Append(Linha("Cor Predominante", v.Cor));
        // The seal number here is "SE" plus the Renavam's last 7 characters; on the real site it
        // is the number of the plate's physical seal, which is not derived from the Renavam.
        sb.Append(Linha("Número do Lacre", "SE" + v.Renavam[^7..]));
        sb.Append(Linha("Exercício do último licenciamento pago", v.LicenciadoAte.ToString(), registro: Largo));
        sb.Append(Linha("Restrição de Roubo e Furto", v.RouboFurto ? "CONSTA ROUBO/FURTO" : "NAO CONSTA", registro: Largo));
        sb.Append(Linha("Observações", v.Situacao, registro: Largo));
        sb.Append("</table>\n<table class=\"tblDados\" width=\"100%\">\n<tr>\n" + Titulo + "Restrições</td>\n" +
                  "<td class=\"tblTitulo\"  bgcolor=\"CCCCCC\">Tipo</td>\n<td class=\"tblTitulo\"  bgcolor=\"CCCCCC\">&nbsp;</td>\n</tr>\n");
        foreach (var r in v.Restricoes)
            sb.Append($"<tr>\n<td class=\"tblRegistro\" align=\"left\" width=\"20%\" bgcolor=\"F2F2F2\">{E(r.Descricao)}</td>\n" +
                      $"<td class=\"tblRegistro\" align=\"left\" width=\"60%\" bgcolor=\"F2F2F2\">{E(r.Tipo)}</td>\n" +
                      "<td class=\"tblRegistro\" align=\"center\" width=\"20%\" bgcolor=\"F2F2F2\">&nbsp;</td>\n</tr>\n");
        sb.Append("</table>\n<fieldset id=\"fsMultas\"><legend>Multas</legend>\n<table width=\"100%\">\n");
        sb.Append("<tr><th>Auto</th><th>Data</th><th>Órgão</th><th>Competência</th><th>Situação</th><th>Valor</th><th>&nbsp;</th></tr>\n");
        int n = 0;
        foreach (var m in v.Multas)
            sb.Append($"<tr class=\"{(n++ % 2 == 0 ? "linhaPar" : "linhaImpar")}\">\n<td align=\"center\">{E(m.Auto)}</td>\n<td align=\"center\">{E(m.Data)}</td>\n" +
                      $"<td align=\"center\">{E(m.OrgaoAutuador)}</td>\n<td align=\"center\">{(m.OrgaoAutuador.StartsWith("PREFEITURA") ? "MUNICIPAL" : "ESTADUAL")}</td>\n" +
                      $"<td align=\"center\">{(m.EmAberto ? E(m.Situacao) : "PAGO")}</td>\n<td align=\"center\">R$ {Html.Reais(m.Valor)}</b></td>\n" +
                      "<td align=\"center\"><a href=\"#\">Detalhes</a></td>\n</tr>\n");
        if (v.Multas.Count == 0)
            sb.Append("<tr><td colspan=\"7\">Nenhuma multa cadastrada.</td></tr>\n");
        sb.Append($"<tr><td align=\"center\" colspan=\"3\"><b>Valor total a pagar:</b> R$ {Html.Reais(v.MultasEmAberto.Sum(m => m.Valor))}</td></tr>\n");
        return sb.Append("</table>\n</fieldset>\n").ToString();
    }

    static string Debitos(Dados.Veiculo v)
    {
        var debitos = v.DebitosEmAberto.ToList();
        var sb = new StringBuilder("<table class=\"tabela\">\n<tr><th>Taxa</th><th>Cota Única</th><th>1ª Parcela</th><th>2ª Parcela</th><th>3ª Parcela</th><th>Pagar</th></tr>\n");
        string Parcela(Dados.Debito d, int p) => d.Parcela == p ? Html.Reais(d.Valor) : "-";
        for (int i = 0; i < debitos.Count; i++)
            sb.Append($"<tr>\n<td>{E(debitos[i].Descricao)}</td>\n<td class=\"textright\">{Html.Reais(debitos[i].Valor)}</td>\n" +
                      $"<td class=\"textright\">{Parcela(debitos[i], 1)}</td>\n<td class=\"textright\">{Parcela(debitos[i], 2)}</td>\n" +
                      $"<td class=\"textright\">{Parcela(debitos[i], 3)}</td>\n<td class=\"textcenter\"><input type=\"checkbox\" name=\"debito\" value=\"{i}\"></td>\n</tr>\n");
        if (debitos.Count == 0)
            sb.Append("<tr><td colspan=\"6\">Não existem débitos em aberto para este veículo.</td></tr>\n");
        else
            sb.Append($"<tr>\n<td><b>TOTAL À PAGAR</b></td>\n<td align=\"right\">{Html.Reais(debitos.Sum(d => d.Valor))}</td>\n" +
                      "<td align=\"right\">-</td>\n<td align=\"right\">-</td>\n<td align=\"right\">-</td>\n<td align=\"right\">&nbsp;</td>\n</tr>\n");
        return sb.Append("</table>\n").ToString();
    }
}
