/*
 * Holds one predicted-duration record as plain settable properties with no logic of its own.
 * DeletedTime is nullable, so a record may have no deletion time, while Updated always holds a
 * value.
 */
using System;

namespace Dorroza.Prediction.Site;

public class Duration

{
    public Guid       Id           { get; set; }
    public Guid       Item         { get; set; }
    public int        Step         { get; set; }
    public int        Predicted    { get; set; }
    public bool       Effective    { get; set; }
    public DateTimeOffset  Updated      { get; set; }
    public DateTimeOffset? DeletedTime { get; set; }

}
