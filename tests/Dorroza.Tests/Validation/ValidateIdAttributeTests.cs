using System.ComponentModel.DataAnnotations;
using Dorroza.DataAnnotations;
using Dorroza.Validation;
using Microsoft.Extensions.DependencyInjection;

namespace Dorroza.Tests.Validation;

public class ValidateIdAttributeTests
{
    public interface ITestProvider : IIdValidationProvider<int>;

    private sealed class TestProvider(IEnumerable<IIdValidator<int>> validators) : IntIdValidationProvider(validators), ITestProvider;

    private sealed class KnownIds(string type, params int[] ids) : IIntIdValidator
    {
        public string Type => type;
        public bool Validate(int id, IValidationContext context) => ids.Contains(id) && context.ObjectInstance is Model;
    }

    private sealed class Model
    {
        [ValidateIntId<ITestProvider>] public int? DestinationNumber { get; set; }
        [ValidateIntId<ITestProvider>] public List<int>? ItemFormats { get; set; }
        [ValidateIntId<ITestProvider>(Type = "Destination")] public int Other { get; set; }
    }

    private static List<ValidationResult> Validate(Model model)
    {
        var services = new ServiceCollection()
            .AddSingleton<IIntIdValidator>(new KnownIds("Destination", 1, 2))
            .AddSingleton<IIntIdValidator>(new KnownIds("ItemFormat", 5))
            .AddSingleton<ITestProvider>(i => new TestProvider(i.GetServices<IIntIdValidator>()))
            .BuildServiceProvider();
        var results = new List<ValidationResult>();
        Validator.TryValidateObject(model, new ValidationContext(model, services, null), results, true);
        return results;
    }

    [Fact]
    public void Ids_AreCheckedByTheValidatorOfTheTypeThePropertyNames()
    {
        Assert.Empty(Validate(new Model { DestinationNumber = 1, ItemFormats = [5], Other = 2 }));
        Assert.Empty(Validate(new Model { Other = 1 }));

        var results = Validate(new Model { DestinationNumber = 3, ItemFormats = [5, 6], Other = 5 });

        Assert.Equal(["DestinationNumber", "ItemFormats", "Other"], results.Select(i => i.MemberNames.Single()).Order());
    }
}
