/*
 * Plain settings for the rate-app prompt: a next-ask time, a wait span, a repeat flag and a
 * Version.
 */
using System;

namespace velreZo.CheckPlaca.App.Models
{
    public class RateApp
    {
        public DateTime AskAgain { get; set; }

        public TimeSpan RemindLaterTimeToWait { get; set; }

        public bool AskForRateAppAgain { get; set; }

        public Version UltimaSolicitacao { get; set; }
    }
}
