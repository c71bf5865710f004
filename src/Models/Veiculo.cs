/*
 * Plain holder for vehicle details and search inputs that repeats several Denatran fields with no
 * plate. It spells the document property CpfCnpj, while Denatran uses CPFCNPJ.
 */
using System;

namespace velreZo.CheckPlaca.App.Models
{
    public class Veiculo
    {
		public String MarcaModelo { get; set; }		
		public String AnoFabricacaoModelo { get; set; }
		public String Cor { get; set; }		
		public String Municipio { get; set; }
		public String Estado { get; set; }
		public string TipoPesquisaSelecionado { get; set; }
		public string Renavam { get; set; }
		public string Chassi { get; set; }
		public string CdSeguranca { get; set; }
		public string CpfCnpj { get; set; }
	}
}
