/*
 * ISetting exposes the shared record fields read-only; Setting implements them with public
 * setters, so every concrete record carries Change, Disabled, Deleted, Number and Updated.
 */
using System;

namespace Dorroza.Settings.Site;

public interface ISetting
{
    Guid? Change { get; }

    bool Disabled { get; }

    bool Deleted { get; }

    int Number { get; }

    DateTimeOffset Updated { get; }
}

public abstract class Setting : ISetting
{
    public Guid? Change { get; set; }

    public bool Disabled { get; set; }

    public bool Deleted { get; set; }

    public int Number { get; set; }

    public DateTimeOffset Updated { get; set; }
}
