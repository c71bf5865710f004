/*
 * One row of a result list: a label and value pair with display order, group number, row kind and
 * a divider flag. The Titulo and Campos pair holds the nested, grouped form, which Settings
 * flattens into Grupo header rows followed by their fields.
 */
using System.Collections.Generic;

namespace velreZo.CheckPlaca.App.Models
{
    public class Campo
    {
        public Campo()
        {
        }

        public Campo(int ordem, int grupo, string label, string valor, TipoCampoEnum tipo, bool showDivisor = true)
        {
            this.Ordem = ordem;
            this.Grupo = grupo;
            this.Label = label;
            this.Valor = valor;
            this.Tipo = tipo;
            this.ShowDivisor = showDivisor;
        }

        public int Ordem { get; set; }

        public int Grupo { get; set; }

        public string Label { get; set; }

        public string Valor { get; set; }

        public TipoCampoEnum Tipo { get; set; }

        public bool ShowDivisor { get; set; } = true;

        public string Titulo { get; set; }

        public List<Campo> Campos { get; set; }
    }
}
