// Part of the stand-in for the DETRAN services (not the real service): DETRAN/PE's WCF JSON vehicle consult.
// GET /online7.detran.pe.gov.br/WCFJsonVeiculo/JsonVeiculo.svc/ConsultaVeiculoDados/{PLACA}/PE →
// {"ConsultaVeiculoDadosResult":[{…}]} as the app's Models.PE.Detran reads it (WCF dates "/Date(ms-0300)/");
// an unknown plate gets the item with only MensagemErro.
using System.Globalization;

namespace Detran.Estados;

/// <summary>
/// Looks up the plate only when the state segment is PE in any letter case, otherwise returning the
/// error item, and always answers 200 with a one-item array. Open non-TAXA debts form the
/// LICENCIAMENTO group, with parcel 0 shown as 99, TAXA debts form TAXAS DETRAN, and open fines
/// form MULTAS; both totals carry the same sum of every open debt and fine.
/// </summary>
public static class PE
{
    public const string Host = "online7.detran.pe.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/WCFJsonVeiculo/JsonVeiculo.svc/ConsultaVeiculoDados/{{placa}}/{{uf}}", (string placa, string uf) =>
        {
            var v = uf.ToUpperInvariant() == "PE" ? Dados.PorPlaca("PE", placa) : null;
            return Results.Json(new { ConsultaVeiculoDadosResult = new[] { v == null ? Erro() : Veiculo(v) } },
                new System.Text.Json.JsonSerializerOptions());
        });
    }

    static object Erro() => new Dictionary<string, object?>
    {
        ["MensagemErro"] = "Veículo não encontrado na base de dados do DETRAN-PE.", ["oDebitos"] = null, ["oTotais"] = null,
    };

    static string Data(string ddMMyyyy) =>
        $"/Date({new DateTimeOffset(DateTime.ParseExact(ddMMyyyy, "dd/MM/yyyy", CultureInfo.InvariantCulture), TimeSpan.FromHours(-3)).ToUnixTimeMilliseconds()}-0300)/";

    static object Debito(string grupo, string exercicio, string tipo, string parcela, string? vencimento, decimal valor, string? multa = null) => new
    {
        GrupoDebito = grupo, Exercicio = exercicio, TipoDebito = tipo, Parcela = parcela,
        DataVencimento = vencimento == null ? null : Data(vencimento), ValorReal = Html.Reais(valor), Multa = multa,
    };

    static object Veiculo(Dados.Veiculo v)
    {
        var licenciamento = v.DebitosEmAberto.Where(d => d.Tipo != "TAXA").Select(d => Debito("LICENCIAMENTO", d.Exercicio.ToString(),
            d.Tipo switch { "IPVA" => "IPVA", "DPVAT" => "SEGURO DPVAT", _ => "TAXA DE LICENCIAMENTO" }, d.Parcela == 0 ? "99" : d.Parcela.ToString(),
            d.Vencimento, d.Valor)).ToList();
        var taxas = v.DebitosEmAberto.Where(d => d.Tipo == "TAXA").Select(d => Debito("TAXAS DETRAN", d.Exercicio.ToString(), d.Descricao, "0", d.Vencimento, d.Valor));
        var multas = v.MultasEmAberto.Select(m => Debito("MULTAS", m.Data[^4..], "MULTA", "0", m.Vencimento, m.Valor,
            $"Lote:{m.Data[^4..]}{m.Auto[^4..]} Ag.Autuador:{m.OrgaoAutuador} Serie:{m.Auto[..1]} Auto:{m.Auto} " +
            $"Infracao:{m.Infracao} - {m.Descricao} Data:{m.Data} {m.Hora} Local:{m.Local} - {m.Municipio}")).ToList();
        // The service always lists the licensing and fines groups: an empty one is a single "0,00" item.
        if (licenciamento.Count == 0) licenciamento.Add(Debito("LICENCIAMENTO", "", "LICENCIAMENTO", "0", null, 0));
        if (multas.Count == 0) multas.Add(Debito("MULTAS", "", "MULTA", "0", null, 0));
        var restricoes = v.Restricoes.Select(r => r.Descricao).Concat(Enumerable.Repeat("", 4)).ToList();
        var total = Html.Reais(v.DebitosEmAberto.Sum(d => d.Valor) + v.MultasEmAberto.Sum(m => m.Valor));
        return new Dictionary<string, object?>
        {
            ["sChassi"] = v.Chassi, ["sMarcaVeiculo"] = v.MarcaModelo, ["sAnoFabricacao"] = v.AnoFabricacao.ToString(),
            ["sAnoModelo"] = v.AnoModelo.ToString(), ["sCombustivel"] = v.Combustivel, ["sCategoriaVeiculo"] = v.Categoria,
            ["sCapPassag"] = v.Lugares.ToString(), ["sCorVeiculo"] = v.Cor, ["sSituacao"] = v.Situacao,
            ["Pendente766"] = v.Restricoes.Any(r => r.Tipo == "ROUBO/FURTO") ? "VEÍCULO COM ALERTA DE ROUBO/FURTO" : "",
            ["sNomeRestr1"] = restricoes[0], ["sNomeRestr2"] = restricoes[1], ["sNomeRestr3"] = restricoes[2], ["sNomeRestr4"] = restricoes[3],
            ["MensagemErro"] = null,
            ["oTotais"] = new { TotalParcelado = total, TotalUnica = total },
            ["oDebitos"] = licenciamento.Concat(taxas).Concat(multas),
        };
    }
}
