// Placeholder: replaced by the BA consult.
using System;
using System.Collections.Generic;
using velreZo.CheckPlaca.App.Models;
using Veiculos.BA.Services.Models;

namespace Veiculos.BA.Services
{
    public static class Resultados
    {
        public static List<Campo> MontaResultadoParaAplicativo(List<Secao> situacao, List<Secao> multas, List<Secao> licenciamento, List<Secao> gravame) { throw new NotImplementedException(); }
    }
}
