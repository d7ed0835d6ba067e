/*
 * Reaches non-public members of other types through reflection. Instance properties are read and
 * written through delegates bound to their accessors, instance methods and static methods of a
 * named type are invoked, and a non-public instance method can be attached as an event handler.
 * When the member is not found, each helper returns default or null, or does nothing, so a missing
 * member shows only as an absent effect.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Components.MAUI.Helpers;

/// <summary>
/// Class uses reflection to set or get non public properties and methods.
/// </summary>
public static class InternalAccessHelper
{
    public static void SetProperty<TClass, TProp>(TClass instance, string propertyName, TProp value)
    {
	    // The lookup uses the static type TClass, not the runtime type of instance, so a property
	    // declared only on a derived class is not found.
	    PropertyInfo info = typeof(TClass).GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Instance);
	    if(info?.SetMethod != null)
	    {
		    // The open-instance delegate takes the instance as its first argument, and
		    // CreateDelegate throws if TProp is not compatible with the property's type.
		    Action<TClass, TProp> method = (Action<TClass, TProp>)Delegate.CreateDelegate(typeof(Action<TClass,TProp>), info.SetMethod);
		    method(instance, value);
	    }
    }

    public static TProp GetProperty<TClass, TProp>(TClass instance, string propertyName)
    {
	    PropertyInfo info = typeof(TClass).GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Instance);
	    if(info?.GetMethod != null)
	    {
		    Func<TClass, TProp> method = (Func<TClass, TProp>)Delegate.CreateDelegate(typeof(Func<TClass,TProp>), info.GetMethod);
		    return method(instance);
	    }

	    return default;
    }

    public static object CallMethod<TClass>(TClass instance, string methodName, params object[] args) {
        // Unlike the property helpers, this looks the method up on the runtime type, so a null
        // instance throws here; a name shared by several overloads makes GetMethod throw
        // AmbiguousMatchException.
        Type type = instance.GetType();
        MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);
        if (method != null) {
	        return method.Invoke(instance, args);
        }

        return null;
    }

    public static object CallExtensionMethod([NotNull] Type type, string methodName, params object[] args) {
	    Assembly mauiControlsAssembly = type.Assembly;
        // Looks up the given type by its full name in its own assembly; returns null when it is
        // not found.
        Type extensionClass = mauiControlsAssembly.GetType(type.FullName, false);

        if (extensionClass is not null) {
	        // Only non-public static methods are searched here, while the overload below also
	        // accepts public ones.
	        MethodInfo method = extensionClass.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Static);
	        return method?.Invoke(null, args);
        }

        return null;
    }

    // Example:
    // InternalAccessHelper.CallExtensionMethod(typeof(Microsoft.Maui.Controls.View), "Microsoft.Maui.Controls.ViewExtensions", "InvalidateMeasure", view); 
    public static object CallExtensionMethod([NotNull] Type type, string extensionClassFullName, string methodName, params object[] args) {
	    Assembly mauiControlsAssembly = type.Assembly;
	    Type extensionClass = mauiControlsAssembly.GetType(extensionClassFullName, false);

	    if (extensionClass is not null) {
		    MethodInfo method = extensionClass.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public);
		    return method?.Invoke(null, args);
	    }

	    return null;
    }

    public static void SubscribeInternalMethod<TMethodClass, TEventClass>(string eventMethodName, string eventName, object firstArgument, object target)
    {
	    Type holderType = typeof(TMethodClass);
	    MethodInfo method = holderType.GetMethod(eventMethodName, BindingFlags.NonPublic | BindingFlags.Instance);
	    if (method is null)
		    return;

	    EventInfo eventInfo = typeof(TEventClass).GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
	    if (eventInfo is null)
		    return;

	    // The method is bound as a closed delegate over firstArgument, which must be a
	    // TMethodClass instance, and is added to target's event, so the handler's owner and the
	    // event source can be different objects.
	    Delegate eventHandlerDelegate = Delegate.CreateDelegate(eventInfo.EventHandlerType, firstArgument, method);
	    eventInfo.AddEventHandler(target, eventHandlerDelegate);
    }
}
