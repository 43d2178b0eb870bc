/*
 * Holds one shared main presenter, built on first use.
 */
using System;

namespace WelcomeLauncher.Presenters
{
    public static class AllPresenters
    {
        public static MainWelcomePresenter MainWelcomePresenter =>
            _lazyMainWelcomePresenter.Value;

        /// <summary>
        /// Lazy's default mode builds it only once, even if threads race.
        /// </summary>
        private static readonly Lazy<MainWelcomePresenter> _lazyMainWelcomePresenter =
            new Lazy<MainWelcomePresenter>(() => new MainWelcomePresenter());
    }
}
