/*
 * A string property row, identified uniquely by its key.
 */
namespace Dorroza.State.Persistence
{
   internal class KeyValuePair
   {
      public string Key { get; set; }
      public string Value { get; set; }
   }
}
