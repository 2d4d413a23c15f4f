using System.Reflection;

namespace Dorroza.Tests.Printing;

/// <summary>
/// Stands in for a service of another part: each named member answers through its handler, and
/// every other member gives its type's default (a completed task for tasks).
/// </summary>
public class Fake<T> : DispatchProxy where T : class
{
    private Dictionary<string, Func<object?[], object?>> _handlers = [];

    public static T With(params (string Member, Func<object?[], object?> Handler)[] handlers)
    {
        var proxy = Create<T, Fake<T>>();
        ((Fake<T>)(object)proxy)._handlers = handlers.ToDictionary(i => i.Member, i => i.Handler);
        return proxy;
    }

    protected override object? Invoke(MethodInfo? method, object?[]? args)
    {
        // A property is named without its get_ prefix.
        if (_handlers.TryGetValue(method!.Name.StartsWith("get_") ? method.Name[4..] : method.Name, out var handler))
            return handler(args ?? []);

        var type = method.ReturnType;
        if (type == typeof(Task))
            return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            return typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(type.GetGenericArguments()[0])
                .Invoke(null, [type.GetGenericArguments()[0].IsValueType ? Activator.CreateInstance(type.GetGenericArguments()[0]) : null]);
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
