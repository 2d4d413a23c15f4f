/*
 * Named threshold whose Value is a TimeSpan.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Settings.Site;

public class Threshold : NamedSetting
{
    public TimeSpan Value { get; set; }
}
