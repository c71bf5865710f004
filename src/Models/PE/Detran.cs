/*
 * Model of the WCF JSON reply for a vehicle query: a result list of DadosVeiculo, each with
 * identification data, up to four restriction names, an error message, totals and a debit list.
 * Every value is text except DataVencimento, a nullable DateTime that Json.NET fills from the WCF
 * date form.
 */
using System;
using System.Collections.Generic;

namespace velreZo.CheckPlaca.App.Models.PE
{
    // GET …/WCFJsonVeiculo/JsonVeiculo.svc/ConsultaVeiculoDados/{PLACA}/PE (WCF JSON; datas "/Date(ms-0300)/").
    public class Detran
    {
        /// <summary>
        /// This is a list, so it may come back null or empty; callers must check it before
        /// indexing.
        /// </summary>
        public List<DadosVeiculo> ConsultaVeiculoDadosResult { get; set; }

        public class DadosVeiculo
        {
            public string SChassi { get; set; }
            public string SMarcaVeiculo { get; set; }
            public string SAnoFabricacao { get; set; }
            public string SAnoModelo { get; set; }
            public string SCombustivel { get; set; }
            public string SCategoriaVeiculo { get; set; }
            public string SCapPassag { get; set; }
            public string SCorVeiculo { get; set; }
            public string SSituacao { get; set; }
            public string Pendente766 { get; set; }
            public string SNomeRestr1 { get; set; }
            public string SNomeRestr2 { get; set; }
            public string SNomeRestr3 { get; set; }
            public string SNomeRestr4 { get; set; }
            public string MensagemErro { get; set; }
            public Totais OTotais { get; set; }
            public List<Debito> ODebitos { get; set; }
        }

        public class Totais
        {
            public string TotalParcelado { get; set; }
            public string TotalUnica { get; set; }
        }

        public class Debito
        {
            public string GrupoDebito { get; set; }
            public string Exercicio { get; set; }
            public string TipoDebito { get; set; }
            // "99" = cota única
            public string Parcela { get; set; }
            /// <summary>
            /// Nullable, so a JSON null due date is accepted.
            /// </summary>
            public DateTime? DataVencimento { get; set; }
            public string ValorReal { get; set; }
            // "Lote:…Ag.Autuador:…Serie:…Auto:…Infracao:…Data:…Local:…"
            public string Multa { get; set; }
        }
    }
}
