// Part of the stand-in for the DETRAN services (not the real service): DETRAN/MS's vehicle pages.
// GET /www.meudetran.ms.gov.br/veiculo/debitos.php?placa=&renavam= and …/multas.php → ISO-8859-1 HTML with the spans,
// rows and tables that the app's Resultados.MS reads; an unknown plate/Renavam pair gets "Veículo não encontrado".
using System.Globalization;
using System.Text;

namespace Detran.Estados;

/// <summary>
/// Both pages go through Pagina, which looks up the vehicle only when plate and Renavam are
/// non-blank and puts either the error div or the page body into one HTML shell handed to
/// Html.Iso88591. The debts page adds an overdue notice for each open IPVA due before today; the
/// fines page writes a hidden count field, then one table per open fine, with its severity taken
/// from MA.Natureza.
/// </summary>
public static class MS
{
    public const string Host = "www.meudetran.ms.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/veiculo/debitos.php", (string? placa, string? renavam) => Pagina(placa, renavam, Debitos));
        app.MapGet($"/{Host}/veiculo/multas.php", (string? placa, string? renavam) => Pagina(placa, renavam, Multas));
    }

    static IResult Pagina(string? placa, string? renavam, Func<Dados.Veiculo, string> corpo)
    {
        var v = string.IsNullOrWhiteSpace(placa) || string.IsNullOrWhiteSpace(renavam) ? null : Dados.Encontrar("MS", placa, renavam);
        return Html.Iso88591("<html><head><meta charset=\"iso-8859-1\"><title>DETRAN-MS - Meu Detran</title></head><body>\n" +
            (v == null ? "<div class=msgErro>Veículo não encontrado. Verifique a placa e o renavam informados.</div>" : corpo(v)) + "\n</body></html>\n");
    }

    static string E(string? s) => Html.Texto(s);

    static string Campo(string id, string rotulo, string valor) =>
        $"<div class=campo><span class=rotulo><span id=\"id_label_{id}\">{rotulo}</span></span><br><span id=\"id_ajax_label_{id}\">{valor}</span></div>\n";

    static string Linha(string cor, string rotulo, string valor) =>
        $"<tr>\n<td style=text-align:left;background-color:{cor};padding-top:5px;padding-bottom:5px;><b>{rotulo}</b></td>" +
        $"<td style=text-align:right;background-color:{cor};padding-top:5px;padding-bottom:5px;>{valor}</td></tr>\n";

    static string Bloco(string cor, string rotulo, string valor) =>
        $"<tr>\n<td colspan=2 style=text-align:left;background-color:{cor};padding-top:5px;padding-bottom:5px;><b>{rotulo}</b></td></tr>\n" +
        $"<tr>\n<td colspan=2 style=text-align:left;background-color:{cor};padding-top:5px;padding-bottom:5px;>{valor}</td></tr>\n";

    static bool Vencido(string ddMMyyyy) => DateTime.ParseExact(ddMMyyyy, "dd/MM/yyyy", CultureInfo.InvariantCulture) < DateTime.Today;

    static string Debitos(Dados.Veiculo v)
    {
        var sb = new StringBuilder("<div class=dados>\n");
        sb.Append(Campo("chassi", "CHASSI", E(v.Chassi)));
        sb.Append(Campo("motor", "Motor", E(v.Motor)));
        sb.Append(Campo("categoria", "Categoria", E(v.Categoria)));
        sb.Append(Campo("marca", "Marca/Modelo", E(v.MarcaModelo)));
        sb.Append(Campo("cor", "Cor", E(v.Cor)));
        sb.Append(Campo("municipio", "Cidade", E(v.Municipio)));
        sb.Append(Campo("ano_fabricacao", "Fab/Mod", v.AnoFabricacaoModelo));
        sb.Append(Campo("data_expedicao_documento", "Exp. Doc", E(v.DataAquisicao)));
        sb.Append(Campo("licenciado_ate", "Licenciamento", v.LicenciadoAte.ToString()));
        sb.Append(Campo("informativos", "Observações", string.Concat(v.Restricoes.Select(r => $"<LI>{E(r.Descricao)}</LI>"))));
        foreach (var d in v.DebitosEmAberto.Where(d => d.Tipo == "IPVA" && Vencido(d.Vencimento)))
            sb.Append(Campo("msg_ipva", "", $"<div class=msgDestaque>IPVA {d.Exercicio} VENCIDO EM {d.Vencimento}<BR>SUJEITO A INSCRIÇÃO EM DÍVIDA ATIVA</div>"));
        sb.Append("</div>\n<table class=debitos>\n");
        foreach (var d in v.DebitosEmAberto)
            sb.Append(Linha("#FFFFFF", E(d.Descricao) + "...............:", "R$ " + Html.Reais(d.Valor)));
        return sb.Append("</table>").ToString();
    }

    static string Multas(Dados.Veiculo v)
    {
        var multas = v.MultasEmAberto.ToList();
        var sb = new StringBuilder($"<form name=multas><input type=\"hidden\" name=\"quantidade_multas\" value=\"{multas.Count}\"></form>\n");
        foreach (var m in multas)
            sb.Append("<table width=100% cellpadding=0 cellspacing=0>\n")
              .Append(Linha("#FFFFFF", "AUTO", E(m.Auto)))
              .Append(Linha("#F9F9F9", "DATA HORA", $"{E(m.Data)} {E(m.Hora)}"))
              .Append(Linha("#FFFFFF", "VALOR", "R$ " + Html.Reais(m.Valor)))
              .Append(Linha("#F9F9F9", "TIPO INFRAÇÃO", MA.Natureza(m.Pontos)))
              .Append(Linha("#FFFFFF", "MUNICIPIO", E(m.Municipio)))
              .Append(Bloco("#F9F9F9", "LOCAL", E(m.Local)))
              .Append(Bloco("#FFFFFF", "DESCRICAO DA INFRACAO", E($"{m.Infracao} - {m.Descricao}")))
              .Append($"<tr></tr><tr><td colspan=2 class=footerBlock><b>PONTOS {m.Pontos}</b></td></tr>\n</table>\n");
        return sb.ToString();
    }
}
