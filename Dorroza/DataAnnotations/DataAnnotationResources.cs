namespace Dorroza.DataAnnotations;

/// <summary>
/// The messages of the validation attributes, named by their ErrorMessageResourceName.
/// </summary>
public static class DataAnnotationResources
{
    public static string RequiredField => "The {0} field is required.";
}
