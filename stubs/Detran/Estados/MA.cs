// Part of the stand-in for the DETRAN services (not the real service): DETRAN/MA's vehicle consult.
// GET /www.detran.ma.gov.br/api/consultaveiculo?placa=&renavam= → JSON shaped like the app's Models.MA.DetranMA;
// a plate/Renavam pair that identifies no vehicle gets 404.
using System.Globalization;

namespace Detran.Estados;

/// <summary>
/// Looks up the vehicle only when plate and Renavam are both non-blank, and serializes it with
/// default System.Text.Json options, so the property names keep their C# casing.
/// </summary>
public static class MA
{
    public const string Host = "www.detran.ma.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/api/consultaveiculo", (string? placa, string? renavam) =>
        {
            var v = string.IsNullOrWhiteSpace(placa) || string.IsNullOrWhiteSpace(renavam) ? null : Dados.Encontrar("MA", placa, renavam);
            if (v == null) return Results.Text("Veículo não encontrado", statusCode: 404);
            var multas = v.MultasEmAberto.ToList();
            return Results.Json(new
            {
                v.Placa, v.Renavam, Marca = v.MarcaModelo, v.Cor, v.Proprietario, v.Municipio,
                Restricoes = v.Restricoes.Count == 0 ? "NADA CONSTA" : string.Join("; ", v.Restricoes.Select(r => r.Descricao)),
                RouboFurto = v.RouboFurto ? "SIM" : "NÃO",
                NumeroDeMultas = multas.Count,
                ValorTotalEmMultas = multas.Sum(m => m.Valor),
                Tributos = v.Debitos.Select(d => new
                {
                    RENAVAM = long.Parse(v.Renavam), EXERCICIO = d.Exercicio, DATA_VENCIMENTO = Data(d.Vencimento),
                    VALOR_TRIBUTO = d.Valor, DESC_TRIBUTO = d.Descricao, SITUACAO = d.Situacao,
                }),
                Multas = multas.Select(m => new
                {
                    Data = Data(m.Data), m.Hora, m.Local, m.Valor, m.Auto, Infracao = $"{m.Infracao} - {m.Descricao}",
                    Orgao_Autuador = m.OrgaoAutuador, m.Situacao, Tipo = Natureza(m.Pontos),
                }),
                Documentos = Array.Empty<object>(),
            }, new System.Text.Json.JsonSerializerOptions());
        });
    }

    static DateTime Data(string ddMMyyyy) => DateTime.ParseExact(ddMMyyyy, "dd/MM/yyyy", CultureInfo.InvariantCulture);

    public static string Natureza(int pontos) => pontos switch { 3 => "LEVE", 4 => "MÉDIA", 5 => "GRAVE", _ => "GRAVÍSSIMA" };
}
