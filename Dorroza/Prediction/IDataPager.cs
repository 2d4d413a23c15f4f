/*
 * Pages through remote records updated since a given time, handing each page to a processor.
 */
using Dorroza.Data.Site;

namespace Dorroza.Prediction;

internal interface IDataPager
{
    Task<bool> PageAsync<T>(DateTimeOffset? updatedSince, int pageSize, Func<PagedRequest, Task<(T[]?, DateTimeOffset?)>> getAsync, Func<T[], DateTimeOffset, Task> processAsync);
}
