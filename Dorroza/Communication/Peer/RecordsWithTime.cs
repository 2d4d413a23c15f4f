/*
 * Pairs records with an optional timestamp; the list is kept as passed, not copied.
 */
namespace Dorroza.Communication.Peer;

public class RecordsWithTime<T>
{
    public RecordsWithTime(List<T> records, DateTimeOffset? time)
    {
        Records=records;
        Time=time;
    }

    public List<T> Records { get; }

    public DateTimeOffset? Time { get; }
}
