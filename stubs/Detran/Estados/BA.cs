// Part of the stand-in for the DETRAN services (not the real service): DETRAN/BA's JSON API that the maker's library
// Veiculos.BA.Services calls. GET situação by plate; licenciamento, gravame and multas by Renavam. Success = array of
// sections {nome, componentes:[{valor:[[{chave, valor}]]}]}; an unknown plate/Renavam (or no gravame) = 404 {"mensagem"}.
namespace Detran.Estados;

public static class BA
{
    public const string Host = "api.detran.ba.gov.br";

    public static void Mapear(WebApplication app)
    {
        app.MapGet($"/{Host}/veiculo/situacao/{{placa}}", (string placa) =>
            Responder(Dados.PorPlaca("BA", placa), "Veículo não encontrado para a placa informada.", v => new[]
            {
                Secao("Situação do Veículo", Linha(("Placa", v.Placa), ("Chassi", v.Chassi), ("Cor", v.Cor),
                    ("Ano Fabricação/Modelo", v.AnoFabricacaoModelo), ("Combustível", v.Combustivel), ("Espécie", v.Especie),
                    ("Tipo", v.Tipo), ("Categoria", v.Categoria), ("Município", v.Municipio), ("Situação", v.Situacao),
                    ("Roubo/Furto", v.RouboFurto ? "SIM" : "NÃO"))),
                Secao("Restrições", v.Restricoes.Select(r => Linha(("Tipo", r.Tipo), ("Descrição", r.Descricao))).ToArray()),
            }));

        app.MapGet($"/{Host}/veiculo/{{renavam}}/licenciamento", (string renavam) =>
            Responder(Dados.PorRenavam("BA", renavam), "Renavam não encontrado.", v => new[]
            {
                Secao("Licenciamento", Linha(("Renavam", v.Renavam), ("Proprietário", v.Proprietario),
                    ("Licenciado até", v.LicenciadoAte.ToString()), ("Situação", v.DebitosEmAberto.Any() ? "PENDENTE" : "EM DIA"))),
                Secao("Débitos", v.DebitosEmAberto.Select(d => Linha(("Débito", d.Descricao), ("Vencimento", d.Vencimento),
                    ("Valor", "R$ " + Html.Reais(d.Valor)))).ToArray()),
            }));

        app.MapGet($"/{Host}/veiculo/{{renavam}}/gravame", (string renavam) =>
        {
            var v = Dados.PorRenavam("BA", renavam);
            var gravames = v?.Restricoes.Where(r => r.Tipo == "FINANCEIRA").ToList();
            return Responder(gravames?.Count > 0 ? v : null, v == null ? "Renavam não encontrado." : "Nenhum gravame ativo para o veículo.",
                _ => new[] { Secao("Gravame", gravames!.Select(r => Linha(("Ocorrência", r.Descricao), ("Situação", "ATIVO"))).ToArray()) });
        });

        app.MapGet($"/{Host}/veiculo/{{renavam}}/multas", (string renavam) =>
            Responder(Dados.PorRenavam("BA", renavam), "Renavam não encontrado.", v => new[]
            {
                Secao("Dados do Veículo", Linha(("Placa", v.Placa), ("Renavam", v.Renavam), ("Modelo", v.MarcaModelo))),
                Secao("Multas", v.MultasEmAberto.Select(m => Linha(("Auto", m.Auto), ("Infração", $"{m.Infracao} - {m.Descricao}"),
                    ("Data", $"{m.Data} {m.Hora}"), ("Local", $"{m.Local} - {m.Municipio}"), ("Órgão Autuador", m.OrgaoAutuador),
                    ("Situação", m.Situacao), ("Vencimento", m.Vencimento), ("Valor", "R$ " + Html.Reais(m.Valor)))).ToArray()),
            }));
    }

    static IResult Responder(Dados.Veiculo? v, string mensagem, Func<Dados.Veiculo, object[]> secoes) =>
        v == null ? Results.Json(new { mensagem }, statusCode: 404) : Results.Json(secoes(v));

    static object Secao(string nome, params object[][] linhas) => new { nome, componentes = new[] { new { valor = linhas } } };

    static object[] Linha(params (string chave, string valor)[] itens) => itens.Select(i => (object)new { i.chave, i.valor }).ToArray();
}
