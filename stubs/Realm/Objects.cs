// Stands in for Realm: the object base classes, interfaces and accessors that stored classes build on.
// Objects stay unmanaged: the store keeps the instances themselves, so woven properties read their own fields.
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Realms.Schema;
using Realms.Weaving;

namespace Realms;

/// <summary>Common surface of stored objects. Defaults serve classes whose generated half holds none of it.</summary>
public interface IRealmObjectBase
{
    IRealmAccessor Accessor => null;

    bool IsManaged => false;

    bool IsValid => true;

    bool IsFrozen => false;

    Realm Realm => null;

    ObjectSchema ObjectSchema => null;

    DynamicObjectApi DynamicApi => new(this);

    int BacklinksCount => 0;
}

public interface ISettableManagedAccessor
{
    /// <summary>
    /// The default body does nothing, so objects added to a Realm keep reading their own fields. In
    /// Realm, generated classes implement this method to switch the object to a managed accessor
    /// that reads and writes the database.
    /// </summary>
    void SetManagedAccessor(IRealmAccessor managedAccessor, IRealmObjectHelper helper = null, bool update = false, bool skipDefaults = false)
    {
    }
}

/// <summary>A top-level stored object.</summary>
public interface IRealmObject : IRealmObjectBase, ISettableManagedAccessor
{
}

/// <summary>An object stored only inside its parent.</summary>
public interface IEmbeddedObject : IRealmObjectBase, ISettableManagedAccessor
{
}

public interface IRealmAccessor
{
    bool IsManaged { get; }

    bool IsValid { get; }

    bool IsFrozen { get; }

    Realm Realm { get; }

    ObjectSchema ObjectSchema { get; }

    DynamicObjectApi DynamicApi { get; }

    int BacklinksCount { get; }

    TypeInfo GetTypeInfo(IRealmObjectBase obj);

    void SubscribeForNotifications(Action<string> notifyPropertyChangedDelegate);

    void UnsubscribeFromNotifications();
}

/// <summary>Accessor of an object that is not bound to a database: values live in the generated class's fields.</summary>
public abstract class UnmanagedAccessor : IRealmAccessor
{
    private readonly Type _objectType;
    private Action<string> _onPropertyChanged;

    protected UnmanagedAccessor(Type objectType) => _objectType = objectType;

    public bool IsManaged => false;

    public bool IsValid => true;

    public bool IsFrozen => false;

    public Realm Realm => null;

    public abstract ObjectSchema ObjectSchema { get; }

    public DynamicObjectApi DynamicApi => null;

    public int BacklinksCount => 0;

    public TypeInfo GetTypeInfo(IRealmObjectBase obj) => obj.GetType().GetTypeInfo();

    public abstract RealmValue GetValue(string propertyName);

    public abstract void SetValue(string propertyName, RealmValue val);

    public abstract void SetValueUnique(string propertyName, RealmValue val);

    public abstract IList<T> GetListValue<T>(string propertyName);

    public abstract ISet<T> GetSetValue<T>(string propertyName);

    public abstract IDictionary<string, TValue> GetDictionaryValue<TValue>(string propertyName);

    public void SubscribeForNotifications(Action<string> notifyPropertyChangedDelegate) => _onPropertyChanged = notifyPropertyChangedDelegate;

    public void UnsubscribeFromNotifications() => _onPropertyChanged = null;

    protected void RaisePropertyChanged([CallerMemberName] string propertyName = "") => _onPropertyChanged?.Invoke(propertyName);

    public override string ToString() => _objectType.Name;
}

/// <summary>Accessor of an object bound to a database: values are kept by column name.</summary>
public abstract class ManagedAccessor : IRealmAccessor
{
    private readonly Dictionary<string, RealmValue> _values = new();
    private Action<string> _onPropertyChanged;

    public bool IsManaged => true;

    /// <summary>
    /// Stays true after the object is removed, whereas in Realm a managed object's IsValid turns
    /// false once it is deleted.
    /// </summary>
    public bool IsValid => true;

    public bool IsFrozen => false;

    public Realm Realm { get; internal set; }

    public ObjectSchema ObjectSchema { get; internal set; }

    public DynamicObjectApi DynamicApi => null;

    public int BacklinksCount => 0;

    public TypeInfo GetTypeInfo(IRealmObjectBase obj) => obj.GetType().GetTypeInfo();

    public RealmValue GetValue(string propertyName) => _values.TryGetValue(propertyName, out var value) ? value : RealmValue.Null;

    public void SetValue(string propertyName, RealmValue val)
    {
        _values[propertyName] = val;
        _onPropertyChanged?.Invoke(propertyName);
    }

    public void SetValueUnique(string propertyName, RealmValue val)
    {
        if (_values.ContainsKey(propertyName))
        {
            throw new InvalidOperationException("Once set, primary key properties may not be modified.");
        }

        SetValue(propertyName, val);
    }

    public void SubscribeForNotifications(Action<string> notifyPropertyChangedDelegate) => _onPropertyChanged = notifyPropertyChangedDelegate;

    public void UnsubscribeFromNotifications() => _onPropertyChanged = null;
}

/// <summary>Base of the woven classes (RealmObject, EmbeddedObject).</summary>
public abstract class RealmObjectBase : IRealmObjectBase, INotifyPropertyChanged, IReflectableType
{
    private readonly Dictionary<string, RealmValue> _values = new();
    private readonly Dictionary<string, object> _collections = new();

    /// <summary>
    /// Stays false even after Realm.Add sets Realm, because objects are never switched to a managed
    /// accessor. In Realm, IsManaged turns true once the object is added.
    /// </summary>
    public bool IsManaged => false;

    /// <summary>
    /// Likewise stays true after the object is removed from its Realm, where Realm would report
    /// false.
    /// </summary>
    public bool IsValid => true;

    public bool IsFrozen => false;

    /// <summary>The database the object was added to (null before).</summary>
    public Realm Realm { get; internal set; }

    public ObjectSchema ObjectSchema => null;

    public DynamicObjectApi DynamicApi => new(this);

    public int BacklinksCount => 0;

    IRealmAccessor IRealmObjectBase.Accessor => null;

    public event PropertyChangedEventHandler PropertyChanged;

    protected RealmValue GetValue(string propertyName) => _values.TryGetValue(propertyName, out var value) ? value : RealmValue.Null;

    protected void SetValue(string propertyName, RealmValue val)
    {
        _values[propertyName] = val;
        RaisePropertyChanged(propertyName);
    }

    protected void SetValueUnique(string propertyName, RealmValue val)
    {
        if (_values.ContainsKey(propertyName))
        {
            throw new InvalidOperationException("Once set, primary key properties may not be modified.");
        }

        SetValue(propertyName, val);
    }

    /// <summary>The object's list under a name; the same list is answered each time.</summary>
    protected IList<T> GetListValue<T>(string propertyName)
    {
        if (!_collections.TryGetValue(propertyName, out var list))
        {
            _collections[propertyName] = list = new List<T>();
        }

        return (IList<T>)list;
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
    }

    protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        OnPropertyChanged(propertyName);
    }

    public TypeInfo GetTypeInfo() => GetType().GetTypeInfo();
}

public abstract class RealmObject : RealmObjectBase, IRealmObject
{
}

public abstract class EmbeddedObject : RealmObjectBase, IEmbeddedObject
{
}
