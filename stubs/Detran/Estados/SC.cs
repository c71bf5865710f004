// Part of the stand-in for the DETRAN services (not the real service): DETRAN/SC's vehicle consult.
// GET /consultas.detrannet.sc.gov.br/servicos/consultaveiculo.asp?placa=&renavam= → the consult form with a reCAPTCHA
// stand-in (a challenge code on the page, printed like the captchas, answered in field g-recaptcha-response; kept in the
// session, whose cookie scripts can read). With modo=C the answer and the session cookie are checked (else back to the
// form) and the vehicle is rendered in the HTML the app's Resultados.SC reads, or the site's message if unknown.
using System.Text;

namespace Detran.Estados;

public static class SC
{
    public const string Host = "consultas.detrannet.sc.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/servicos/consultaveiculo.asp", (HttpContext ctx) =>
        {
            string placa = ctx.Request.Query["placa"].ToString(), renavam = ctx.Request.Query["renavam"].ToString();
            if (ctx.Request.Query["modo"] != "C")
            {
                Captcha.Emitir(ctx, Host);
                return Html.Iso88591(Pagina(Formulario(placa, renavam, Sessao.Obter(ctx)[Captcha.Chave])));
            }
            if (!Captcha.Conferir(ctx, ctx.Request.Query["g-recaptcha-response"]))
                return Results.Redirect($"consultaveiculo.asp?placa={Uri.EscapeDataString(placa)}&renavam={Uri.EscapeDataString(renavam)}");
            var v = placa.Trim().Length == 0 || renavam.Trim().Length == 0 ? null : Dados.Encontrar("SC", placa, renavam);
            return Html.Iso88591(Pagina(v == null ? "<P CLASS=\"msgerro\">Placa/Renavam sem informações em Santa Catarina!</P>" : Veiculo(v)));
        });
    }

    static string Pagina(string corpo) =>
        "<HTML><HEAD><META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=iso-8859-1\">" +
        "<TITLE>DETRAN/SC - Consulta de Veículo</TITLE></HEAD>\n<BODY>\n<div id=\"barra_sc\">Governo de Santa Catarina</div>\n" +
        "<table width=\"100%\"><tr><td>DETRAN/SC - Serviços</td></tr></table>\n<div id=\"principal\">\n" + corpo + "\n</div>\n</BODY></HTML>\n";

    // Rows 1-2 (plate, Renavam) and 5 (Submit) are the ones the app's scripts hide and centre.
    static string Formulario(string placa, string renavam, string codigo) =>
        "<form name=\"form1\" method=\"get\" action=\"consultaveiculo.asp\"><input type=\"hidden\" name=\"modo\" value=\"C\">\n" +
        "<table class=\"tabela\">\n<tr><td><b>Consulta de Veículo</b></td></tr>\n" +
        "<tr><td><p class=\"info\">Informe a placa e o Renavam e confirme que não é um robô.</p></td></tr>\n<tr><td><fieldset><table>\n" +
        $"<tr><td>Placa: <input type=\"text\" name=\"placa\" value=\"{E(placa)}\"></td></tr>\n" +
        $"<tr><td>Renavam: <input type=\"text\" name=\"renavam\" value=\"{E(renavam)}\"></td></tr>\n" +
        $"<tr><td>reCAPTCHA: digite o código {codigo}</td></tr>\n" +
        "<tr><td><textarea id=\"g-recaptcha-response\" name=\"g-recaptcha-response\"></textarea></td></tr>\n" +
        "<tr><td><input type=\"submit\" name=\"Submit\" value=\"Consultar\"></td></tr>\n</table></fieldset></td></tr>\n</table></form>";

    static string E(string? s) => Html.Texto(s);

    static string C(string attrs, string rotulo, string valor, string span = "<SPAN CLASS=\"celnlef\" >") =>
        $"<TD {attrs}>{rotulo}<BR>{span}{valor}</SPAN></TD>\n";

    static readonly string[] Cores = { "", "AMARELA", "AZUL", "BEGE", "BRANCA", "CINZA", "DOURADA", "GRENA", "LARANJA",
        "MARROM", "PRATA", "PRETA", "ROSA", "ROXA", "VERDE", "VERMELHA", "FANTASIA" };

    static string Veiculo(Dados.Veiculo v)
    {
        const string F = "class=\"bordaAbaixoFina bordaDireitaFina titcel\"", G = "class=\"bordaAbaixoFina bordaDireitaGrossa titcel\"";
        const string EF = "class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\"";
        const string L = "class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaGrossa titcel\"", S = "<SPAN CLASS=\"celnlef\">";
        string Vermelho(string s) => $"<font color=\"red\"><B>{E(s)}</B></font>";
        string Lista(string? tipo, bool igual) =>
            v.Restricoes.Where(r => (r.Tipo == tipo) == igual).Select(r => E(r.Descricao)).DefaultIfEmpty("NADA CONSTA").Aggregate((a, b) => a + "; " + b);
        var codigoCor = Array.IndexOf(Cores, v.Cor) is > 0 and var i ? i : 16;
        // The model code here is a hash of the marca/modelo text, folded into 100000–999999, so
        // the same text always gets the same code; on the real site the code shown comes from the
        // vehicle's record, not from its name.
        var codigoModelo = 100000 + (int)(v.MarcaModelo.Aggregate(17u, (h, c) => h * 31 + c) % 900000);
        var sb = new StringBuilder("<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n<TR>\n");
        sb.Append(C(EF, "Placa", E(v.Placa))).Append(C(F, "Renavam", E(v.Renavam))).Append(C(F, "Placa Anterior", E(v.PlacaAnterior)))
          .Append(C(" " + F, "Tipo", E(v.Tipo))).Append(C(F, "Categoria", E(v.Categoria))).Append(C(" " + F, "Espécie", E(v.Especie)))
          .Append(C(G, "Lugares", v.Lugares.ToString())).Append("</TR>\n<TR>\n")
          .Append(C(" COLSPAN=\"2\" " + EF, "Marca/Modelo", $"{codigoModelo} - {E(v.MarcaModelo)}"))
          .Append(C(F, "Fabricação/Modelo", v.AnoFabricacaoModelo)).Append(C(F, "Combustível", E(v.Combustivel)))
          .Append(C(F, "Cor", $"{codigoCor:D2}-{E(v.Cor)}")).Append(C(" " + F, "Carroceria", E(v.Carroceria)))
          .Append(C(G, "Categoria DPVAT", v.Tipo.Contains("MOTO") ? "MOTOCICLETAS, MOTONETAS E CICLOMOTORES" : "AUTOMÓVEIS E CAMIONETAS"))
          .Append("</TR>\n<TR>\n")
          .Append(C("COLSPAN=\"3\" " + EF, "Nome do Proprietário Atual", "\n" + E(v.Proprietario)))
          .Append(C("COLSPAN=\"2\" " + F, "Nome do Principal Condutor", E(v.Proprietario)))
          .Append(C("COLSPAN=\"2\" " + G, "Recadastrado DETRAN", "SIM")).Append("</TR>\n<TR>\n")
          .Append(C("COLSPAN=\"5\" " + EF, "Nome do Proprietário Anterior", E(v.ProprietarioAnterior)))
          .Append(C("COLSPAN=\"2\" " + G, "Origem dos Dados do Veículo", Vermelho("BASE ESTADUAL"))).Append("</TR>\n<TR>\n")
          .Append(C("COLSPAN=\"3\" " + EF, "Município de Emplacamento", E(v.Municipio)))
          .Append(C("COLSPAN=\"2\" " + F, "Licenciado", v.LicenciadoAte.ToString())).Append(C(F, "Data de Aquisição", E(v.DataAquisicao)))
          .Append(C(G, "Situação", Vermelho(v.Situacao))).Append("</TR>\n<TR>\n")
          .Append(C("COLSPAN=\"7\" " + L, "Restrição à Venda", Lista("FINANCEIRA", true), S)).Append("</TR>\n<TR>\n")
          .Append(C("COLSPAN=\"7\" " + L, "Informações PENDENTES originadas das financeiras via SNG - Sistema Nacional de Gravame", "NADA CONSTA", S))
          .Append("</TR>\n<TR>\n")
          .Append(C("COLSPAN=\"7\" class=\"bordaEsquerdaGrossa bordaDireitaGrossa titcel\"", "Restrições", Lista("FINANCEIRA", false), S))
          .Append("</TR>\n</TABLE>\n");
        return sb.Append(Debitos(v))
            .Append(Secao("10", "Autuações", v.Multas.Where(m => m.Situacao == "AUTUAÇÃO"), Autuacao, "Nenhuma Autuação cadastrada para este veículo até o momento."))
            .Append(Secao("04", "Multas", v.Multas.Where(m => m.EmAberto && m.Situacao != "AUTUAÇÃO"), Multa, "Nenhuma Multa cadastrada para este veículo até o momento."))
            .Append(Secao("09", "Recursos de Infração", v.Multas.Where(m => m.Situacao == "EM RECURSO"), Recurso,
                "Nenhum Processo de Recurso de Infração cadastrado para este veículo até o momento.")).ToString();
    }

    static string Secao(string id, string titulo, IEnumerable<Dados.Multa> itens, Func<Dados.Multa, string> linha, string vazio) =>
        $"<div class=\"servico\"><div class=\"titserv\">{titulo}</div>\n<div id=\"exibir_servicos_{id}\">\n" +
        "<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n" +
        (itens.Any() ? string.Concat(itens.Select(linha)) : $"<TR><TD CLASS=\"bordaEsquerdaGrossa bordaDireitaGrossa celncen\">{vazio}</TD></TR>\n") +
        "</TABLE>\n</div>\n</div>\n";

    static string Debitos(Dados.Veiculo v)
    {
        // Open fines with a penalty (not mere notices, not under appeal) are charged with the other debts.
        var linhas = v.DebitosEmAberto.Select(d => (classe: d.Descricao, tipo: d.Tipo, venc: d.Vencimento, valor: d.Valor))
            .Concat(v.Multas.Where(m => m.Situacao is "A VENCER" or "VENCIDA").Select(m => (classe: $"MULTA - AUTO {m.Auto}", tipo: "MULTA", venc: m.Vencimento, valor: m.Valor)))
            .ToList();
        var sb = new StringBuilder("<div class=\"servico\"><div class=\"titserv\">Débitos</div>\n<div id=\"exibir_servicos_03\">\n");
        if (linhas.Count == 0)
            return sb.Append("<P CLASS=\"celncen\">Nenhum débito em aberto cadastrado para este veículo.</P>\n</div>\n</div>\n").ToString();
        string Soma(Func<string, bool> f) => Html.Reais(linhas.Where(l => f(l.tipo)).Sum(l => l.valor));
        string Td(string classe, string valor) => $"<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina {classe}\">{valor}</TD>\n";
        sb.Append("<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n<TR>\n")
          .Append($"<TD WIDTH=\"25%\" CLASS=\"bordaEsquerdaGrossa bordaDireitaFina titcel\">Taxas Detran<BR><SPAN CLASS=\"celrig\">{Soma(t => t is "LICENCIAMENTO" or "TAXA")}</SPAN></TD>\n")
          .Append($"<TD WIDTH=\"25%\" CLASS=\"bordaDireitaFina titcel\">Seguro DPVAT<BR><SPAN CLASS=\"celrig\">{Soma(t => t == "DPVAT")}</SPAN></TD>\n")
          .Append($"<TD WIDTH=\"25%\" CLASS=\"bordaDireitaFina titcel\">IPVA<BR><SPAN CLASS=\"celrig\">{Soma(t => t == "IPVA")}</SPAN></TD>\n")
          .Append($"<TD WIDTH=\"25%\" CLASS=\"bordaDireitaGrossa titcel\">Multas<BR><SPAN CLASS=\"celrig\">{Soma(t => t == "MULTA")}</SPAN></TD>\n")
          .Append("</TR>\n</TABLE>\n<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n");
        int n = 0;
        foreach (var l in linhas) // multa and juros are left blank: no arrears are computed
            sb.Append($"<TR>\n<TD COLSPAN=\"2\" CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina celnlef\"><A HREF=\"#\">{E(l.classe)}</A></TD>\n")
              .Append(Td("celnrig", $"{v.Renavam[^6..]}{++n:D2}")).Append(Td("celncen", E(l.venc))).Append(Td("celnrig", Html.Reais(l.valor)))
              .Append(Td("celnrig", "")).Append(Td("celnrig", "")).Append(Td("bordaDireitaGrossa celnrig", Html.Reais(l.valor))).Append("</TR>\n");
        return sb.Append("<TR>\n<TD COLSPAN=\"7\" CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celrig\"><B>Total dos Débitos</B></TD>\n")
            .Append($"<TD CLASS=\"bordaAbaixoFina bordaDireitaGrossa celrig\"><B>R$ {Soma(_ => true)}</B></TD>\n</TR>\n</TABLE>\n</div>\n</div>\n").ToString();
    }

    const string T = "<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\n", T100 = "<TABLE BORDER=\"0\" CELLPADDING=\"0\" CELLSPACING=\"0\" WIDTH=\"100%\">\n";
    static string Td8(string valor, string classe = "celnlef8", string nowrap = "") => $"<TR><TD{nowrap} CLASS=\"{classe}\">{valor}</TD></TR>\n";
    static string Infracao(Dados.Multa m) => E($"{m.Infracao} - {m.Descricao}");

    static string Autuacao(Dados.Multa m) =>
        "<TR>\n<TD NOWRAP CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celnlef8\">\n" + T100 + "<TR>\n<TD>\n" + T100 +
        $"<TR>\n<TD NOWRAP\" CLASS=\"celnlef8\">{E(m.Auto)}</TD>\n<TD NOWRAP\" CLASS=\"celnrig8\">R$ {Html.Reais(m.Valor)}</TD>\n</TR>\n</TABLE>\n</TD>\n</TR>\n" +
        Td8(E(m.Situacao), "celnrig8") + "</TABLE>\n</TD>\n<TD COLSPAN=\"3\" CLASS=\"bordaAbaixoFina bordaDireitaFina celnlef8\">\n" + T +
        Td8(Infracao(m)) + Td8(E(m.Municipio)) + "</TABLE>\n</TD>\n<TD COLSPAN=\"3\" CLASS=\"bordaAbaixoFina bordaDireitaGrossa celnlef8\">\n" + T +
        Td8(E(m.Local)) + Td8($"{E(m.Data)} {E(m.Hora)} - {E(m.OrgaoAutuador)} - Prazo para defesa: {E(m.Vencimento)}") + "</TABLE>\n</TD>\n</TR>\n";

    static string Multa(Dados.Multa m) =>
        "<TR>\n<TD NOWRAP class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina\">\n" + T100 + Td8(E(m.Auto)) + Td8(E(m.Situacao), "celnrig8") +
        "</TABLE>\n</TD>\n<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaFina\">\n" + T + Td8(Infracao(m)) +
        Td8($"Em {E(m.Municipio)} no dia {E(m.Data)}") + "</TABLE>\n</TD>\n<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaGrossa\">\n" + T +
        Td8(E(m.Local)) + Td8($"{E(m.Hora)} - {E(m.OrgaoAutuador)} - R$ {Html.Reais(m.Valor)} - Vencimento: {E(m.Vencimento)}") + "</TABLE>\n</TD>\n</TR>\n";

    static string Recurso(Dados.Multa m)
    {
        const string N = " NOWRAP";
        return "<TR>\n<TD class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina\">\n" + T + Td8("<B>RECURSO À JARI</B>", nowrap: N) +
            Td8($"{m.Data[^4..]}/{m.Auto[^6..]}", nowrap: N) + Td8("Pagamento suspenso até o julgamento", nowrap: N) +
            "</TABLE>\n</TD>\n<TD class=\"bordaAbaixoFina bordaDireitaFina\">\n" + T + Td8(E(m.Auto), nowrap: N) +
            Td8($"{E(m.Data)} {E(m.Hora)}&nbsp;", nowrap: N) + Td8($"R$ {Html.Reais(m.Valor)}", nowrap: N) +
            "</TABLE>\n</TD>\n<TD class=\"bordaAbaixoFina bordaDireitaFina\">\n" + T + Td8(Infracao(m), nowrap: N) + Td8(E(m.Municipio)) + Td8(E(m.Local)) +
            "</TABLE>\n</TD>\n<TD class=\"bordaAbaixoFina bordaDireitaGrossa\">\n" + T + Td8("") + Td8("EM ANÁLISE") + Td8(E(m.OrgaoAutuador)) +
            "</TABLE>\n</TD>\n</TR>\n";
    }
}
