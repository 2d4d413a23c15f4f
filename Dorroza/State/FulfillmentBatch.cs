

/*
 * Holds a batch identity, a Guid and its creation time, both fixed at construction.
 */
namespace Dorroza.State

{
    class FulfillmentBatch : IFulfillmentBatch
    {
        public FulfillmentBatch(Guid id, DateTimeOffset created)
        {
            CreatedTime = created;
            Id = id;
        }

        public DateTimeOffset CreatedTime { get; }

        public Guid Id { get; }
    }
}
