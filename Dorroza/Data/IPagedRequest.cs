/*
 * Describes a paged request by its page number and page size; no bounds are enforced here.
 */
namespace Dorroza.Data;

public interface IPagedRequest
{
    int Page { get; }

    int PageSize { get; }
}
