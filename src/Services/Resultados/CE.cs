using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using velreZo.CheckPlaca.App.Exceptions;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Services.Resultados
{
    public static class CE
    {

        public static (List<Campo> Campos, Veiculo Veiculo) MontaResultado(byte[] conteudo)
        {
            int ord = 0;
            List<Campo> campos = new List<Campo>();
            Veiculo veiculo = new Veiculo();

            var _conteudo = WebUtility.HtmlDecode(System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(conteudo, 0, conteudo.Length));
            _conteudo = Regex.Replace(_conteudo, "<head>.*?</head>|<script.*?</script>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<td.*?>", "<td>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<span.*?>", "<span>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<table.*?>", "<table>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<tr.*?>", "<tr>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo,@"<TR\s+.+?>", "<tr>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<th.*?>", "<th>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<div.*?>", "<div>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<ul.*?>", "<ul>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<h2.*?>", "<h2>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<p.*?>", "<p>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<label.*?>", "<label>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<font.*?>", "<font>", RegexOptions.IgnoreCase);
            _conteudo = Regex.Replace(_conteudo, "<h3.*?>", "<h3>", RegexOptions.IgnoreCase);

            Match erro = Regex.Match(_conteudo, @"<div>\s*<ul>\s*<li>\s*<font>\s*<strong>(?<mensagem>.*?)</strong>\s*</font>\s*</li>\s*</ul>\s*</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (erro.Success)
                throw new CheckPlacaException(erro.Groups["mensagem"].Value.Trim());


            campos.Add(new Campo(++ord, 1, null, "DADOS DO VEÍCULO", TipoCampoEnum.Grupo, false));

            GroupCollection ret = Regex.Match(_conteudo, @"<div>\s*<label>Placa</label>\s*<div>\s*<p>(?<placa>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "PLACA", ret["placa"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Renavam</label>\s*<div>\s*<p>(?<renavam>.*?)</p>\s*</div>\s*?<label>Chassi</label>\s*<div>\s*<p>(?<chassi>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "RENAVAM", ret["renavam"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "CHASSI", ret["chassi"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Munic\. Emplac\.</label>\s*<div>\s*<p>(?<municipio>.*?)</p>\s*</div>\s*<label>Ano Fabricação</label>\s*<div>\s*<p>(?<anofabricacao>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "MUNICÍPIO", ret["municipio"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            veiculo.Municipio = ret["municipio"].Value.Trim();
            string anoFabricao = ret["anofabricacao"].Value.Trim();
            campos.Add(new Campo(++ord, 1, "ANO FABRICAÇÃO", anoFabricao, TipoCampoEnum.CampoLinhaUnica, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Ano Modelo</label>\s*<div>\s*<p>(?<anomodelo>.*?)</p>\s*</div>\s*<label>Número Motor</label>\s*<div>\s*<p>(?<numeromotor>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "ANO MODELO", ret["anomodelo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            veiculo.AnoFabricacaoModelo = String.Concat(anoFabricao, "/" ,ret["anomodelo"].Value.Trim());
            campos.Add(new Campo(++ord, 1, "NÚMERO MOTOR", ret["numeromotor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

            ret = Regex.Match(_conteudo, @"<div>\s*<label>Marca</label>\s*<div>\s*<p>(?<modelo>.*?)</p>\s*</div>\s*<label>Cor</label>\s*<div>\s*<p>(?<cor>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "MARCA/MODELO", ret["modelo"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, true));
            veiculo.MarcaModelo = ret["modelo"].Value.Trim();
            campos.Add(new Campo(++ord, 1, "COR", ret["cor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            veiculo.Cor = ret["cor"].Value.Trim();


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Tipo</label>\s*<div>\s*<p>(?<tipo>.*?)</p>\s*</div>\s*<label>Espécie</label>\s*<div>\s*<p>(?<especie>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "TIPO", ret["tipo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "ESPÉCIE", ret["especie"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Combustível</label>\s*<div>\s*<p>(?<combustivel>.*?)</p>\s*</div>\s*<label>Nacionalidade</label>\s*<div>\s*<p>(?<nacionalidade>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "COMBUSTÍVEL", ret["combustivel"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "NACIONALIDADE", ret["nacionalidade"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Categoria</label>\s*<div>\s*<p>(?<categoria>.*?)</p>\s*</div>\s*<label>Ano Exercício</label>\s*<div>\s*<p>(?<anoexercicio>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "CATEGORIA", ret["categoria"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "ANO EXERCÍCIO", ret["anoexercicio"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));

            ret = Regex.Match(_conteudo, @"<div>\s*<label>Isento IPVA</label>\s*<div>\s*<p>(?<isentoipva>.*?)</p>\s*</div>\s*<label>Débito IPVA</label>\s*<div>\s*<p>(?<debitoipva>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "ISENTO IPVA", ret["isentoipva"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "DÉBITO IPVA", ret["debitoipva"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Queixa Roubo</label>\s*<div>\s*<p><font>(?<queixaroubo>.*?)</font></p>\s*</div>\s*<label>SNG</label>\s*<div>\s*<p>(?<sng>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "QUEIXA DE ROUBO", ret["queixaroubo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));

            campos.Add(new Campo(++ord, 1, "SNG", ret["sng"].Value.Trim(), TipoCampoEnum.CampoLinhaDupla, true));


            ret = Regex.Match(_conteudo, @"<div>\s*<label>Ano Seguro</label>\s*<div>\s*<p><font>(?<anoseguro>.*?)</font></p>\s*</div>\s*<label>Débito Licenciamento</label>\s*<div>\s*<p>(?<debitolicenciamento>.*?)</p>\s*</div>\s*</div>", RegexOptions.IgnoreCase).Groups;
            campos.Add(new Campo(++ord, 1, "ANO SEGURO", ret["anoseguro"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, true));
            campos.Add(new Campo(++ord, 1, "DÉBITO LICENCIAMENTO", ret["debitolicenciamento"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaSimVermelho, true));


            campos.Add(new Campo(++ord, 2, null, "OBSERVAÇÕES", TipoCampoEnum.Grupo, false));

            if (_conteudo.Contains("Nenhuma Observação Encontrada"))
                campos.Add(new Campo(++ord, 2, null, "NENHUMA OBSERVAÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            else
            {
                MatchCollection ret1 = Regex.Matches(Regex.Match(_conteudo, @"<div>\s*<div>\s*<h3>\s*<b>OBSERVAÇÕES</b>\s*</h3>\s*</div>\s*<div>\s*<table>\s*<tr>\s*<th>\s*Código\s*</TH>\s*<th>\s*Descrição\s*</TH>\s*</TR>\s*(?<observacoes>.*?)</TABLE>\s*</div>\s*</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["observacoes"].Value, @"<tr>\s*<td>(?<codigo>.*?)</td>\s*<td>(?<descricao>.*?)</td>\s*",  RegexOptions.IgnoreCase | RegexOptions.Singleline);
                for (int i = 0; i < ret1.Count; i++)
                {
                    campos.Add(new Campo(++ord, 2, "CÓDIGO", ret1[i].Groups["codigo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 2, null, ret1[i].Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }


            campos.Add(new Campo(++ord, 3, null, "RESTRIÇÕES", TipoCampoEnum.Grupo, false));
            if (_conteudo.Contains("Nenhuma Restrição Encontrada"))
                campos.Add(new Campo(++ord, 3, null, "NENHUMA RESTRIÇÃO ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            else
            {
                MatchCollection ret2 = Regex.Matches(Regex.Match(_conteudo, @"<div>\s*<div>\s*<h3>\s*<b>RESTRIÇÕES</b>\s*</h3>\s*</div>\s*<div>\s*<table>\s*<tr>\s*<th>\s*Código\s*</TH>\s*<th>\s*Descrição\s*</TH>\s*</TR>\s*(?<restricoes>.*?)</TABLE>\s*</div>\s*</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups["restricoes"].Value, @"<tr>\s*<td>\s*<center>(?<codigo>.*?)</center>\s*</td>\s*<td>\s*<center>(?<descricao>.*?)</center>\s*</td>\s*", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                for (int i = 0; i < ret2.Count; i++)
                {
                    campos.Add(new Campo(++ord, 3, "CÓDIGO", ret2[i].Groups["codigo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 3, null, ret2[i].Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, true));
                }
            }


            campos.Add(new Campo(++ord, 4, null, "MULTAS", TipoCampoEnum.Grupo, false));
            if (_conteudo.Contains("Nenhuma Multa Encontrada"))
                campos.Add(new Campo(++ord, 4, null, "NENHUMA MULTA ENCONTRADA", TipoCampoEnum.CampoLinhaDupla, true));
            else
            {
                string _divMultas = Regex.Match(_conteudo, @"<div>\s*<div>\s*<div>\s*<h3>\s*<b>MULTAS</b>\s*</h3>\s*</div>\s*<div>\s*(?<multas>.*?)</div>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Value;

                MatchCollection ret3 = Regex.Matches(_divMultas, @"<table>\s*<tr>\s*<th> <b>Codigo Infração</b> </th>\s*<th> <b>Descrição Multa</b> </th>\s*<th> <b>Situação</b> </th>\s*<th> <b>Data Vencimento</b> </th>\s*</tr>\s*<tr>\s*<td>(?<codigo>.*?)</td>\s*<td>(?<descricao>.*?)</td>\s*<td>(?<situacao>.*?)</td>\s*<td>(?<vencimento>.*?)</td>\s*</tr>\s*<tr>\s*<th> <b>Orgão Autuador</b> </th>\s*<th> <b>AIT Infração</b> </th>\s*<th> <b>Data / Hora Infração</b> </th>\s*<th> <b>Local Infração</b> </th>\s*<th> <b>Valor Multa\(R\$\)</b> </th>\s*<th> <b>Valor a Pagar\(R\$\)</b> </th>\s*</tr>\s*<tr>\s*<td>(?<orgao>.*?)</td>\s*<td>(?<numeroait>.*?)</td>\s*<td>(?<datainfracao>.*?)</td>\s*<td>(?<local>.*?)</td>\s*<td>(?<valor>.*?)</td>\s*<td>(?<valorapagar>.*?)</td>\s*</tr>\s*</table>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                for (int i = 0; i < ret3.Count; i++)
                {
                    campos.Add(new Campo(++ord, 4, "CÓDIGO INFRAÇÃO", ret3[i].Groups["codigo"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, null, ret3[i].Groups["descricao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++ord, 4, "LOCAL", ret3[i].Groups["local"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaDupla, false));
                    campos.Add(new Campo(++ord, 4, "DATA INFRAÇÃO", ret3[i].Groups["datainfracao"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, "VENCIMENTO", ret3[i].Groups["vencimento"].Value.Trim(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, "SITUAÇÃO", ret3[i].Groups["situacao"].Value.Trim().ToUpper(), TipoCampoEnum.CampoLinhaUnica, false));
                    campos.Add(new Campo(++ord, 4, "VALOR", ret3[i].Groups["valor"].Value.Trim(), TipoCampoEnum.CampoLinhaUnicaValorNegativoVermelho, true));
                }
            }


            return (campos, veiculo);
        }
    }
}
