/*
 * One stored event row: which device sent it and at what sequence, when it was created and
 * received, its versioned command, the affected object and an ignored flag.
 */
using System;

namespace Dorroza.State.Persistence
{
   internal class EventInfo
   {
      public int Id { get; set; }
      public int Device { get; set; }
      public int Sequence { get; set; }
      public DateTimeOffset Created { get; set; }
      public DateTimeOffset Received { get; set; }

      public string Type { get; set; }
      /// <summary>
      /// Left at 0, EF omits it and the column takes its database default of 1.
      /// </summary>
      public int CommandVersion { get; set; }
      public string Command { get; set; }

      public Guid ObjectId { get; set; }
      public int Version { get; set; }

      public bool Ignored { get; set; }
   }
}
