using System.Reflection;

namespace Dorroza.Tests;

/// <summary>
/// A stand-in for an interface of another part: members named in the handlers run them (a name may
/// carry "/count" to pick an overload by its number of arguments, and a Func&lt;object?[], object?&gt;
/// handler gets the arguments as they are), the rest return defaults (completed tasks), and event
/// handlers are kept so the test can raise them.
/// </summary>
public class Fake : DispatchProxy
{
    private Dictionary<string, Delegate> _handlers = [];
    private readonly Dictionary<string, Delegate?> _events = [];

    public static T Of<T>(params (string Name, Delegate Handler)[] handlers) where T : class
    {
        var proxy = Create<T, Fake>();
        ((Fake)(object)proxy)._handlers = handlers.ToDictionary(h => h.Name, h => h.Handler);
        return proxy;
    }

    public static void Raise(object fake, string eventName, params object?[] args)
        => ((Fake)fake)._events.GetValueOrDefault(eventName)?.DynamicInvoke(args);

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        if (_handlers.TryGetValue($"{method!.Name}/{args?.Length ?? 0}", out var handler) || _handlers.TryGetValue(method.Name, out handler))
            return handler is Func<object?[], object?> raw ? raw(args ?? []) : handler.DynamicInvoke(args);

        if (method.Name.StartsWith("add_"))
            _events[method.Name[4..]] = Delegate.Combine(_events.GetValueOrDefault(method.Name[4..]), (Delegate)args![0]!);
        else if (method.Name.StartsWith("remove_"))
            _events[method.Name[7..]] = Delegate.Remove(_events.GetValueOrDefault(method.Name[7..]), (Delegate)args![0]!);

        var type = method.ReturnType;
        if (type == typeof(Task))
            return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var result = type.GetGenericArguments()[0];
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(result)
                .Invoke(null, [result.IsValueType ? Activator.CreateInstance(result) : null]);
        }
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
