/*
 * Application kinds numbered from 1, each with a Display name and ShortName; zero is not a defined
 * member.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza;

public enum SystemApplicationType
{
    [Display(Name = "Bite", ShortName = "BiteApp")]
    Bite = 1,

    [Display(Name = "Order Life (OLO)", ShortName = "Olo")]
    Olo,

    [Display(Name = "Printer", ShortName = "Printer")]
    Printer
}
