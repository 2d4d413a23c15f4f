/*
 * Three work states, from Backlog through InProgress to Finished, with Backlog as zero.
 */
namespace Dorroza.Historical;

public enum Status
{
    Backlog,
    InProgress,
    Finished
}
