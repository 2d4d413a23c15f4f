/*
 * Receives actions to run; OrderChangeNotifier sends every event invocation through it.
 */
namespace Dorroza.State;

using System;

internal interface IEventDispatcher
{
    void Dispatch(Action value);
}
