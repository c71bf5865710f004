/*
 * Describes three response shapes that share one outer layout: a message code, message text, a
 * single objeto and the server date as text. Each class defines its own nested Objeto with
 * different fields, one each for RetornoMGAppAutuacoes, RetornoMGAppImpedimentos and
 * RetornoMGAppMulta, so the three Objeto types cannot be swapped for each other even where field
 * names coincide. Nearly all dates, times and amounts are held as strings, leaving parsing to the
 * code that reads them.
 */
using System;

namespace velreZo.CheckPlaca.App.Models.MG
{
    public class RetornoMGAppAutuacoes
    {
        public int codigoMensagem { get; set; }
        public string mensagem { get; set; }
        /// <summary>
        /// A single object, not a list, so each response carries one record; sequencial and
        /// quantidade_total_autuacao are fields of that one record.
        /// </summary>
        public Objeto objeto { get; set; }
        public string dataServidor { get; set; }
        /// <summary>
        /// Referred to from outside as RetornoMGAppAutuacoes.Objeto, since each of the three
        /// classes has its own type of this name.
        /// </summary>
        public class Objeto
        {
            public string chassi { get; set; }
            /// <summary>
            /// An error flag inside objeto, separate from the outer codigoMensagem; a caller
            /// checking for failure has both to look at.
            /// </summary>
            public int flag_erro { get; set; }
            public string mensagem { get; set; }
            public string placa { get; set; }
            public int orgao_autuador { get; set; }
            public int sequencial { get; set; }
            public int quantidade_total_autuacao { get; set; }
            public string descricao_situacao { get; set; }
            public string marca { get; set; }
            public string codigo { get; set; }
            public string data { get; set; }
            public string hora { get; set; }
            public string descricao_infracao { get; set; }
            public string endereco { get; set; }
            public string municipio { get; set; }
            public string data_inclusao_infracao { get; set; }
            public string ait_notificacao { get; set; }
            public string numero_imagem { get; set; }
            public string nome_condutor { get; set; }
            /// <summary>
            /// A string here, while RetornoMGAppMulta.Objeto holds a field of the same name as
            /// int?.
            /// </summary>
            public string numero_agente { get; set; }
            public string numero_processamento { get; set; }
            public int orgao_notificacao { get; set; }
            public string numero_serie_ait { get; set; }
            public string numero_serie_ait_renainf { get; set; }
            public string data_termo_renuncia { get; set; }
            public string mensagem_tela { get; set; }
        }
    }
    public class RetornoMGAppImpedimentos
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
            /// <summary>
            /// Impediment and restriction texts arrive as numbered fields, four and two of them,
            /// rather than as a list.
            /// </summary>
            public string msg_impedimento1 { get; set; }
            public string msg_impedimento2 { get; set; }
            public string msg_impedimento3 { get; set; }
            public string msg_impedimento4 { get; set; }
            public string msg_restricao1 { get; set; }
            public string msg_restricao2 { get; set; }
            public string mensagem_status { get; set; }
            public string mensagem_status1 { get; set; }
            public string mensagem511 { get; set; }
            public string mensagem512 { get; set; }
            public string mensagem513 { get; set; }
            public string mensagem_restricao_venda { get; set; }
        }
    }
    public class RetornoMGAppMulta
    {
        public int codigoMensagem { get; set; }
        public string mensagem { get; set; }
        public Objeto objeto { get; set; }
        public string dataServidor { get; set; }
        public class Objeto
        {
            public int flag_erro { get; set; }
            public string mensagem { get; set; }
            public int sequencial { get; set; }
            public int quantidade_total_multas { get; set; }
            public int orgao_autuador { get; set; }
            public string descricao_situacao { get; set; }
            public string marca { get; set; }
            public string codigo { get; set; }
            public string data { get; set; }
            public string hora { get; set; }
            public string descricao_infracao { get; set; }
            public string endereco { get; set; }
            public string municipio { get; set; }
            public string data_inclusao_infracao { get; set; }
            public string ait_notificacao { get; set; }
            /// <summary>
            /// The amount is text, so its decimal format is whatever the source sends.
            /// </summary>
            public string valor { get; set; }
            /// <summary>
            /// The only nullable field in this file, so it alone can hold no value as distinct from
            /// 0.
            /// </summary>
            public Nullable<int> numero_agente { get; set; }
            public string numero_processamento { get; set; }
            public string chassi { get; set; }
            public int numero_cd_imagem { get; set; }
            public string numero_ait_renainf { get; set; }
            public int fator_multiplicador { get; set; }
            public string codigo_auto_infracao { get; set; }
            public string mensagem_tela { get; set; }
            public int codigo_infracao { get; set; }
        }
    }
}
