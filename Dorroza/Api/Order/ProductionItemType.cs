/*
 * Kinds of production item, Make or Expo; Make is the default.
 */
namespace Dorroza.Api.Order;

public enum ProductionItemType { Make, Expo }
