/*
 * Holds a Google user's name, email and picture Uri.
 */
using System;

namespace velreZo.CheckPlaca.App.Models
{
    public class GoogleUser
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public Uri Picture { get; set; }
    }
}
