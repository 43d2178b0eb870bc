using System.Collections.Generic;
using OCL_Trapeze;

namespace RapidRedact
{
	/// <summary>
	/// The pages the engine deleted or inserted, as ranges of page numbers in ascending order.
	/// </summary>
	public class PageNumsAsRanges
	{
		public class PageRange
		{
			public PageRange(int first, int pageCount)
			{
				First = first;
				PageCount = pageCount;
			}
			public int First { get; }
			public int Last => First + PageCount - 1;
			public int PageCount { get; }
		}

		public PageNumsAsRanges(PagesDeletedEventArgs e)
		{
			PageRanges = new List<PageRange> { new PageRange(e.FirstPageNum, e.PageCount) };
		}

		public PageNumsAsRanges(PagesInsertedEventArgs e)
		{
			PageRanges = new List<PageRange> { new PageRange(e.FirstPageNum, e.PageCount) };
		}

		public IEnumerable<PageRange> PageRanges { get; }
	}
}
