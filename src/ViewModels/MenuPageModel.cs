/*
 * Lists the side menu entries, each giving a title and the page type it opens, in display order:
 * query, favorites and contact.
 */
using System.Collections.Generic;
using velreZo.CheckPlaca.App.Models;
using velreZo.CheckPlaca.App.Views;

namespace velreZo.CheckPlaca.App.ViewModels
{
    public class MenuPageModel
    {
        public List<MenuItem> MenuItems { get; set; } = new List<MenuItem>
        {
            new MenuItem(typeof(SinespConsultaPage)) { Title = "Consulta" },
            new MenuItem(typeof(FavoritosPage)) { Title = "Favoritos" },
            new MenuItem(typeof(FaleConoscoPage)) { Title = "Fale Conosco" },
        };
    }
}
