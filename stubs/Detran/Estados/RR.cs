// Part of the stand-in for the DETRAN services (not the real service): DETRAN/RR's vehicle consult (JSON).
// GET /sistemas.detran.rr.gov.br/consultaveiculo/api/veiculos/{placa}/{renavam} → the vehicle (camelCase);
// GET …/{placa}/{renavam}/debitos → {"debitos": {…}, "multas": {…} | null} in kebab-case, "S"/"N" flags.
// An unknown plate/Renavam pair answers 404.
namespace Detran.Estados;

public static class RR
{
    public const string Host = "sistemas.detran.rr.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/consultaveiculo/api/veiculos/{{placa}}/{{renavam}}", (string placa, string renavam) =>
            Dados.Encontrar("RR", placa, renavam) is { } v ? Results.Json(Veiculo(v)) : NaoEncontrado());
        app.MapGet($"/{Host}/consultaveiculo/api/veiculos/{{placa}}/{{renavam}}/debitos", (string placa, string renavam) =>
            Dados.Encontrar("RR", placa, renavam) is { } v ? Results.Json(Debitos(v)) : NaoEncontrado());
    }

    static IResult NaoEncontrado() => Results.Json(new { mensagem = "Veículo não encontrado." }, statusCode: 404);

    static string R(decimal valor) => "R$ " + Html.Reais(valor);
    static string SN(bool b) => b ? "S" : "N";

    static object Veiculo(Dados.Veiculo v) => new
    {
        placa = v.Placa, renavam = v.Renavam, chassi = v.Chassi, nomeProprietario = v.Proprietario, nomeMunicipio = v.Municipio,
        descricaoMarcaModelo = v.MarcaModelo, anoFabricacao = v.AnoFabricacao.ToString(), anoModelo = v.AnoModelo.ToString(),
        descricaoCombustivel = v.Combustivel, descricaoCategoria = v.Categoria, descricaoCor = v.Cor,
        rouboFurtoSN = SN(v.RouboFurto), descricaoSituacao = v.Situacao,
    };

    static Dictionary<string, object> Valor(IEnumerable<Dados.Debito> debitos, int exercicio) => new()
    {
        ["ano-exercicio"] = exercicio.ToString(), ["data-vencimento"] = debitos.Select(d => d.Vencimento).FirstOrDefault() ?? "",
        ["parcelavel"] = SN(debitos.Any(d => d.Parcela > 0)), ["valor-devido"] = R(debitos.Sum(d => d.Valor)),
        ["valor-lancado"] = R(debitos.Sum(d => d.Valor)), ["valor-pago"] = R(0),
    };

    static object Debitos(Dados.Veiculo v)
    {
        decimal Soma(string tipo) => v.DebitosEmAberto.Where(d => d.Tipo == tipo).Sum(d => d.Valor);
        var exercicios = v.DebitosEmAberto.GroupBy(d => d.Exercicio).OrderBy(g => g.Key).Select(g =>
        {
            var ipva = g.Where(d => d.Tipo == "IPVA").ToList();
            var lic = g.Where(d => d.Tipo is "LICENCIAMENTO" or "TAXA").ToList();
            var seguro = g.Where(d => d.Tipo == "DPVAT").ToList();
            return new Dictionary<string, object>
            {
                ["exercicio"] = g.Key.ToString(), ["ipva"] = Valor(ipva, g.Key), ["licenciamento"] = Valor(lic, g.Key),
                ["seguro-obrigatorio"] = Valor(seguro, g.Key), ["possui-ipva"] = SN(ipva.Count > 0),
                ["possui-licenciamento"] = SN(lic.Count > 0), ["possui-seguro"] = SN(seguro.Count > 0),
                ["total-debitos"] = R(g.Sum(d => d.Valor)),
            };
        }).ToArray();
        var debitos = new Dictionary<string, object>
        {
            ["debito-veiculo-totais"] = new Dictionary<string, string>
            {
                ["ipva"] = R(Soma("IPVA")), ["licenciamento"] = R(Soma("LICENCIAMENTO") + Soma("TAXA")),
                ["seguro-obrigatorio"] = R(Soma("DPVAT")), ["total"] = R(v.DebitosEmAberto.Sum(d => d.Valor)),
            },
            ["exercicio"] = exercicios,
        };
        return new Dictionary<string, object?> { ["debitos"] = debitos, ["multas"] = v.MultasEmAberto.Any() ? Multas(v) : null };
    }

    static Dictionary<string, object?> Multas(Dados.Veiculo v)
    {
        var m = new Dictionary<string, object?>();
        void Grupo(string nome, IEnumerable<Dados.Multa> multas, bool desconto)
        {
            var lista = multas.ToList();
            m[$"qtd-multas-{nome}"] = lista.Count.ToString();
            m[$"valor-total-{nome}"] = R(lista.Sum(x => x.Valor));
            if (desconto) m[$"valor-total-{nome}-desconto"] = R(lista.Sum(x => x.Valor) * 0.8m); // 20% off before the due date
        }
        var abertas = v.MultasEmAberto.ToList();
        Grupo("notificadas", abertas.Where(x => x.Situacao == "AUTUAÇÃO"), true);
        Grupo("nao-vencidas", abertas.Where(x => x.Situacao == "A VENCER"), true);
        Grupo("vencidas", abertas.Where(x => x.Situacao == "VENCIDA"), false);
        Grupo("parceladas", Enumerable.Empty<Dados.Multa>(), false);
        Grupo("sob-judice", abertas.Where(x => x.Situacao == "EM RECURSO"), false);
        m["qtd-total"] = abertas.Count.ToString();
        m["valor-total"] = R(abertas.Sum(x => x.Valor));
        var vencidas = abertas.Where(x => x.Situacao == "VENCIDA").Select(x => new Dictionary<string, string>
        {
            ["auto-infracao"] = x.Auto, ["desc-infracao"] = x.Descricao, ["codigo-infracao"] = x.Infracao,
            ["data-infracao"] = x.Data, ["hora-infracao"] = x.Hora, ["local"] = x.Local, ["municipio-local"] = x.Municipio,
            ["uf-local"] = "RR", ["orgao-autuador"] = x.OrgaoAutuador, ["observacao"] = $"{x.Infracao} - {x.OrgaoAutuador}",
            ["grupo-infracao"] = x.Pontos switch { 3 => "LEVE", 4 => "MÉDIA", 5 => "GRAVE", _ => "GRAVÍSSIMA" },
            ["pontos-infracao"] = x.Pontos.ToString(), ["data-vencimento"] = x.Vencimento, ["valor"] = R(x.Valor),
        }).ToArray();
        m["vencidas"] = vencidas.Length == 0 ? null : new { vencida = vencidas };
        return m;
    }
}
