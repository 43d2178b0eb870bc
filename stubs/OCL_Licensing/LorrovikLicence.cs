// Stand-in for the maker's OCL_Licensing library and its licence server (cannot be had). It never
// yields a valid licence: there is no key, no trial and no server answer, and nothing can set one.
using System;
using OCL_Logging;

namespace OCL_Licensing
{
    /// <summary>The licence the program runs under: its validity, expiry, trial state and features.</summary>
    public sealed class LorrovikLicence
    {
        private LorrovikLicence(string problem)
        {
            Problem = problem;
        }

        public bool IsValid => false;
        public bool IsExpired => false;
        public bool IsTrial => false;

        /// <summary>Why the licence is not valid.</summary>
        public string Problem { get; }

        public bool HasFeature(string featureName) => false;

        internal static LorrovikLicence Unlicensed(string problem) => new LorrovikLicence(problem);
    }

    /// <summary>Finds the licence of a product: a stored key, a trial, or the licence server.</summary>
    public static class LicenceSource
    {
        public const string NoLicenceProblem = "No licence is installed, and the licence server cannot be reached.";

        public static string PurchasePageUrl => "https://purchase.example/redact";

        public static LorrovikLicence Load(string product)
        {
            Log.Info($"No licence found for {product}");
            return LorrovikLicence.Unlicensed(NoLicenceProblem);
        }

        /// <summary>Installs an offline licence key or licence file; always refused here.</summary>
        public static bool Install(string product, string keyOrFile, out string error)
        {
            error = "The licence key or file is not valid for this product.";
            Log.Warning($"Licence refused for {product}");
            return false;
        }

        /// <summary>Asks the licence server for a subscription, or reports finalised pages to it; it never answers.</summary>
        public static bool ContactServer(string product, string request, out string error)
        {
            error = "The licence server cannot be reached.";
            Log.Warning($"Licence server request '{request}' for {product} failed: {error}");
            return false;
        }
    }
}
