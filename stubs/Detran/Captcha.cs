// Part of the stand-in for the DETRAN services (not the real service): the image captcha shared by the states
// that ask for one (CE, PI, SE). A random code is kept in the visitor's session, served as a PNG of its text
// and printed on the console ("captcha <host>: <CODE>") so a scripted run can read it.
using System.IO.Compression;

namespace Detran;

public static class Captcha
{
    /// <summary>Session key under which the current code is kept.</summary>
    public const string Chave = "captcha";

    // Letters and digits that cannot be mistaken for one another (no 0/O/Q, 1/I/L, 2/Z, 5/S, 8/B).
    const string Alfabeto = "ACDEFGHJKMNPRTUVWXY346789";
    const int Escala = 5, Margem = 8;

    /// <summary>Issues a new code for this session and returns its PNG image.</summary>
    public static byte[] Emitir(HttpContext ctx, string host)
    {
        var codigo = NovoCodigo();
        Sessao.Obter(ctx)[Chave] = codigo;
        lock (Console.Out)
        {
            Console.Out.WriteLine($"captcha {host}: {codigo}");
            Console.Out.Flush();
        }
        return Png(codigo);
    }

    /// <summary>Checks the answer against the session's code (case-insensitive). The code is spent either way:
    /// a new captcha must be issued before the next check.</summary>
    public static bool Conferir(HttpContext ctx, string? resposta)
    {
        Sessao.Obter(ctx).TryRemove(Chave, out var codigo);
        return codigo != null && resposta != null
            && string.Equals(codigo, resposta.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    public static string NovoCodigo(int tamanho = 5) =>
        new string(Enumerable.Range(0, tamanho).Select(_ => Alfabeto[Random.Shared.Next(Alfabeto.Length)]).ToArray());

    /// <summary>An 8-bit grayscale PNG of the text (A-Z, 0-9; anything else is a blank), drawn with a 5x7 font.</summary>
    public static byte[] Png(string texto)
    {
        texto = texto.ToUpperInvariant();
        int passo = 6 * Escala, largura = 2 * Margem + texto.Length * passo - Escala, altura = 2 * Margem + 7 * Escala + 2 * Escala;
        var pixels = new byte[altura, largura];
        for (int y = 0; y < altura; y++)
            for (int x = 0; x < largura; x++)
                pixels[y, x] = (byte)(225 + Random.Shared.Next(30));

        for (int i = 0; i < texto.Length; i++)
        {
            if (!Fonte.TryGetValue(texto[i], out var glifo)) continue;
            int x0 = Margem + i * passo, y0 = Margem + Random.Shared.Next(2 * Escala + 1);
            for (int linha = 0; linha < 7; linha++)
            {
                int bits = Convert.ToInt32(glifo.Substring(2 * linha, 2), 16);
                for (int col = 0; col < 5; col++)
                    if ((bits & (0x10 >> col)) != 0)
                        for (int dy = 0; dy < Escala; dy++)
                            for (int dx = 0; dx < Escala; dx++)
                                pixels[y0 + linha * Escala + dy, x0 + col * Escala + dx] = (byte)Random.Shared.Next(60);
            }
        }
        for (int n = 0; n < largura * altura / 40; n++) // a little noise
            pixels[Random.Shared.Next(altura), Random.Shared.Next(largura)] = (byte)Random.Shared.Next(256);

        // Raw scanlines, each with filter byte 0, deflated in a zlib stream.
        var bruto = new MemoryStream();
        using (var z = new ZLibStream(bruto, CompressionLevel.Optimal, leaveOpen: true))
            for (int y = 0; y < altura; y++)
            {
                z.WriteByte(0);
                for (int x = 0; x < largura; x++) z.WriteByte(pixels[y, x]);
            }

        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
        var ihdr = new byte[13];
        EscreverInt(ihdr, 0, largura);
        EscreverInt(ihdr, 4, altura);
        ihdr[8] = 8;  // bit depth
        ihdr[9] = 0;  // grayscale; compression, filter, interlace = 0
        Bloco(png, "IHDR", ihdr);
        Bloco(png, "IDAT", bruto.ToArray());
        Bloco(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void Bloco(Stream s, string tipo, byte[] dados)
    {
        var cabeca = new byte[8];
        EscreverInt(cabeca, 0, dados.Length);
        for (int i = 0; i < 4; i++) cabeca[4 + i] = (byte)tipo[i];
        s.Write(cabeca);
        s.Write(dados);
        uint crc = Crc(Crc(0xFFFFFFFFu, cabeca, 4, 4), dados, 0, dados.Length) ^ 0xFFFFFFFFu;
        var fim = new byte[4];
        EscreverInt(fim, 0, (int)crc);
        s.Write(fim);
    }

    static void EscreverInt(byte[] b, int i, int v)
    {
        b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v;
    }

    static readonly uint[] TabelaCrc = Enumerable.Range(0, 256).Select(n =>
    {
        uint c = (uint)n;
        for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
        return c;
    }).ToArray();

    static uint Crc(uint crc, byte[] b, int inicio, int n)
    {
        for (int i = inicio; i < inicio + n; i++) crc = TabelaCrc[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
        return crc;
    }

    // 5x7 font: 7 rows of 5 bits (leftmost pixel = 0x10), two hex digits per row.
    static readonly Dictionary<char, string> Fonte = new()
    {
        ['A'] = "0E11111F111111", ['B'] = "1E11111E11111E", ['C'] = "0E11101010110E", ['D'] = "1E11111111111E",
        ['E'] = "1F10101E10101F", ['F'] = "1F10101E101010", ['G'] = "0E11101711110F", ['H'] = "1111111F111111",
        ['I'] = "0E04040404040E", ['J'] = "0702020202120C", ['K'] = "11121418141211", ['L'] = "1010101010101F",
        ['M'] = "111B1515111111", ['N'] = "11111915131111", ['O'] = "0E11111111110E", ['P'] = "1E11111E101010",
        ['Q'] = "0E11111115120D", ['R'] = "1E11111E141211", ['S'] = "0F10100E01011E", ['T'] = "1F040404040404",
        ['U'] = "1111111111110E", ['V'] = "11111111110A04", ['W'] = "1111111515150A", ['X'] = "11110A040A1111",
        ['Y'] = "11110A04040404", ['Z'] = "1F01020408101F", ['0'] = "0E11131519110E", ['1'] = "040C040404040E",
        ['2'] = "0E11010204081F", ['3'] = "1F02040201110E", ['4'] = "02060A121F0202", ['5'] = "1F101E0101110E",
        ['6'] = "0608101E11110E", ['7'] = "1F010204080808", ['8'] = "0E11110E11110E", ['9'] = "0E11110F01020C",
    };
}
