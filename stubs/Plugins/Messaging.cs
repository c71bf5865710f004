// Stand-in for Plugin.Messaging (not the real plug-in): the e-mail it would send is reported on the console.
using System;

namespace Plugin.Messaging
{
    public interface IEmailTask
    {
        bool CanSendEmail { get; }

        void SendEmail(string to, string subject, string message);
    }

    public interface IMessaging
    {
        IEmailTask EmailMessenger { get; }
    }

    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new Mensageiro();

        private class Mensageiro : IMessaging, IEmailTask
        {
            public IEmailTask EmailMessenger => this;

            public bool CanSendEmail => true;

            public void SendEmail(string to, string subject, string message) =>
                Console.WriteLine($"[E-mail] para {to}: {subject}{Environment.NewLine}{message}");
        }
    }
}
