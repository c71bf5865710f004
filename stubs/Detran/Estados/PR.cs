// Part of the stand-in for the DETRAN services (not the real service): DETRAN/PR's mobile app REST services (GeneXus,
// JSON, /mobile.grupoabl.com.br/DetranMobilePr/rest/…?fmt=json): device registration; the vehicle lookup by Renavam
// (OutAchou false with its message when unknown); the vehicle, licensing debts, fines and IPVA of a Renavam; the
// session clean-up. Names as the app's Models.PR read them.
using System.Text.Json;

namespace Detran.Estados;

public static class PR
{
    public const string Host = "mobile.grupoabl.com.br";
    const string Rest = $"/{Host}/DetranMobilePr/rest/";
    static readonly JsonSerializerOptions Json = new();

    public static void Mapear(WebApplication app)
    {
        app.MapPost(Rest + "NotificationsRegistrationHandler", async (HttpContext ctx) =>
            Texto(await ctx.Request.ReadFromJsonAsync<JsonElement>(), "DeviceId") is { Length: > 0 } ? Results.Json(new { }, Json) : Results.BadRequest());
        app.MapPost(Rest + "prcMobile_ExtratoDebitosVeiculo", async (HttpContext ctx) =>
        {
            var v = Dados.PorRenavam("PR", Texto(await ctx.Request.ReadFromJsonAsync<JsonElement>(), "InRenavam"));
            return Results.Json(new { OutAchou = v != null, OutMensagem = v == null ? "Veículo não encontrado para o RENAVAM informado." : "" }, Json);
        });
        app.MapGet(Rest + "sdVeiculoExtrato_Level_Detail", (string In_renavan) => Responder(In_renavan, v => new
        {
            Placa = $"{v.Placa[..3]}-{v.Placa[3..]}", v.Renavam, ChassiStl = v.Chassi, Modelo = v.MarcaModelo, AnomodeloStc = v.AnoFabricacaoModelo, v.Situacao
        }));
        app.MapGet(Rest + "sdExtratosDebitosDetalhe_Level_Detail", (string Nrenavan) =>
            Responder(Nrenavan, v => Crlv(v.DebitosEmAberto.Where(d => d.Tipo != "IPVA"))));
        app.MapGet(Rest + "sdExtratoIpva_Level_Detail", (string Nrenavan) =>
            Responder(Nrenavan, v => Crlv(v.DebitosEmAberto.Where(d => d.Tipo == "IPVA"))));
        app.MapGet(Rest + "sdExtratoInfracoes_Level_Detail", (string Nrenavan) => Responder(Nrenavan, v =>
        {
            var autuacoes = v.MultasEmAberto.Where(m => m.Situacao == "AUTUAÇÃO").ToList();
            var multas = v.MultasEmAberto.Where(m => m.Situacao != "AUTUAÇÃO").ToList();
            return new
            {
                Sdtveiculocompleto = new
                {
                    SdtDetranConsultarVeiculo = new
                    {
                        nomeProprietario = v.Proprietario, municipioEmplacamento = v.Municipio, tipoCombustivel = v.Combustivel, categoria = v.Categoria, cor = v.Cor
                    },
                    SdtDetranListarDebitosVeiculoNew = new
                    {
                        Autuacoes = autuacoes.Select(Infracao), Multas = multas.Select(Infracao),
                        TotalAUTUACOES = Reais(autuacoes.Sum(m => m.Valor)), TotalMULTAS = Reais(multas.Sum(m => m.Valor))
                    }
                }
            };
        }));
        app.MapGet(Rest + "prcMobile_LimparRegistroSessao", () => Results.Json(new { }, Json));
    }

    static string? Texto(JsonElement json, string nome) =>
        json.ValueKind == JsonValueKind.Object && json.TryGetProperty(nome, out var valor) && valor.ValueKind == JsonValueKind.String ? valor.GetString() : null;

    static string Reais(decimal valor) => "R$ " + Html.Reais(valor);

    // Unknown Renavam: GeneXus' not-found answer.
    static IResult Responder(string renavam, Func<Dados.Veiculo, object> corpo) => Dados.PorRenavam("PR", renavam) is { } v
        ? Results.Json(corpo(v), Json)
        : Results.Json(new { error = new { code = "404", message = "Registro não encontrado." } }, Json, statusCode: 404);

    static object Crlv(IEnumerable<Dados.Debito> debitos) => new
    {
        SdtDetranCrlv = debitos.Select(d => new { DescrConvenio = d.Descricao, DataVecto = d.Vencimento, ValorConvenio = Reais(d.Valor) }),
        Total = Reais(debitos.Sum(d => d.Valor))
    };

    static object Infracao(Dados.Multa m) => new
    {
        DescrInfracao = $"{m.Infracao} - {m.Descricao}", DataAutuacao = $"{m.Data} {m.Hora}", LocalAutuacao = $"{m.Local} - {m.Municipio}",
        NumAutoInfracao = m.Auto, DescrSituacaoAuto = m.Situacao, Valor = Reais(m.Valor)
    };
}
