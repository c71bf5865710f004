/*
 * Sign-in contract whose login result arrives through a callback, plus logout.
 */
using System;
using velreZo.CheckPlaca.App.Models;

namespace velreZo.CheckPlaca.App.Interfaces
{
    public interface IGoogleManager
    {
        void Login(Action<GoogleUser, string> OnLoginComplete);
        void Logout();
    }
}
