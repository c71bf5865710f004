/*
 * Flattens the four API answers into one ordered list of display fields for the app, grouped by
 * section and ready to render from top to bottom.
 */
using System.Collections.Generic;
using System.Linq;
using velreZo.CheckPlaca.App.Models;
using Veiculos.BA.Services.Models;

namespace Veiculos.BA.Services
{
    public static class Resultados
    {
        // Cada seção vira um Grupo; cada par chave/valor, um campo; a última chave de cada linha leva o divisor.
        public static List<Campo> MontaResultadoParaAplicativo(List<Secao> situacao, List<Secao> multas, List<Secao> licenciamento, List<Secao> gravame)
        {
            var dadosCarregados = new List<Campo>();
            // countLinhas numbers every field across all sections (1, 2, 3, …); grupo rises once
            // per section and tags every field under it.
            int countLinhas = 0, grupo = 0;

            // A missing lien answer still yields a GRAVAME header followed by NADA CONSTA.
            gravame = gravame ?? new List<Secao> { new Secao { nome = "Gravame", componentes = new List<Componente>() } };

            // The display order is situation, licensing, lien, fines, whatever the argument order;
            // a null for any of the other three lists throws.
            foreach (var secao in situacao.Concat(licenciamento).Concat(gravame).Concat(multas))
            {
                dadosCarregados.Add(new Campo(++countLinhas, ++grupo, null, secao.nome.ToUpper(), TipoCampoEnum.Grupo, false));

                var linhas = secao.componentes.SelectMany(x => x.valor).ToList();

                if (linhas.Count == 0)
                    dadosCarregados.Add(new Campo(++countLinhas, grupo, null, "NADA CONSTA", TipoCampoEnum.CampoLinhaDupla));

                foreach (var linha in linhas)
                {
                    foreach (var item in linha)
                    {
                        var valor = (item.valor ?? "").Trim().ToUpper();
                        // A value longer than 20 characters after trimming gets the double-line
                        // type, and a null value becomes an empty single-line field.
                        dadosCarregados.Add(new Campo(++countLinhas, grupo, item.chave.ToUpper(), valor,
                                                      valor.Length > 20 ? TipoCampoEnum.CampoLinhaDupla : TipoCampoEnum.CampoLinhaUnica, item == linha.Last()));
                    }
                }
            }

            return dadosCarregados;
        }
    }
}
