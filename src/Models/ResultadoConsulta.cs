/*
 * Lookup result whose plate and state are fixed by the constructor, with a settable timestamp and
 * list of Campo entries.
 */
using System;
using System.Collections.Generic;

namespace velreZo.CheckPlaca.App.Models
{
    public class ResultadoConsulta
    {
        public ResultadoConsulta(string placa, string estado)
        {
            this.Placa = placa;
            this.Estado = estado;
        }

        public string Placa { get; private set; }

        public string Estado { get; private set; }

        public DateTime DataHoraConsulta { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned.
        /// </summary>
        public List<Campo> Campos { get; set; }
    }
}
