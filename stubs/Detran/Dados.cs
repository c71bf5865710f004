// Part of the stand-in for the DETRAN services (not the real service): the vehicles every state route renders
// from, read once from veiculos.json (beside the assembly). Generic fields only; each state's route turns
// them into that state's format.
using System.Text.Json;

namespace Detran;

public static class Dados
{
    public const string Arquivo = "veiculos.json";

    public sealed class Veiculo
    {
        public string Uf { get; init; } = "";
        public string Placa { get; init; } = "";
        public string PlacaAnterior { get; init; } = "";
        public string Renavam { get; init; } = "";
        public string Chassi { get; init; } = "";
        public string Motor { get; init; } = "";
        public string MarcaModelo { get; init; } = "";
        public string Cor { get; init; } = "";
        public int AnoFabricacao { get; init; }
        public int AnoModelo { get; init; }
        public string Municipio { get; init; } = "";
        public string Proprietario { get; init; } = "";
        public string ProprietarioAnterior { get; init; } = "";
        public string DataAquisicao { get; init; } = "";     // dd/MM/yyyy
        public string Combustivel { get; init; } = "";
        public string Categoria { get; init; } = "";
        public string Especie { get; init; } = "";
        public string Tipo { get; init; } = "";
        public string Carroceria { get; init; } = "NAO APLICAVEL";
        public int Lugares { get; init; }
        public string Nacionalidade { get; init; } = "NACIONAL";
        public string Situacao { get; init; } = "";
        public int LicenciadoAte { get; init; }               // last exercise licensed
        public string CodigoSeguranca { get; init; } = "";    // SE only
        public List<Restricao> Restricoes { get; init; } = new();
        public List<Debito> Debitos { get; init; } = new();
        public List<Multa> Multas { get; init; } = new();

        public IEnumerable<Debito> DebitosEmAberto => Debitos.Where(d => d.EmAberto);
        public IEnumerable<Multa> MultasEmAberto => Multas.Where(m => m.EmAberto);
        public bool RouboFurto => Restricoes.Any(r => r.Tipo == "ROUBO/FURTO");
        public string AnoFabricacaoModelo => $"{AnoFabricacao}/{AnoModelo}";
    }

    /// <summary>tipo: FINANCEIRA, JUDICIAL, ADMINISTRATIVA, TRIBUTARIA or ROUBO/FURTO.</summary>
    public sealed class Restricao
    {
        public string Tipo { get; init; } = "";
        public string Descricao { get; init; } = "";
    }

    /// <summary>tipo: IPVA, LICENCIAMENTO, DPVAT or TAXA; parcela 0 (absent) = cota única; situacao: EM ABERTO or PAGO.</summary>
    public sealed class Debito
    {
        public string Tipo { get; init; } = "";
        string? descricao;
        /// <summary>As given, else made from tipo/exercicio/parcela: "IPVA 2026 - COTA ÚNICA", "LICENCIAMENTO 2026"…</summary>
        public string Descricao
        {
            get => !string.IsNullOrEmpty(descricao) ? descricao : Tipo switch
            {
                "IPVA" => $"IPVA {Exercicio} - " + (Parcela == 0 ? "COTA ÚNICA" : $"PARCELA {Parcela}"),
                "DPVAT" => $"SEGURO DPVAT {Exercicio}",
                _ => $"{Tipo} {Exercicio}",
            };
            init => descricao = value;
        }
        public int Exercicio { get; init; }
        public int Parcela { get; init; }
        public string Vencimento { get; init; } = "";  // dd/MM/yyyy
        public decimal Valor { get; init; }
        public string Situacao { get; init; } = "EM ABERTO";
        public bool EmAberto => Situacao != "PAGO";
    }

    /// <summary>situacao: AUTUAÇÃO (notice, no penalty yet), A VENCER, VENCIDA, EM RECURSO or PAGA.</summary>
    public sealed class Multa
    {
        public string Auto { get; init; } = "";
        public string Data { get; init; } = "";        // dd/MM/yyyy
        public string Hora { get; init; } = "";        // HH:mm
        public string Local { get; init; } = "";
        public string Municipio { get; set; } = "";     // absent: the vehicle's município
        public string Infracao { get; init; } = "";    // CTB code, e.g. "7455-0"
        public string Descricao { get; init; } = "";
        public decimal Valor { get; init; }
        public string Vencimento { get; init; } = "";  // dd/MM/yyyy
        public string OrgaoAutuador { get; init; } = "";
        public string Situacao { get; init; } = "";
        public int Pontos { get; init; }
        public bool EmAberto => Situacao != "PAGA";
    }

    static readonly Lazy<IReadOnlyList<Veiculo>> todos = new(Carregar);

    public static IReadOnlyList<Veiculo> Todos => todos.Value;

    public static IEnumerable<Veiculo> DoEstado(string uf) =>
        Todos.Where(v => string.Equals(v.Uf, uf, StringComparison.OrdinalIgnoreCase));

    public static Veiculo? PorPlaca(string uf, string? placa) => Encontrar(uf, placa: placa);
    public static Veiculo? PorRenavam(string uf, string? renavam) => Encontrar(uf, renavam: renavam);
    public static Veiculo? PorChassi(string uf, string? chassi) => Encontrar(uf, chassi: chassi);

    /// <summary>The vehicle of that state (any state if uf is empty) matching every key given (null/blank keys are
    /// ignored); null when no key is given or nothing matches. Plate: letters and digits only, any case;
    /// Renavam: digits only, leading zeros optional.</summary>
    public static Veiculo? Encontrar(string? uf, string? placa = null, string? renavam = null, string? chassi = null)
    {
        placa = string.IsNullOrWhiteSpace(placa) ? null : NormalizarPlaca(placa);
        renavam = string.IsNullOrWhiteSpace(renavam) ? null : NormalizarRenavam(renavam);
        chassi = string.IsNullOrWhiteSpace(chassi) ? null : chassi.Trim().ToUpperInvariant();
        if (placa == null && renavam == null && chassi == null) return null;
        return Todos.FirstOrDefault(v =>
            (string.IsNullOrEmpty(uf) || string.Equals(v.Uf, uf, StringComparison.OrdinalIgnoreCase))
            && (placa == null || v.Placa == placa)
            && (renavam == null || v.Renavam == renavam)
            && (chassi == null || v.Chassi == chassi));
    }

    public static string NormalizarPlaca(string placa) =>
        new string(placa.Where(char.IsAsciiLetterOrDigit).ToArray()).ToUpperInvariant();

    public static string NormalizarRenavam(string renavam)
    {
        var digitos = new string(renavam.Where(char.IsAsciiDigit).ToArray());
        return digitos.Length is > 0 and < 11 ? digitos.PadLeft(11, '0') : digitos;
    }

    static IReadOnlyList<Veiculo> Carregar()
    {
        var caminho = Path.Combine(AppContext.BaseDirectory, Arquivo);
        if (!File.Exists(caminho)) caminho = Path.Combine(Directory.GetCurrentDirectory(), Arquivo);
        using var arquivo = File.OpenRead(caminho);
        var opcoes = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip };
        var veiculos = JsonSerializer.Deserialize<List<Veiculo>>(arquivo, opcoes) ?? new List<Veiculo>();
        foreach (var v in veiculos)
            foreach (var m in v.Multas.Where(m => m.Municipio.Length == 0))
                m.Municipio = v.Municipio;
        return veiculos;
    }
}
