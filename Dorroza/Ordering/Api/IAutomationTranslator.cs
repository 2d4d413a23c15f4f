/*
 * Declares applying an API order automation onto a state NewOrder.
 */
using Dorroza.Api.Order.Automation;
using Dorroza.State.Services;

namespace Dorroza.Ordering.Api;

internal interface IAutomationTranslator
{
    void Translate(OrderAutomation automation, NewOrder order);
}
