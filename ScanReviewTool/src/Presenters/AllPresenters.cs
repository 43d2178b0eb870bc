/*
 * Exposes one shared MainReviewPresenter, built lazily on first property access and reused on
 * every later access.
 */
using System;

namespace ScanReviewTool.Presenters
{
    public static class AllPresenters
    {
        public static MainReviewPresenter MainReviewPresenter => 
            _lazyMainReviewPresenter.Value;

        private static readonly Lazy<MainReviewPresenter> _lazyMainReviewPresenter = 
            new Lazy<MainReviewPresenter>(() => new MainReviewPresenter() );
    }
}
