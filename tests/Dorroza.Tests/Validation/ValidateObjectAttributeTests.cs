using System.ComponentModel.DataAnnotations;
using Dorroza.State.Services;

namespace Dorroza.Tests.Validation;

public class ValidateObjectAttributeTests
{
    [Fact]
    public void AModifierListHoldingNull_FailsValidation_InsteadOfThrowing()
    {
        var item = new NewItem { Name = "Burger", Quantity = 1, Modifiers = [null!] };
        var results = new List<ValidationResult>();

        Assert.False(Validator.TryValidateObject(item, new ValidationContext(item), results, true));
        Assert.Equal("The Modifiers field cannot contain a null item.", Assert.Single(results).ErrorMessage);
    }
}
