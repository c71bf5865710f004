using System.Collections.Generic;

namespace Veiculos.BA.Services.Models
{
    // [{nome, componentes:[{valor:[[{chave, valor}]]}]}]
    public class Secao
    {
        public string nome { get; set; }
        public List<Componente> componentes { get; set; }
    }

    public class Componente
    {
        // Lista de linhas; cada linha é uma lista de pares chave/valor.
        public List<List<Item>> valor { get; set; }
    }

    public class Item
    {
        public string chave { get; set; }
        public string valor { get; set; }
    }
}
