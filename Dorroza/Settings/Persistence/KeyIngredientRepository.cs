/*
 * Binds the shared settings repository to KeyIngredient settings, stored as
 * KeyIngredientSettingInfo rows, tracked under the name "KeyIngredient", at version 1.
 */
using Dorroza.Settings.Persistence.Conversion;
using Dorroza.Settings.Persistence.Model;
using Dorroza.Settings.Site;
namespace Dorroza.Settings.Persistence;

internal class KeyIngredientRepository(IDbContextFactory contextFactory, ISettingConverter converter)
    : SettingRepository<KeyIngredient, KeyIngredientSettingInfo, SettingsDbContext>("KeyIngredient", contextFactory, converter, i => i.Set<KeyIngredientSettingInfo>(), currentVersion: 1), IKeyIngredientRepository;
