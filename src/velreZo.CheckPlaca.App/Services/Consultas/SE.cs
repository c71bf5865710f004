// Placeholder: replaced by the SE consult.
using System;
using System.Threading.Tasks;

namespace velreZo.CheckPlaca.App.Services.Consultas
{
    public static class SE
    {
        public static Task<byte[]> CarregaCaptchaAsync() { throw new NotImplementedException(); }

        public static Task<string> ConsultarPlacaAsync(string renavam, string cdSeguranca, string captcha) { throw new NotImplementedException(); }
    }
}
