/*
 * Event data holding the number of one automatically redacted page.
 */
using System;

namespace RapidRedactSharedUI
{

    public class PageAutoRedactedEventArgs : EventArgs
    {
        public readonly int PageNum;

        public PageAutoRedactedEventArgs(int pageNum)
        {
            PageNum = pageNum;
        }
    }
}
