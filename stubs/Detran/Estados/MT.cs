// Part of the stand-in for the DETRAN services (not the real service): DETRAN/MT's vehicle consult.
// GET /internet.detrannet.mt.gov.br/ConsultaVeiculo/api/veiculo?placa=&renavam= → JSON with the names of the app's
// Models.MT.Detran (restrictions null when none; debts summed per kind); an unknown plate/Renavam pair gets 404.
namespace Detran.Estados;

/// <summary>
/// Fine totals are split by whether the issuing body's name contains DETRAN, DNIT, PREFEITURA or
/// SINFRA, ignoring case, and any other body counts under Renainf, so a name containing two of
/// these words counts in both sums.
/// </summary>
public static class MT
{
    public const string Host = "internet.detrannet.mt.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/ConsultaVeiculo/api/veiculo", (string? placa, string? renavam) =>
        {
            var v = string.IsNullOrWhiteSpace(placa) || string.IsNullOrWhiteSpace(renavam) ? null : Dados.Encontrar("MT", placa, renavam);
            if (v == null) return Results.Text("Veículo não encontrado", statusCode: 404);
            string? Restricao(string tipo) =>
                v.Restricoes.Any(r => r.Tipo == tipo) ? string.Join("; ", v.Restricoes.Where(r => r.Tipo == tipo).Select(r => r.Descricao)) : null;
            decimal Multas(Func<string, bool> orgao) => v.MultasEmAberto.Where(m => orgao(m.OrgaoAutuador)).Sum(m => m.Valor);
            decimal Debitos(Func<string, bool> tipo) => v.DebitosEmAberto.Where(d => tipo(d.Tipo)).Sum(d => d.Valor);
            bool De(string o, string nome) => o.Contains(nome, StringComparison.OrdinalIgnoreCase);
            return Results.Json(new
            {
                v.Placa, v.Renavam, v.Chassi, Marca = v.MarcaModelo, AnoFabricacao = v.AnoFabricacao.ToString(), AnoModelo = v.AnoModelo.ToString(),
                NomeProprietario = v.Proprietario, CidadeEmplacamento = v.Municipio, AnoLicenciamento = v.LicenciadoAte.ToString(),
                RoboFurto = v.RouboFurto ? "SIM" : "NÃO", Apreendido = v.Situacao.Contains("APREENDIDO") ? "SIM" : "NÃO", StatusVeiculo = v.Situacao,
                RestricaoAdministrativa = Restricao("ADMINISTRATIVA"), RestricaoFinanceira = Restricao("FINANCEIRA"),
                RestricaoJudicial = Restricao("JUDICIAL"), RestricaoTributaria = Restricao("TRIBUTARIA"),
                ValorDebitosAutuacaoDetran = Multas(o => De(o, "DETRAN")),
                ValorDebitosAutuacaoDnit = Multas(o => De(o, "DNIT")),
                ValorDebitosAutuacaoMunicipios = Multas(o => De(o, "PREFEITURA")),
                ValorDebitosAutuacaoSinfra = Multas(o => De(o, "SINFRA")),
                ValorDebitosAutuacaoRenainf = Multas(o => !new[] { "DETRAN", "DNIT", "PREFEITURA", "SINFRA" }.Any(n => De(o, n))),
                ValorDebitosDpvat = Debitos(t => t == "DPVAT"),
                ValorDebitosLicenciamento = Debitos(t => t == "LICENCIAMENTO"),
                ValorOutrosDebitos = Debitos(t => t is not ("DPVAT" or "LICENCIAMENTO")),
            }, new System.Text.Json.JsonSerializerOptions());
        });
    }
}
