using System.Reflection;

namespace veldeRen.Tests.Application;

/// <summary>
/// A stand-in for an interface the test does not exercise: each call runs the answer set for the
/// method's name and is recorded; a method without an answer throws.
/// </summary>
public class Fake<T> : DispatchProxy
    where T : class
{
    public Dictionary<string, Func<object?[], object?>> Answers { get; } = new();

    public List<(string Method, object?[] Args)> Calls { get; } = new();

    public static (T Instance, Fake<T> Fake) Create()
    {
        var instance = DispatchProxy.Create<T, Fake<T>>();
        return (instance, (Fake<T>)(object)instance);
    }

    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        Calls.Add((targetMethod!.Name, args ?? []));
        return Answers.TryGetValue(targetMethod.Name, out var answer)
            ? answer(args ?? [])
            : throw new NotSupportedException($"{typeof(T).Name}.{targetMethod.Name} is not expected here.");
    }
}
