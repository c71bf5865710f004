/*
 * Exception for lookup errors, thrown by the DF service with a SOAP fault text or a
 * vehicle-not-found message.
 */
using System;

namespace velreZo.CheckPlaca.App.Exceptions
{
    public class CheckPlacaException : Exception
    {
        public CheckPlacaException(string message) : base(message)
        {
        }

        public CheckPlacaException(string message, bool opcao1, bool opcao2, bool opcao3, bool opcao4, bool opcao5, bool erroDeConexao) : base(message)
        {
        }
    }
}
