/*
 * Looks up a vehicle by RENAVAM through a JSON REST service and fills one DetranPR with vehicle,
 * debt, infraction and IPVA details. The calls run in a fixed sequence: register a random device,
 * ask for the debt extract to learn whether the vehicle exists, then fetch four detail levels. The
 * plate is checked between the first and second of these, and a final call clears the session.
 * Every response is checked with EnsureSuccessStatusCodeAsync before its body is read.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Extensions;
using velreZo.CheckPlaca.App.Helpers;
using velreZo.CheckPlaca.App.Models.PR;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class PR
    {
        public const string Server = "http://mobile.grupoabl.com.br";

        public static async Task<DetranPR> ExecutaConsultaAsync(string placa, string renavam)
        {
            // The service expects 11 digits, e.g. "12345678" becomes "00012345678". Longer values
            // are left unchanged.
            renavam = renavam.PadLeft(11, '0');

            var detran = new DetranPR();

            var client = HttpClientHelper.HttpClient;

            // Replaces all default headers with a fixed User-Agent and Host header before the
            // sequence starts.
            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("User-Agent", "Apache-HttpClient/UNAVAILABLE (java 1.4)");
            client.DefaultRequestHeaders.Host = "mobile.grupoabl.com.br";

            // A new GUID per lookup serves both as the device id and inside the device token, so
            // each lookup registers as a separate device.
            string deviceid = Guid.NewGuid().ToString();

            var reg = new NotificationsRegistrationHandler()
            {
                DeviceId = deviceid,
                DeviceName = "Android 6.0",
                DeviceToken = $"DEVICE_TOKEN_PREFIX{deviceid}",
                DeviceType = "1"
            };

            // Only the status of the registration reply is checked; its body is not read.
            var retorno = await client.PostAsync("http://mobile.grupoabl.com.br/DetranMobilePr/rest/NotificationsRegistrationHandler?fmt=json", HttpClientHelper.HttpContentAsJson(reg));

            await retorno.EnsureSuccessStatusCodeAsync();

            // Service code "30" is sent again as Chk_servico=30 in two of the later GET queries.
            var chkServico = new PrcMobileExtratoDebitosVeiculoIn()
            {
                CHKServico = "30",
                InRenavam = renavam
            };

            retorno = await client.PostAsync("http://mobile.grupoabl.com.br/DetranMobilePr/rest/prcMobile_ExtratoDebitosVeiculo?fmt=json", HttpClientHelper.HttpContentAsJson(chkServico));

            await retorno.EnsureSuccessStatusCodeAsync();
            string conteudoJson = await retorno.Content.ReadAsStringAsync();

            var deb = PrcMobileExtratoDebitosVeiculoOut.FromJson(conteudoJson);

            // When the extract reports no vehicle, the service's own message becomes the exception
            // text.
            if (!deb.OutAchou)
                throw new CheckPlacaException(deb.OutMensagem, false, false, false, false, false, false);
  
            // Each detail request has its own gxid value, from 8 to 11.
            retorno = await client.GetAsync($"http://mobile.grupoabl.com.br/DetranMobilePr/rest/sdVeiculoExtrato_Level_Detail?Chk_servico=30&In_renavan={renavam}&gxid=8&fmt=json");
            await retorno.EnsureSuccessStatusCodeAsync();
            conteudoJson = await retorno.Content.ReadAsStringAsync();

            detran.VeiculoExtratoLevelDetail = VeiculoExtratoLevelDetail.FromJson(conteudoJson);

            // The comparison ignores case and removes hyphens only from the returned plate, so
            // "ABC-1234" matches an input of "abc1234", but an input containing a hyphen never
            // matches. Throwing here skips the remaining requests, including the session-clearing
            // call.
            if (placa.ToUpper() != detran.VeiculoExtratoLevelDetail.Placa.ToUpper().Replace("-", ""))
            {
                throw new CheckPlacaException("Renavam não pertence a placa informada.", false, false, false, false, false, false);
            }

            retorno = await client.GetAsync($"http://mobile.grupoabl.com.br/DetranMobilePr/rest/sdExtratosDebitosDetalhe_Level_Detail?Nrenavan={renavam}&gxid=9&fmt=json");
            await retorno.EnsureSuccessStatusCodeAsync();
            conteudoJson = await retorno.Content.ReadAsStringAsync();

            detran.ExtratosDebitosDetalheLevelDetail = ExtratosDebitosDetalheLevelDetail.FromJson(conteudoJson);

            retorno = await client.GetAsync($"http://mobile.grupoabl.com.br/DetranMobilePr/rest/sdExtratoInfracoes_Level_Detail?Chk_servico=30&Nrenavan={renavam}&gxid=10&fmt=json");
            await retorno.EnsureSuccessStatusCodeAsync();
            conteudoJson = await retorno.Content.ReadAsStringAsync();

            detran.ExtratosInfracoesLevelDetail = ExtratosInfracoesLevelDetail.FromJson(conteudoJson);

            retorno = await client.GetAsync($"http://mobile.grupoabl.com.br/DetranMobilePr/rest/sdExtratoIpva_Level_Detail?Nrenavan={renavam}&gxid=11&fmt=json");
            await retorno.EnsureSuccessStatusCodeAsync();
            conteudoJson = await retorno.Content.ReadAsStringAsync();

            detran.ExtratoIpvaLevelDetail = ExtratoIpvaLevelDetail.FromJson(conteudoJson);

            // The session-clearing call is reached only when every earlier step succeeded; its
            // body is ignored.
            retorno = await client.GetAsync("http://mobile.grupoabl.com.br/DetranMobilePr/rest/prcMobile_LimparRegistroSessao?fmt=json");
            await retorno.EnsureSuccessStatusCodeAsync();

            return detran;
        }
    }
}
