/*
 * Paging parameters with an optional UpdatedSince cutoff.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Data.Site
{
    public class PagedRequest : IPagedRequest
    {
        /// <summary>
        /// Validation rejects zero and negative values, so the first page is 1.
        /// </summary>
        [Range(1, int.MaxValue)]
        public int Page { get; set; }

        [Range(1, int.MaxValue)]
        public int PageSize { get; set; }

        public DateTimeOffset? UpdatedSince { get; set; }
    }
}
