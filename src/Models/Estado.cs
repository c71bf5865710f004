/*
 * Immutable pairing of a state's abbreviation and name with an associated Type, all set only
 * through the constructor.
 */
using System;

namespace velreZo.CheckPlaca.App.Models
{
	public class Estado
	{
		public string Sigla { get; private set; }

		public string Nome { get; private set; }

		public Type TargetType { get; private set; }

		public Estado(string sigla, string nome, Type target)
		{
			this.Sigla = sigla;
			this.Nome = nome;
			this.TargetType = target;
		}
	}
}
