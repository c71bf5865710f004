/*
 * Vehicle record from the reply. XmlSerializer fills the mapped string fields from the return
 * element, and ToDenatran reshapes them into a Denatran object. PlacaLetras and PlacaNumeros have
 * no element names of their own, so after reading they stay null unless the caller sets them or
 * the XML holds elements with those exact names. ToDenatran should run only after they are set.
 */
using System;
using System.Xml.Serialization;

namespace velreZo.CheckPlaca.App.Models.Sinesp.Out
{
    [XmlRoot(ElementName = "return", Namespace = "")]
    public class Return
    {
        [XmlElement(ElementName = "codigoRetorno", Namespace = "")]
        public string CodigoRetorno { get; set; }
        [XmlElement(ElementName = "mensagemRetorno", Namespace = "")]
        public string MensagemRetorno { get; set; }
        [XmlElement(ElementName = "codigoSituacao", Namespace = "")]
        public string CodigoSituacao { get; set; }
        [XmlElement(ElementName = "situacao", Namespace = "")]
        public string Situacao { get; set; }
        [XmlElement(ElementName = "modelo", Namespace = "")]
        public string Modelo { get; set; }
        [XmlElement(ElementName = "marca", Namespace = "")]
        public string Marca { get; set; }
        [XmlElement(ElementName = "cor", Namespace = "")]
        public string Cor { get; set; }
        [XmlElement(ElementName = "ano", Namespace = "")]
        public string Ano { get; set; }
        [XmlElement(ElementName = "anoModelo", Namespace = "")]
        public string AnoModelo { get; set; }
        [XmlElement(ElementName = "placa", Namespace = "")]
        public string Placa { get; set; }
        [XmlElement(ElementName = "data", Namespace = "")]
        public string Data { get; set; }
        [XmlElement(ElementName = "uf", Namespace = "")]
        public string Uf { get; set; }
        [XmlElement(ElementName = "municipio", Namespace = "")]
        public string Municipio { get; set; }
        [XmlElement(ElementName = "chassi", Namespace = "")]
        public string Chassi { get; set; }
        // Extras
        public string PlacaLetras { get; set; }
        public string PlacaNumeros { get; set; }
        /// <summary>
        /// The year text joins both years unless AnoModelo is null or "0": Ano "2015" with
        /// AnoModelo "2016" gives "2015/2016", and with "0" gives just "2015". Situacao must not be
        /// null, since ToUpper is called on it. FurtoRoubo is "NÃO" when Situacao contains "SEM
        /// RESTRIÇÃO" and "SIM" otherwise. DataHoraConsulta is the local clock at the call, not the
        /// Data field.
        /// </summary>
        public Denatran ToDenatran()
        {
            return new Denatran
            {
                AnoFabricacaoModelo = ((AnoModelo == null || AnoModelo == "0") ? Ano : Ano + "/" + AnoModelo),
                Cor = Cor,
                Chassi = Chassi,
                DataHoraConsulta = DateTime.Now,
                Estado = Uf,
                Municipio = Municipio,
                MarcaModelo = Modelo,
                Placa = PlacaLetras + PlacaNumeros,
                PlacaLetras = PlacaLetras,
                PlacaNumeros = PlacaNumeros,
                Situacao = Situacao.ToUpper(),
                FurtoRoubo = Situacao.ToUpper().Contains("SEM RESTRIÇÃO") ? "NÃO" : "SIM",
            };
        }
    }
}
