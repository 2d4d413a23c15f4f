/*
 * Holds a modifier's display name, quantity and highlight flag.
 */
namespace Dorroza.Shell.Stations.Expo.Models;

public class ExpoItemModifier
{
	public bool Highlight { get; set; }

	public string Name { get; set; } = "";

	public int Quantity { get; set; }
}
