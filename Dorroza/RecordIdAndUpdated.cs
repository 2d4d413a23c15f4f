/*
 * Pairs a record's Guid with an optional last-update time.
 */
using System;

namespace Dorroza
{
    public class RecordIdAndUpdated
    {
        public Guid Id { get; set; }
        
        public DateTimeOffset? Updated { get; set; }

        /// <summary>
        /// The parameterless constructor allows an instance to be created first and its properties
        /// set afterwards.
        /// </summary>
        public RecordIdAndUpdated()
        {
        }

        public RecordIdAndUpdated(Guid id, DateTimeOffset? updated)
        {
            Id = id;
            Updated = updated;
        }
    }
}
