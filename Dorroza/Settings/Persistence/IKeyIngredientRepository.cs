using Dorroza.Settings.Site;

namespace Dorroza.Settings.Persistence;

/// <summary>
/// Stores the KeyIngredient records.
/// </summary>
internal interface IKeyIngredientRepository : ISettingRepository<KeyIngredient>;
