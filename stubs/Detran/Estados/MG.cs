// Part of the stand-in for the DETRAN services (not the real service): DETRAN/MG's app API and payments consult.
// mgapp.detran.mg.gov.br/api/veiculo/{consulta?placa&chassi|renavam, impedimentos?placa, autuacoes|multas?placa&chassi&sequencial}
// answer JSON in the envelope {codigoMensagem, mensagem, objeto, dataServidor}; a refusal is objeto.flag_erro = 1 with
// mensagem / mensagem_tela. www.detran.mg.gov.br/veiculos/situacao-do-veiculo/pagamentos?renavam → {seguroPago,
// seguroAnteriorPago, pagamentos[]} ("-" = no such installment, a trailing "Q" = paid); unknown Renavam: 404.
namespace Detran.Estados;

/// <summary>
/// Every app endpoint wraps its dictionary in the same success envelope with codigoMensagem 0, so a
/// refusal shows only as flag_erro 1 inside objeto. The consulta route searches by chassi whenever
/// that parameter is present, even if blank, and otherwise by Renavam. The autuacoes and multas
/// routes share Detalhe, which needs a vehicle found for plate and chassi plus a non-blank chassi,
/// and returns the open fine at the 1-based sequencial. The pagamentos route lists, newest first,
/// each exercise with a non-DPVAT debt plus the licensed-until year; Pagamento fills each
/// installment's date, status and value, with "-" where there is none.
/// </summary>
public static class MG
{
    public const string Host = "mgapp.detran.mg.gov.br", HostPagamentos = "www.detran.mg.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/api/veiculo/consulta", (string? placa, string? chassi, string? renavam) =>
        {
            var porChassi = chassi != null;
            var v = string.IsNullOrWhiteSpace(porChassi ? chassi : renavam) ? null
                : porChassi ? Dados.Encontrar("MG", placa, chassi: chassi) : Dados.Encontrar("MG", placa, renavam);
            return Envelope(v == null
                ? Erro($"Veículo não encontrado. Confira a placa e o {(porChassi ? "chassi" : "Renavam")} informados.")
                : Veiculo(v));
        });
        app.MapGet($"/{Host}/api/veiculo/impedimentos", (string? placa) =>
            Envelope(Dados.PorPlaca("MG", placa) is { } v ? Impedimentos(v) : Erro("PLACA NÃO ENCONTRADA")));
        app.MapGet($"/{Host}/api/veiculo/autuacoes", (string? placa, string? chassi, int sequencial) =>
            Detalhe(placa, chassi, sequencial, v => v.MultasEmAberto.Where(m => m.Situacao == "AUTUAÇÃO"), Autuacao));
        app.MapGet($"/{Host}/api/veiculo/multas", (string? placa, string? chassi, int sequencial) =>
            Detalhe(placa, chassi, sequencial, v => v.MultasEmAberto.Where(m => m.Situacao != "AUTUAÇÃO"), Multa));
        app.MapGet($"/{HostPagamentos}/veiculos/situacao-do-veiculo/pagamentos", (string? renavam) =>
            Dados.PorRenavam("MG", renavam) is { } v ? Results.Json(Pagamentos(v)) : Results.NotFound());
    }

    static IResult Envelope(Dictionary<string, object?> objeto) => Results.Json(new
    {
        codigoMensagem = 0, mensagem = "OK", objeto, dataServidor = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"),
    });

    static Dictionary<string, object?> Erro(string mensagem) =>
        new() { ["flag_erro"] = 1, ["mensagem"] = mensagem, ["mensagem_tela"] = mensagem };

    static string R(decimal valor) => "R$ " + Html.Reais(valor);
    static int Orgao(string nome) => 100000 + (int)(nome.Aggregate(17u, (h, c) => h * 31 + c) % 900000);

    static Dictionary<string, object?> Veiculo(Dados.Veiculo v)
    {
        var ipva = v.DebitosEmAberto.Where(d => d.Tipo == "IPVA").ToList();
        var lic = v.DebitosEmAberto.FirstOrDefault(d => d.Tipo == "LICENCIAMENTO");
        var multas = v.MultasEmAberto.Where(m => m.Situacao != "AUTUAÇÃO").ToList();
        object Ocorrencias(IEnumerable<Dados.Multa> ms) => new { ocorrencias = ms.Select(m => new { ait = m.Auto, orgao = m.OrgaoAutuador }) };
        return new()
        {
            ["flag_erro"] = 0, ["mensagem"] = "", ["placa"] = v.Placa, ["placa_anterior"] = v.PlacaAnterior, ["renavam"] = v.Renavam,
            ["chassi"] = v.Chassi, ["ano_fabricacao"] = v.AnoFabricacao, ["ano_modelo"] = v.AnoModelo, ["marca_modelo"] = v.MarcaModelo,
            ["cor"] = v.Cor, ["especie_tipo"] = $"{v.Especie}/{v.Tipo}", ["municipio"] = v.Municipio, ["municipio_anterior"] = "",
            ["data_licenciamento"] = v.LicenciadoAte.ToString(),
            ["situacao_licenciamento"] = lic == null ? "EM DIA" : $"PENDENTE - EXERCÍCIO {lic.Exercicio}",
            ["mensagem_multas"] = multas.Count == 0 ? "NÃO HÁ MULTAS EM ABERTO" : $"EXISTEM {multas.Count} MULTA(S) EM ABERTO",
            ["ano_ipva"] = ipva.Count == 0 ? v.LicenciadoAte : ipva.Max(d => d.Exercicio), ["valor_ipva"] = R(ipva.Sum(d => d.Valor)),
            ["mensagem_ipva"] = ipva.Count == 0 ? "NÃO HÁ IPVA EM ABERTO" : "IPVA EM ABERTO",
            ["autuacoes_outros_orgaos"] = Ocorrencias(v.MultasEmAberto.Where(m => m.Situacao == "AUTUAÇÃO")),
            ["multas_outros_orgaos"] = Ocorrencias(multas), ["mensagem_tela"] = "",
        };
    }

    static Dictionary<string, object?> Impedimentos(Dados.Veiculo v)
    {
        var imp = v.Restricoes.Where(r => r.Tipo != "FINANCEIRA").Select(r => r.Descricao).DefaultIfEmpty("NADA CONSTA").Concat(Enumerable.Repeat("", 4)).ToList();
        var res = v.Restricoes.Where(r => r.Tipo == "FINANCEIRA").Select(r => r.Descricao).DefaultIfEmpty("NADA CONSTA").Concat(Enumerable.Repeat("", 2)).ToList();
        return new()
        {
            ["flag_erro"] = 0, ["mensagem"] = "", ["placa"] = v.Placa, ["msg_impedimento1"] = imp[0], ["msg_impedimento2"] = imp[1],
            ["msg_impedimento3"] = imp[2], ["msg_impedimento4"] = imp[3], ["msg_restricao1"] = res[0], ["msg_restricao2"] = res[1],
            ["mensagem_restricao_venda"] = string.Join("; ", v.Restricoes.Where(r => r.Tipo is "FINANCEIRA" or "JUDICIAL").Select(r => r.Descricao)),
        };
    }

    // One infraction per call: the sequencial-th of the list, with the list's size.
    static IResult Detalhe(string? placa, string? chassi, int sequencial, Func<Dados.Veiculo, IEnumerable<Dados.Multa>> lista,
        Func<Dados.Multa, int, int, Dados.Veiculo, Dictionary<string, object?>> detalhe)
    {
        var v = Dados.Encontrar("MG", placa, chassi: chassi);
        var ms = v == null || string.IsNullOrWhiteSpace(chassi) ? new List<Dados.Multa>() : lista(v).ToList();
        return Envelope(sequencial < 1 || sequencial > ms.Count
            ? Erro("NÃO HÁ INFRAÇÕES PARA O SEQUENCIAL INFORMADO") : detalhe(ms[sequencial - 1], sequencial, ms.Count, v!));
    }

    static Dictionary<string, object?> Infracao(Dados.Multa m, int sequencial, Dados.Veiculo v) => new()
    {
        ["flag_erro"] = 0, ["mensagem"] = "", ["sequencial"] = sequencial, ["orgao_autuador"] = Orgao(m.OrgaoAutuador),
        ["chassi"] = v.Chassi, ["marca"] = v.MarcaModelo, ["codigo"] = m.Infracao, ["data"] = m.Data, ["hora"] = m.Hora,
        ["descricao_infracao"] = m.Descricao, ["endereco"] = m.Local, ["municipio"] = m.Municipio, ["data_inclusao_infracao"] = m.Data,
        ["numero_processamento"] = $"{m.Data[^4..]}{m.Auto[^6..]}", ["mensagem_tela"] = "",
    };

    static Dictionary<string, object?> Autuacao(Dados.Multa m, int sequencial, int total, Dados.Veiculo v)
    {
        var o = Infracao(m, sequencial, v);
        o["placa"] = v.Placa; o["quantidade_total_autuacao"] = total; o["numero_serie_ait"] = m.Auto;
        o["descricao_situacao"] = $"AUTUAÇÃO - DEFESA PRÉVIA ATÉ {m.Vencimento}";
        return o;
    }

    static Dictionary<string, object?> Multa(Dados.Multa m, int sequencial, int total, Dados.Veiculo v)
    {
        var o = Infracao(m, sequencial, v);
        o["quantidade_total_multas"] = total; o["numero_ait_renainf"] = m.Auto; o["valor"] = R(m.Valor);
        o["descricao_situacao"] = m.Situacao == "EM RECURSO" ? "EM RECURSO" : "A PAGAR";
        o["codigo_infracao"] = int.Parse(m.Infracao.Split('-')[0]);
        return o;
    }

    static object Pagamentos(Dados.Veiculo v)
    {
        var exercicios = v.Debitos.Where(d => d.Tipo != "DPVAT").Select(d => d.Exercicio).Append(v.LicenciadoAte).Distinct().OrderDescending().ToList();
        var dpvat = v.DebitosEmAberto.Where(d => d.Tipo == "DPVAT").ToList();
        return new
        {
            seguroPago = dpvat.Any(d => d.Exercicio >= exercicios[0]) ? "NÃO" : "SIM",
            seguroAnteriorPago = dpvat.Any(d => d.Exercicio < exercicios[0]) ? "NÃO" : "SIM",
            pagamentos = exercicios.Select(e => Pagamento(v, e)),
        };
    }

    static Dictionary<string, string> Pagamento(Dados.Veiculo v, int exercicio)
    {
        var doAno = v.Debitos.Where(d => d.Exercicio == exercicio && d.Tipo != "DPVAT").ToList();
        var p = new Dictionary<string, string>
        {
            ["exercicio"] = exercicio.ToString(),
            ["situacao"] = doAno.Count == 0 && exercicio > v.LicenciadoAte ? "INEXISTENTE" : doAno.Any(d => d.EmAberto) ? "EM ABERTO" : "QUITADO",
        };
        void Parcela(string data, string situacao, string valor, List<Dados.Debito> ds)
        {
            var pago = ds.All(d => !d.EmAberto);
            p[data] = ds.Count == 0 ? "-" : ds[0].Vencimento;
            p[situacao] = ds.Count == 0 ? "-" : pago ? "PAGO" : "EM ABERTO";
            p[valor] = ds.Count == 0 ? "-" : R(ds.Sum(d => d.Valor)) + (pago ? "Q" : "");
        }
        var taxa = doAno.Where(d => d.Tipo is "LICENCIAMENTO" or "TAXA").ToList();
        Parcela("dataVencimentoTaxaLic", "situacaoTaxaLic", "taxaLic", taxa);
        if (taxa.Count == 0) // licensed already or not yet charged: nothing to pay
            (p["situacaoTaxaLic"], p["taxaLic"]) = (exercicio <= v.LicenciadoAte ? "PAGO" : "NÃO LANÇADA", R(0) + "Q");
        Parcela("dataVencimentoParcelaUnica", "situacaoParcelaUnica", "parcelaUnica", doAno.Where(d => d.Tipo == "IPVA" && d.Parcela == 0).ToList());
        for (int i = 1; i <= 3; i++)
            Parcela($"dataVencimentoP{i}", $"situacaoParcela{i}", $"parcela{i}", doAno.Where(d => d.Tipo == "IPVA" && d.Parcela == i).ToList());
        return p;
    }
}
