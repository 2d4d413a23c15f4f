/*
 * Pulls records page by page through a caller-supplied fetch function, starting at page 1 with a
 * fixed page size and an optional updated-since filter. Each non-empty page is handed, with its
 * stop time, to a processing function, and the loop ends when a page comes back shorter than the
 * page size.
 */
using Dorroza.Data.Site;
using Dorroza.Prediction.Site;
using System;
using System.Threading.Tasks;

namespace Dorroza.Prediction
{
    internal class DataPager : IDataPager
    {
        #region Methods

        public async Task<Boolean> PageAsync<T>(DateTimeOffset? updatedSince, Int32 pageSize, Func<PagedRequest, Task<(T[]?, DateTimeOffset?)>> getAsyncFunc, Func<T[], DateTimeOffset, Task> processAsyncFunc)
        {
            PagedRequest pagedRequest;
            T[]? records;
            DateTimeOffset? stopUpdatedTime;

            pagedRequest = new PagedRequest();
            pagedRequest.Page = 1;
            pagedRequest.PageSize = pageSize;
            pagedRequest.UpdatedSince = updatedSince;

            do
            {
                (records, stopUpdatedTime) = await getAsyncFunc(pagedRequest);

                // A null page reports failure, and a null stop time ends paging as success without
                // processing that page. With pageSize 100, pages of 100, 100 and 37 records make
                // three fetches, and the short third page stops the loop.
                if (records == null)
                {
                    return false;
                }

                if (stopUpdatedTime == null)
                {
                    return true;
                }

                if (records.Length > 0)
                {
                    await processAsyncFunc(records, stopUpdatedTime.Value);

                    pagedRequest.Page++;
                }
            }
            while (records?.Length >= pageSize);

            return true;
        }

        #endregion
    }
}
