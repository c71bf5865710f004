/*
 * Persists app state in Xamarin.Essentials Preferences. Objects are stored as Json.NET strings
 * under their property names, and ShowDicaCaptcha is stored as a plain bool that defaults to true.
 * Each read deserializes afresh, so callers get new objects and must assign the property again to
 * save any change. Favorites are a list of Denatran entries keyed by Placa.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using velreZo.CheckPlaca.App.Models;
using Xamarin.Essentials;

namespace velreZo.CheckPlaca.App.Helpers
{
    public static class Settings
    {
        public static Denatran ConsultaSinesp
        {
            get => Ler<Denatran>(nameof(ConsultaSinesp));
            set => Gravar(nameof(ConsultaSinesp), value);
        }

        public static ResultadoConsulta InformacoesAdicionais
        {
            get => Ler<ResultadoConsulta>(nameof(InformacoesAdicionais));
            set
            {
                // Flattening happens before saving and changes the object passed in. For example,
                // a Campo with Titulo "X" and Campos [a, b] becomes [Grupo row with Valor "X", a,
                // b].
                if (value?.Campos != null)
                    value.Campos = Desagrupa(value.Campos);

                Gravar(nameof(InformacoesAdicionais), value);
            }
        }

        public static IEnumerable<Denatran> Favoritos => Ler<List<Denatran>>(nameof(Favoritos)) ?? new List<Denatran>();

        public static bool IsFavorito(string placa) => Favoritos.Any(x => x.Placa == placa);

        public static void AddFavorito(Denatran denatran)
        {
            // Any entry with the same Placa is removed first, which keeps favorites unique;
            // re-adding one moves it to the end.
            var favoritos = Favoritos.Where(x => x.Placa != denatran.Placa).ToList();
            favoritos.Add(denatran);
            Gravar(nameof(Favoritos), favoritos);
        }

        public static void DeleteFavorito(string placa) => Gravar(nameof(Favoritos), Favoritos.Where(x => x.Placa != placa).ToList());

        public static bool ShowDicaCaptcha
        {
            get => Preferences.Get(nameof(ShowDicaCaptcha), true);
            set => Preferences.Set(nameof(ShowDicaCaptcha), value);
        }

        // Os grupos (Titulo + Campos) viram uma linha de Grupo seguida dos seus campos, pois a página lista os campos pelo TipoCampoEnum.
        private static List<Campo> Desagrupa(IEnumerable<Campo> campos) =>
            campos.SelectMany(c => c.Titulo == null
                ? new[] { c }
                : new[] { new Campo(c.Ordem, c.Grupo, null, c.Titulo, TipoCampoEnum.Grupo) }.Concat(Desagrupa(c.Campos ?? new List<Campo>())))
                  .ToList();

        private static T Ler<T>(string chave) where T : class
        {
            // A missing key reads as null, which Favoritos turns into an empty list.
            var json = Preferences.Get(chave, null);
            return json == null ? null : JsonConvert.DeserializeObject<T>(json);
        }

        private static void Gravar(string chave, object valor) => Preferences.Set(chave, JsonConvert.SerializeObject(valor));
    }
}
