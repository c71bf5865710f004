// Part of the stand-in for the DETRAN services (not the real service): DETRAN/RS's vehicle consult.
// GET /pcsdetran.rs.gov.br/consultaveiculo/api/veiculo?placa=&renavam= → JSON of the app's Models.RS.DetranRS
// (licenciamento and IPVA history by Renavam, autos de infração by plate). Errors, each in the part that finds it:
// a plate and a Renavam of two different vehicles → ErroControle; unknown Renavam → Licenciamento.MensagemErro;
// unknown plate → AutoInfracao.msg.
using System.Globalization;

namespace Detran.Estados;

public static class RS
{
    public const string Host = "pcsdetran.rs.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/consultaveiculo/api/veiculo", (string? placa, string? renavam) =>
        {
            var opcoes = new System.Text.Json.JsonSerializerOptions();
            Dados.Veiculo? porRenavam = Dados.PorRenavam("RS", renavam), v = Dados.PorPlaca("RS", placa);
            if (porRenavam != null && v != null && porRenavam != v)
                return Results.Json(new { ErroControle = "PLACA E RENAVAM INFORMADOS NÃO PERTENCEM AO MESMO VEÍCULO." }, opcoes);
            if (porRenavam == null || v == null)
                return Results.Json(new
                {
                    Licenciamento = porRenavam == null ? new { MensagemErro = "RENAVAM NÃO CADASTRADO NO DETRAN/RS." } : null,
                    AutoInfracao = v == null ? new { placa, msg = "PLACA NÃO CADASTRADA NO DETRAN/RS." } : null,
                }, opcoes);

            var ren = long.Parse(v.Renavam);
            var lic = v.DebitosEmAberto.FirstOrDefault(d => d.Tipo == "LICENCIAMENTO");
            var ipva = v.Debitos.Where(d => d.Tipo == "IPVA").GroupBy(d => d.Exercicio).OrderByDescending(g => g.Key).Select(g => (object)new
            {
                exerc = g.Key, sit = g.Any(d => d.EmAberto) ? "EM ABERTO" : "PAGO", dtVencto = g.Min(d => Data(d.Vencimento)),
                aliq = 3, vlrOrigIpva = g.Sum(d => d.Valor),
                debitos = g.Where(d => d.EmAberto).Select(d => new
                {
                    vlrOrig = d.Valor, percDBM = 0, percDBC = 0, percDFA = 0, vlrDBM = 0, vlrDBC = 0, vlrDFA = 0m, vlrJuros = 0, vlrMulta = 0,
                    vlrTot = d.Valor, dtLimPagto = Data(d.Vencimento), tex = d.Descricao,
                }),
            }).ToList();
            if (!v.Debitos.Any(d => d.Tipo == "IPVA" && d.Exercicio == DateTime.Today.Year))
                ipva.Insert(0, new { exerc = DateTime.Today.Year, sit = "NADA CONSTA" }); // no IPVA due: no date, rate nor value
            return Results.Json(new
            {
                Licenciamento = new
                {
                    ExercicioUltLic = v.LicenciadoAte, DataUltLic = v.LicenciadoAte * 10000 + 331, ValidadeUltLic = (v.LicenciadoAte + 1) * 10000 + 430,
                    Taxa = lic?.Valor ?? 0,
                    MensagemExercicio = lic != null ? $"LICENCIAMENTO {lic.Exercicio} EM ABERTO: PAGAMENTO ATÉ {lic.Vencimento}"
                                                    : $"VEÍCULO LICENCIADO. PRÓXIMO LICENCIAMENTO ATÉ 30/04/{v.LicenciadoAte + 1}",
                    MensagemErro = (string?)null,
                    ExercicioReferencia = lic?.Exercicio ?? v.LicenciadoAte + 1,
                    DPVATs = v.Debitos.Where(d => d.Tipo == "DPVAT").Select(d => new { d.Exercicio, Mensagem = d.Situacao, d.Valor }),
                    MensagensVeiculo = v.Restricoes.Select(r => r.Descricao),
                },
                Veiculo = new { marca = v.MarcaModelo, anoFab = v.AnoFabricacao, anoMod = v.AnoModelo, munEmplac = v.Municipio, placa = v.Placa, ren },
                Historico = new { ren, placa = v.Placa, indDat = "N", exercicios = ipva },
                AutoInfracao = new
                {
                    placa = v.Placa,
                    listaAuto = new
                    {
                        lista = v.MultasEmAberto.Select(m => new
                        {
                            orgaoFiscaliz = m.OrgaoAutuador, serie = m.Auto, data = m.Data, hora = m.Hora, codInfr = m.Infracao, descrInfr = m.Descricao,
                            local = m.Local, situacao = Situacoes.GetValueOrDefault(m.Situacao, m.Situacao), valor = "R$ " + Html.Reais(m.Valor),
                        }),
                    },
                    msg = (string?)null,
                },
                ErroControle = (string?)null,
            }, opcoes);
        });
    }

    static readonly Dictionary<string, string> Situacoes = new()
    {
        ["VENCIDA"] = "Vencida", ["A VENCER"] = "A vencer", ["AUTUAÇÃO"] = "Em prazo de defesa", ["EM RECURSO"] = "Em recurso",
    };

    static DateTime Data(string ddMMyyyy) => DateTime.ParseExact(ddMMyyyy, "dd/MM/yyyy", CultureInfo.InvariantCulture);
}
