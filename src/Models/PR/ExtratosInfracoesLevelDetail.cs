/*
 * Infraction extract reply. A complete-vehicle wrapper holds the vehicle data as a key and value
 * dictionary, plus a debit list split into autuações and multas, each with its total as text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace velreZo.CheckPlaca.App.Models.PR
{
    // GET rest/sdExtratoInfracoes_Level_Detail?Chk_servico=30&Nrenavan=…&gxid=10&fmt=json
    public class ExtratosInfracoesLevelDetail
    {
        public Sdtveiculocompleto Sdtveiculocompleto { get; set; }

        public static ExtratosInfracoesLevelDetail FromJson(string json) => JsonConvert.DeserializeObject<ExtratosInfracoesLevelDetail>(json);
    }

    public class Sdtveiculocompleto
    {
        public SdtDetranConsultarVeiculo SdtDetranConsultarVeiculo { get; set; }
        public SdtDetranListarDebitosVeiculoNew SdtDetranListarDebitosVeiculoNew { get; set; }
    }

    // Objeto JSON lido por chave (nomeProprietario, municipioEmplacamento, tipoCombustivel, categoria, cor, …);
    // chave ausente = null.
    public class SdtDetranConsultarVeiculo : Dictionary<string, string>
    {
        /// <summary>
        /// Keys match case-insensitively, so "NomeProprietario" and "nomeProprietario" read the
        /// same entry.
        /// </summary>
        public SdtDetranConsultarVeiculo() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// This new indexer replaces the throwing lookup with a null result, but only when called
        /// through this type. Called through Dictionary or IDictionary, the base indexer still
        /// throws KeyNotFoundException.
        /// </summary>
        public new string this[string chave]
        {
            get => TryGetValue(chave, out var valor) ? valor : null;
            set => base[chave] = value;
        }
    }

    public class SdtDetranListarDebitosVeiculoNew
    {
        public Infracao[] Autuacoes { get; set; }
        public Infracao[] Multas { get; set; }
        public string TotalAUTUACOES { get; set; }
        public string TotalMULTAS { get; set; }
    }

    public class Infracao
    {
        public string DescrInfracao { get; set; }
        public string DataAutuacao { get; set; }
        public string LocalAutuacao { get; set; }
        public string NumAutoInfracao { get; set; }
        public string DescrSituacaoAuto { get; set; }
        public string Valor { get; set; }
    }
}
