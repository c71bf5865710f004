/*
 * Gives plate-lookup services a common base: a fixed server address, a lookup method whose base
 * version does nothing, and XML helpers for request and response bodies. GenerateXml turns any
 * object into an XML fragment with no declaration and a fixed set of namespace prefixes.
 * Deserialize<T> turns an XML string back into an object of the requested type. Neither helper
 * keeps state between calls, and both build a new XmlSerializer each time.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using velreZo.CheckPlaca.App.Models.Sinesp.Out;

namespace velreZo.CheckPlaca.App.Interfaces
{
    public abstract class ISinespService
    {
        public const string Server = "https://cidadao.sinesp.gov.br";

		/// <summary>
		/// The base version completes at once with a null Return and ignores every argument, so a
		/// useful result needs an override.
		/// </summary>
		public virtual async Task<Return> ConsultaAsync(string placaLetras, string placaNumeros, string chave, string versaoSinesp, string tokenVersaoSinesp, string sinespUrl, string xAppId, string xAppId_token) => await Task.FromResult<Return>(null);

        public string GetServer() { return Server; }

        protected string GenerateXml(Object obj)
        {
            var objectType = obj.GetType();
            string sRet = "";
            using (var stringWriter = new Utf8StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings() { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Auto }))
                {
                    XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
                    xsn.Add("i", "http://www.w3.org/2001/XMLSchema-instance/");
                    xsn.Add("d", "http://www.w3.org/2001/XMLSchema/");
                    xsn.Add("c", "http://schemas.xmlsoap.org/soap/encoding/");
                    xsn.Add("v", "http://schemas.xmlsoap.org/soap/envelope/");
                    xsn.Add("n0", "http://soap.ws.placa.service.sinesp.serpro.gov.br/");
                    // An empty prefix mapped to an empty namespace keeps XmlSerializer from adding
                    // its own default xsi and xsd declarations to the root element.
                    xsn.Add("", "");

                    var serializer = new XmlSerializer(objectType);
                    serializer.Serialize(xmlWriter, obj, xsn);
                    sRet = stringWriter.ToString();
                }
            }

            return sRet;
        }

        protected static T Deserialize<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            XmlReaderSettings settings = new XmlReaderSettings();

            using (StringReader textReader = new StringReader(xml))
            {
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
        }

        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
