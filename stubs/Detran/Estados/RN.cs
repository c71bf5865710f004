// Part of the stand-in for the DETRAN services (not the real service): DETRAN/RN's vehicle consult.
// POST /www2.detran.rn.gov.br/servicos/consultaveiculo.asp (form: placa, renavam) → ISO-8859-1 HTML page with the
// cells and sections that the app's Resultados.RN reads; an unknown plate/Renavam pair gets the site's message.
using System.Text;

namespace Detran.Estados;

public static class RN
{
    public const string Host = "www2.detran.rn.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapPost($"/{Host}/servicos/consultaveiculo.asp", async (HttpContext ctx) =>
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
            string placa = form["placa"].ToString(), renavam = form["renavam"].ToString();
            var v = placa.Trim().Length == 0 || renavam.Trim().Length == 0 ? null : Dados.Encontrar("RN", placa, renavam);
            if (v == null)
                return Html.Iso88591(Pagina("<P CLASS=\"msgerro\">O veículo informado não é cadastrado no DETRAN/RN ou as informações de " +
                                            "Placa e Renavam não identificam o veículo corretamente.</P>"));
            return Html.Iso88591(Pagina(Veiculo(v)));
        });
    }

    static string Pagina(string corpo) =>
        "<HTML><HEAD><META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=iso-8859-1\">" +
        "<TITLE>DETRAN/RN - Consulta de Veículo</TITLE></HEAD>\n<BODY>\n" + corpo + "\n</BODY></HTML>\n";

    static string E(string? s) => Html.Texto(s);

    // A cell "<TD attrs>Label<BR><SPAN CLASS="celnlef"[ ]>value</SPAN></TD>", as the site writes each one.
    static string Celula(string attrs, string rotulo, string valor, string span = "<SPAN CLASS=\"celnlef\" >") =>
        $"<TD {attrs}>{rotulo}<BR>{span}{valor}</SPAN></TD>\n";

    static readonly string[] Cores = { "", "AMARELA", "AZUL", "BEGE", "BRANCA", "CINZA", "DOURADA", "GRENA", "LARANJA",
        "MARROM", "PRATA", "PRETA", "ROSA", "ROXA", "VERDE", "VERMELHA", "FANTASIA" };

    static string Veiculo(Dados.Veiculo v)
    {
        const string F = "class=\"bordaAbaixoFina bordaDireitaFina titcel\"";
        const string G = "class=\"bordaAbaixoFina bordaDireitaGrossa titcel\"";
        const string EF = "class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\"";
        var codigoCor = Array.IndexOf(Cores, v.Cor) is > 0 and var i ? i : 16;
        var codigoModelo = 100000 + (int)(v.MarcaModelo.Aggregate(17u, (h, c) => h * 31 + c) % 900000);
        var financeiras = v.Restricoes.Where(r => r.Tipo == "FINANCEIRA").Select(r => r.Descricao).ToList();
        var impedimentos = v.Restricoes.Where(r => r.Tipo != "FINANCEIRA").Select(r => r.Descricao).ToList();
        var licAberto = v.DebitosEmAberto.FirstOrDefault(d => d.Tipo == "LICENCIAMENTO");
        var exercicio = licAberto?.Exercicio ?? v.LicenciadoAte;
        var licenciado = licAberto != null
            ? $"<A STYLE=\"color:#FF0000\" HREF=\"#\">{v.LicenciadoAte}</A>" : v.LicenciadoAte.ToString();
        var lacre = v.RouboFurto ? "<font color=\"red\">VIOLADO</font>" : "LACRADO";

        var sb = new StringBuilder();
        sb.Append("<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n<TR>\n");
        sb.Append(Celula("class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina titcel\"", "Placa", E(v.Placa)));
        sb.Append(Celula(F, "Renavam", E(v.Renavam)));
        sb.Append(Celula(F, "Placa Anterior", E(v.PlacaAnterior)));
        sb.Append(Celula(" class=\"bordaAbaixoFina bordaDireitaFina titcel\" colspan=\"2\"", "Tipo", E(v.Tipo)));
        sb.Append(Celula(F, "Categoria", E(v.Categoria)));
        sb.Append(Celula(" " + F, "Espécie", E(v.Especie)));
        sb.Append(Celula(G, "Lugares", v.Lugares.ToString()));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula(" COLSPAN=\"3\" " + EF + " ", "Marca/Modelo", $"{codigoModelo}-{E(v.MarcaModelo)}", "<SPAN CLASS=\"celnlef\"  >"));
        sb.Append(Celula(F, "Fabricação/Modelo", v.AnoFabricacaoModelo));
        sb.Append(Celula(F, "Combustível", E(v.Combustivel)));
        sb.Append(Celula(F, "Cor", $"{codigoCor:D2}-{E(v.Cor)}"));
        sb.Append(Celula(" " + G, "Carroceria", E(v.Carroceria)));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula("COLSPAN=\"6\" " + EF, "Nome do Proprietário", E(v.Proprietario)));
        sb.Append(Celula("COLSPAN=\"2\" " + G, "Situação Lacre", lacre));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula("COLSPAN=\"6\" " + EF, "Proprietário Anterior", E(v.ProprietarioAnterior)));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula("COLSPAN=\"3\" " + EF, "Município de Emplacamento", E(v.Municipio)));
        sb.Append(Celula("COLSPAN=\"3\" " + F, "Licenciado até", licenciado));
        sb.Append(Celula(F, "Adquirido em", E(v.DataAquisicao)));
        sb.Append(Celula(G, "Situação", E(v.Situacao)));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula("COLSPAN=\"6\" " + EF, "Restrição à Venda",
            financeiras.Count == 0 ? "NADA CONSTA" : E(string.Join("; ", financeiras)), "<SPAN CLASS=\"celnlef\">"));
        sb.Append(Celula("COLSPAN=\"2\" " + G, $"Carnê de Licenciamento {exercicio}",
            licAberto != null ? "GERADO - AGUARDANDO PAGAMENTO" : "PAGO", "<SPAN CLASS=\"celnlef\">"));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula("COLSPAN=\"8\" class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaGrossa titcel\"",
            "Informações PENDENTES originadas das financeiras via SNG - Sistema Nacional de Gravame", "NADA CONSTA", "<SPAN CLASS=\"celnlef\">"));
        sb.Append("</TR>\n<TR>\n");
        sb.Append(Celula("COLSPAN=\"8\" class=\"bordaEsquerdaGrossa bordaDireitaGrossa titcel\"", "Impedimentos",
            impedimentos.Count == 0 ? "NADA CONSTA" : E(string.Join("; ", impedimentos)), "<SPAN CLASS=\"celnlef\">"));
        sb.Append("</TR>\n</TABLE>\n");

        sb.Append(Debitos(v));
        sb.Append(Secao("10", "Autuações", v.Multas.Where(m => m.Situacao == "AUTUAÇÃO").ToList(), Autuacao,
            "Nenhuma Autuação cadastrada para este veículo até o momento."));
        sb.Append(Secao("04", "Multas", v.Multas.Where(m => m.EmAberto && m.Situacao != "AUTUAÇÃO").ToList(), Multa,
            "Nenhuma Multa cadastrada para este veículo até o momento."));
        sb.Append(Secao("09", "Recursos de Infração", v.Multas.Where(m => m.Situacao == "EM RECURSO").ToList(), Recurso,
            "Nenhuma Processo de Recurso de Infração cadastrado para este veículo até o momento."));
        return sb.ToString();
    }

    static string Secao<T>(string id, string titulo, List<T> itens, Func<T, string> linha, string vazio) =>
        $"<div class=\"servico\"><div class=\"titserv\">{titulo}</div>\n<div id=\"exibir_servicos_{id}\">\n" +
        "<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n" +
        (itens.Count == 0
            ? $"<TR><TD CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaGrossa celncen\">{vazio}</TD></TR>\n"
            : string.Concat(itens.Select(linha))) +
        "</TABLE>\n</div>\n</div>\n";

    // Open fines with a penalty (not mere notices, not under appeal) are charged with the other debts.
    static bool Cobravel(Dados.Multa m) => m.Situacao is "A VENCER" or "VENCIDA";

    static string Debitos(Dados.Veiculo v)
    {
        var linhas = v.DebitosEmAberto.Select(d => (classe: d.Descricao, tipo: d.Tipo, ex: d.Exercicio, venc: d.Vencimento, valor: d.Valor))
            .Concat(v.Multas.Where(Cobravel).Select(m => (classe: $"MULTA - AUTO {m.Auto}", tipo: "MULTA",
                ex: int.TryParse(m.Data.Length >= 10 ? m.Data[6..10] : "", out var a) ? a : 0, venc: m.Vencimento, valor: m.Valor)))
            .ToList();
        var sb = new StringBuilder("<div class=\"servico\"><div class=\"titserv\">Débitos</div>\n<div id=\"exibir_servicos_03\">\n");
        if (linhas.Count == 0)
            return sb.Append("<P CLASS=\"celncen\">Nenhum débito em aberto cadastrado para este veículo.</P>\n</div>\n</div>\n").ToString();

        decimal Soma(Func<string, bool> f) => linhas.Where(l => f(l.tipo)).Sum(l => l.valor);
        var total = Soma(_ => true);
        sb.Append("<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n<TR>\n");
        sb.Append($"<TD WIDTH=\"16%\" CLASS=\"bordaEsquerdaGrossa bordaDireitaFina titcel\">Taxas Detran<BR><SPAN CLASS=\"celrig\">{Html.Reais(Soma(t => t is "LICENCIAMENTO" or "TAXA"))}</SPAN></TD>\n");
        sb.Append($"<TD WIDTH=\"16%\" CLASS=\"bordaDireitaFina titcel\">Seguro DPVAT<BR><SPAN CLASS=\"celrig\">{Html.Reais(Soma(t => t == "DPVAT"))}</SPAN></TD>\n");
        sb.Append($"<TD WIDTH=\"16%\" CLASS=\"bordaDireitaFina titcel\">IPVA<BR><SPAN CLASS=\"celrig\">{Html.Reais(Soma(t => t == "IPVA"))}</SPAN></TD>\n");
        sb.Append($"<TD WIDTH=\"16%\" CLASS=\"bordaDireitaGrossa titcel\">Multas<BR><SPAN CLASS=\"celrig\">{Html.Reais(Soma(t => t == "MULTA"))}</SPAN></TD>\n");
        sb.Append("</TR>\n</TABLE>\n<TABLE WIDTH=\"100%\" BORDER=\"0\" CELLPADDING=\"2\" CELLSPACING=\"0\">\n");
        sb.Append("<TR><TH COLSPAN=\"2\" CLASS=\"bordaEsquerdaGrossa titcel\">Débito</TH><TH CLASS=\"titcel\">Guia</TH>" +
                  "<TH CLASS=\"titcel\">Vencimento</TH><TH CLASS=\"titcel\">Valor Nominal</TH><TH CLASS=\"bordaDireitaGrossa titcel\">Valor Atual</TH></TR>\n");
        int n = 0;
        foreach (var l in linhas)
        {
            var guia = $"{l.ex}{v.Renavam[^6..]}{++n:D2}";
            sb.Append("<TR>\n");
            sb.Append($"<TD COLSPAN=\"2\" CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina celnlef\"><A HREF=\"emitirguia.asp?guia={guia}\" TARGET=\"_blank\">{E(l.classe)}</A></TD>\n");
            sb.Append($"<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina celncen\">{guia}</TD>\n");
            sb.Append($"<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina celncen\">{E(l.venc)}</TD>\n");
            sb.Append($"<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina celnrig\">{Html.Reais(l.valor)}</TD>\n");
            sb.Append($"<TD CLASS=\"bordaEsquerdaFina bordaAbaixoFina bordaDireitaGrossa celnrig\">{Html.Reais(l.valor)}</TD>\n");
            sb.Append("</TR>\n");
        }
        sb.Append("<TR>\n<TD COLSPAN=\"4\" CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celrig\"><B>Total dos Débitos</B></TD>\n");
        sb.Append($"<TD CLASS=\"bordaAbaixoFina bordaDireitaFina celrig\"><B>R$ {Html.Reais(total)}</B></TD>\n");
        sb.Append($"<TD CLASS=\"bordaAbaixoFina bordaDireitaGrossa celrig\"><B>R$ {Html.Reais(total)}</B></TD>\n</TR>\n");
        return sb.Append("</TABLE>\n</div>\n</div>\n").ToString();
    }

    static string EmNoDia(Dados.Multa m) => $"Em {E(m.Municipio)} no dia {E(m.Data)}";
    static string Infracao(Dados.Multa m) => E($"{m.Infracao} - {m.Descricao}");

    static string Autuacao(Dados.Multa m) =>
        "<TR>\n<TD NOWRAP CLASS=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina celnlef8\">\n" +
        "<TABLE BORDER=\"0\" CELLPADDING=\"0\" CELLSPACING=\"0\" WIDTH=\"100%\">\n" +
        $"<TR>\n<TD NOWRAP\" CLASS=\"celnlef8\">{E(m.Auto)}</TD>\n</TR>\n<TR><TD CLASS=\"celnrig8\">{E(m.Situacao)}</TD></TR>\n</TABLE>\n</TD>\n" +
        "<TD COLSPAN=\"3\" CLASS=\"bordaAbaixoFina bordaDireitaFina celnlef8\">\n<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\n" +
        $"<TR><TD CLASS=\"celnlef8\">{Infracao(m)}</TD></TR>\n<TR><TD CLASS=\"celnlef8\">{EmNoDia(m)}</TD></TR>\n</TABLE>\n</TD>\n" +
        "<TD COLSPAN=\"3\" CLASS=\"bordaAbaixoFina bordaDireitaGrossa celnlef8\">\n<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\n" +
        $"<TR><TD CLASS=\"celnlef8\">{E(m.Local)}</TD></TR>\n<TR><TD CLASS=\"celnlef8\">{E(m.Hora)} - {E(m.OrgaoAutuador)} - Prazo para defesa: {E(m.Vencimento)}</TD></TR>\n</TABLE>\n</TD>\n</TR>\n";

    static string Multa(Dados.Multa m) =>
        "<TR>\n<TD NOWRAP class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina\">\n" +
        "<TABLE BORDER=\"0\" CELLPADDING=\"0\" CELLSPACING=\"0\" WIDTH=\"100%\">\n" +
        $"<TR><TD CLASS=\"celnlef8\">{E(m.Auto)}</TD></TR>\n<TR><TD CLASS=\"celnrig8\">{E(m.Situacao)}</TD></TR>\n</TABLE>\n</TD>\n" +
        "<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaFina\">\n<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\n" +
        $"<TR><TD CLASS=\"celnlef8\">{Infracao(m)}</TD></TR>\n<TR><TD CLASS=\"celnlef8\">{EmNoDia(m)}</TD></TR>\n</TABLE>\n</TD>\n" +
        "<TD COLSPAN=\"3\" class=\"bordaAbaixoFina bordaDireitaGrossa\">\n<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\n" +
        $"<TR><TD CLASS=\"celnlef8\">{E(m.Local)}</TD></TR>\n<TR><TD CLASS=\"celnlef8\">{E(m.Hora)} - {E(m.OrgaoAutuador)} - R$ {Html.Reais(m.Valor)} - Vencimento: {E(m.Vencimento)}</TD></TR>\n</TABLE>\n</TD>\n</TR>\n";

    static string Recurso(Dados.Multa m)
    {
        const string T = "<TABLE BORDER=\"0\" CELLSPACING=\"0\" CELLPADDING=\"0\">\n";
        var processo = $"{m.Data[^4..]}/{m.Auto[^6..]}";
        return "<TR>\n<TD class=\"bordaEsquerdaGrossa bordaAbaixoFina bordaDireitaFina\">\n" + T +
            $"<TR><TD NOWRAP CLASS=\"celnlef8\"><B>RECURSO À JARI</B></TD></TR>\n<TR><TD NOWRAP CLASS=\"celnlef8\">{processo}</TD></TR>\n" +
            $"<TR><TD NOWRAP CLASS=\"celnlef8\">Pagamento suspenso até o julgamento</TD></TR>\n</TABLE>\n</TD>\n" +
            "<TD class=\"bordaAbaixoFina bordaDireitaFina\">\n" + T +
            $"<TR><TD NOWRAP CLASS=\"celnlef8\">{E(m.Auto)}</TD></TR>\n<TR><TD NOWRAP CLASS=\"celnlef8\">{E(m.Data)} {E(m.Hora)}</TD></TR>\n" +
            $"<TR><TD NOWRAP CLASS=\"celnlef8\">R$ {Html.Reais(m.Valor)}</TD></TR>\n</TABLE>\n</TD>\n" +
            "<TD class=\"bordaAbaixoFina bordaDireitaFina\">\n" + T +
            $"<TR><TD NOWRAP CLASS=\"celnlef8\">{Infracao(m)}</TD></TR>\n<TR><TD CLASS=\"celnlef8\">{E(m.Municipio)}</TD></TR>\n" +
            $"<TR><TD CLASS=\"celnlef8\">{E(m.Local)}</TD></TR>\n</TABLE>\n</TD>\n" +
            "<TD class=\"bordaAbaixoFina bordaDireitaGrossa\">\n" + T +
            $"<TR><TD CLASS=\"celnlef8\">EM ANÁLISE</TD></TR>\n<TR><TD CLASS=\"celnlef8\">{E(m.OrgaoAutuador)}</TD></TR>\n" +
            "<TR><TD CLASS=\"celnlef8\">&nbsp;</TD></TR>\n</TABLE>\n</TD>\n</TR>\n";
    }
}
