/*
 * Model of a JSON reply for a lookup by chassis, with property names that mirror the JSON keys as
 * they stand. The outer object wraps the vehicle data in objeto, together with a status code, a
 * message and the server date.
 */
using System;
using System.Collections.Generic;

namespace velreZo.CheckPlaca.App.Models.MG
{
    public class RetornoConsultaMGAppPorChassi
    {
        public int codigoMensagem { get; set; }
        public string mensagem { get; set; }
        public Objeto objeto { get; set; }
        public string dataServidor { get; set; }
        public class Objeto
        {
            public int flag_erro { get; set; }
            public string mensagem { get; set; }
            public string placa { get; set; }
            public string placa_anterior { get; set; }
            public string renavam { get; set; }
            public string chassi { get; set; }
            public int ano_fabricacao { get; set; }
            public int ano_modelo { get; set; }
            public string marca_modelo { get; set; }
            public string cor { get; set; }
            public string especie_tipo { get; set; }
            public string municipio { get; set; }
            public string municipio_anterior { get; set; }
            public string data_licenciamento { get; set; }
            public string situacao_licenciamento { get; set; }
            public string mensagem_multas { get; set; }
            /// <summary>
            /// ano_ipva is the only nullable number here, so a JSON null is accepted for it; the
            /// plain int fields make Json.NET throw on a null.
            /// </summary>
            public Nullable<int> ano_ipva { get; set; }
            public string valor_ipva { get; set; }
            public string mensagem_ipva { get; set; }
            public OutrosOrgaos autuacoes_outros_orgaos { get; set; }
            public OutrosOrgaos multas_outros_orgaos { get; set; }
            public string mensagem_tela { get; set; }
        }
        public class OutrosOrgaos
        {
            /// <summary>
            /// Because the type is List&lt;object&gt;, each occurrence is kept as an untyped JSON
            /// object with no fixed shape.
            /// </summary>
            public List<object> ocorrencias { get; set; }
        }
    }
}
