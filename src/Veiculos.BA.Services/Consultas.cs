// Placeholder: replaced by the BA consult.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Veiculos.BA.Services.Models;

namespace Veiculos.BA.Services
{
    public static class Consultas
    {
        public static Task<(Resultado resultado, List<Secao> situacao)> SituacaoVeiculoAsync(string placa) { throw new NotImplementedException(); }

        public static Task<(Resultado resultado, List<Secao> licenciamento)> LicenciamentoAsync(string renavam) { throw new NotImplementedException(); }

        public static Task<(Resultado resultado, List<Secao> gravame)> GravameAsync(string renavam) { throw new NotImplementedException(); }

        public static Task<(Resultado resultado, List<Secao> multas)> MultasAsync(string renavam) { throw new NotImplementedException(); }
    }
}
