/*
 * Defines a Realm object with four stored properties: a timestamp, a free-form RealmValue payload,
 * an int target code and a string ride id. Each public property forwards to an accessor. A new
 * instance uses an unmanaged accessor that keeps values in plain fields. When the object is added
 * to a realm, SetManagedAccessor swaps in a managed accessor that reads and writes the database by
 * stored name, and carries over the values set so far. The static constructor builds the schema
 * once and registers a BSON serializer that writes and reads the same four stored names.
 * PropertyChanged handlers are attached to whichever accessor is current, so they keep firing
 * after the swap.
 */
using Realms;
using MongoDB.Bson.Serialization;
using Realms.Schema;
using System;
using System.Collections.Generic;
using System.Reflection;
using Realms.Weaving;
using System.ComponentModel;
using Realms.Logging;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace veldeRen.Domain.Entities.OldVersion.Ios;

/// <summary>
/// The Woven attribute points Realm at the nested helper class, which is what Realm uses to create
/// instances and managed accessors for this type.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
[Realms.GeneratedAttribute]
[Realms.WovenAttribute(typeof(RealmJsonServiceEvent.RealmJsonServiceEventObjectHelper))]
[Realms.PreserveAttribute(AllMembers = true)]
public class RealmJsonServiceEvent : Realms.IRealmObject, Realms.IRealmObjectBase, Realms.ISettableManagedAccessor, INotifyPropertyChanged, IReflectableType
{
    /// <summary>
    /// Set once by the static constructor. The unmanaged accessor returns it as its ObjectSchema,
    /// so a detached instance already reports the full schema.
    /// </summary>
    [Obfuscation]
    public static Realms.Schema.ObjectSchema RealmSchema;

    /// <summary>
    /// MapTo sets the stored name, which is lowercase camel case, unlike the C# name. The same
    /// strings are hard-coded in the schema builder, both accessors and the serializer, so renaming
    /// a stored property means changing all of them together.
    /// </summary>
    [MapTo("fixTimeEpoch")]
    public DateTimeOffset FixTimeEpoch
    {
        get => Accessor.FixTimeEpoch;
        set => Accessor.FixTimeEpoch = value;
    }

    /// <summary>
    /// A RealmValue can hold any Realm-supported primitive or object, so the stored type of this
    /// property can differ from one object to the next.
    /// </summary>
    [MapTo("json")]
    public RealmValue Json
    {
        get => Accessor.Json;
        set => Accessor.Json = value;
    }

    [MapTo("targetSystem")]
    public int TargetSystem
    {
        get => Accessor.TargetSystem;
        set => Accessor.TargetSystem = value;
    }

    [MapTo("rideId")]
    public string RideId
    {
        get => Accessor.RideId;
        set => Accessor.RideId = value;
    }

    [Realms.Preserve]
    static RealmJsonServiceEvent()
    {
        // Each stored name passed here must match the MapTo names and the switch cases below. The
        // last argument of each call links the stored name back to its C# property.
        var schemaBuilder = new Realms.Schema.ObjectSchema.Builder("RealmJsonServiceEvent", Realms.Schema.ObjectSchema.ObjectType.RealmObject);
        // None of the primitive properties is declared as a primary key or indexed. This matches
        // TryGetPrimaryKeyValue returning false and SetValueUnique always throwing.
        schemaBuilder.Add(Realms.Schema.Property.Primitive("fixTimeEpoch", Realms.RealmValueType.Date, false, Realms.IndexType.None, false, "FixTimeEpoch"));
        schemaBuilder.Add(Realms.Schema.Property.RealmValue("json", "Json"));
        schemaBuilder.Add(Realms.Schema.Property.Primitive("targetSystem", Realms.RealmValueType.Int, false, Realms.IndexType.None, false, "TargetSystem"));
        schemaBuilder.Add(Realms.Schema.Property.Primitive("rideId", Realms.RealmValueType.String, false, Realms.IndexType.None, false, "RideId"));
        RealmSchema = schemaBuilder.Build();
        // Registering here ties serializer setup to type initialization, so it happens once,
        // before any instance is created or deserialized.
        Realms.Serialization.RealmObjectSerializer.Register(new RealmJsonServiceEventSerializer());
    }

    #region IRealmObject implementation
    Realms.IRealmAccessor Realms.IRealmObjectBase.Accessor => Accessor;

    private RealmJsonServiceEvent.IRealmJsonServiceEventAccessor _accessor;

    /// <summary>
    /// The unmanaged accessor is created lazily on first use. A freshly constructed object
    /// therefore works on its own, with default values, before it belongs to any realm.
    /// </summary>
    private IRealmJsonServiceEventAccessor Accessor => _accessor ??= new RealmJsonServiceEventUnmanagedAccessor(typeof(RealmJsonServiceEvent));

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public bool IsManaged => Accessor.IsManaged;

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public bool IsValid => Accessor.IsValid;

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public bool IsFrozen => Accessor.IsFrozen;

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public Realms.Realm Realm => Accessor.Realm;

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public Realms.Schema.ObjectSchema ObjectSchema => Accessor.ObjectSchema;

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public Realms.DynamicObjectApi DynamicApi => Accessor.DynamicApi;

    [System.Xml.Serialization.XmlIgnore]
    [System.Runtime.Serialization.IgnoreDataMember]
    public int BacklinksCount => Accessor.BacklinksCount;

    /// <summary>
    /// The cast requires the managed accessor to implement the property interface. The previous
    /// accessor is saved before it is replaced so that its values can be copied.
    /// </summary>
    void Realms.ISettableManagedAccessor.SetManagedAccessor(Realms.IRealmAccessor managedAccessor, IRealmObjectHelper helper, bool update, bool skipDefaults)
    {
        var accessor = (RealmJsonServiceEvent.IRealmJsonServiceEventAccessor)managedAccessor;
        var instance = _accessor;
        _accessor = accessor;

        // Values are copied only when both a helper and an earlier accessor exist. An instance
        // that never touched its accessor has nothing to copy.
        if (helper != null && instance != null)
        {
            accessor.FixTimeEpoch = instance.FixTimeEpoch;
            accessor.Json = instance.Json;
            // With skipDefaults set, a TargetSystem of 0 is not written. For example, an unmanaged
            // value of 0 leaves whatever the managed object already stores, while a value of 3 is
            // written. The other three properties are always copied.
            if (!skipDefaults || instance.TargetSystem != default(int))
            {
                accessor.TargetSystem = instance.TargetSystem;
            }
            accessor.RideId = instance.RideId;
        }

        // The notification subscription belonged to the old accessor. If handlers are attached, it
        // must be renewed on the new one, or listeners would go silent once the object is managed.
        if (_propertyChanged != null)
            SubscribeForNotifications();
    }

    private event PropertyChangedEventHandler _propertyChanged;
    /// <summary>
    /// The accessor subscription is made only when the first handler arrives and is dropped when
    /// the last one leaves. The accessor therefore holds at most one subscription, however many
    /// handlers there are.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add
        {
            if (_propertyChanged == null)
                SubscribeForNotifications();

            _propertyChanged += value;
        }

        remove
        {
            _propertyChanged -= value;

            if (_propertyChanged == null)
                UnsubscribeFromNotifications();
        }
    }

    /// <summary>
    /// Passed to the accessor as its notification callback. The accessor supplies the property
    /// name, which the default parameter value would otherwise fill in.
    /// </summary>
    private void RaisePropertyChanged([CallerMemberName] string propertyName = "") => _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private void SubscribeForNotifications()
    {
        Accessor.SubscribeForNotifications(RaisePropertyChanged);
    }

    private void UnsubscribeFromNotifications()
    {
        Accessor.UnsubscribeFromNotifications();
    }

    /// <summary>
    /// A RealmValue of type Null becomes a null reference and a null object becomes
    /// RealmValue.Null. The QueryArgument conversion goes through RealmValue, so instances can be
    /// used directly as query arguments.
    /// </summary>
    public static explicit operator RealmJsonServiceEvent(RealmValue val) => val.Type == RealmValueType.Null ? null : (RealmJsonServiceEvent)val.AsRealmObject<RealmJsonServiceEvent>();
    public static implicit operator RealmValue(RealmJsonServiceEvent val) => val is null ? RealmValue.Null : RealmValue.Object(val);
    public static implicit operator QueryArgument(RealmJsonServiceEvent val) => (RealmValue)val;
    #endregion

    #region IRealmObject Metadata
    [EditorBrowsable(EditorBrowsableState.Never)]
    public TypeInfo GetTypeInfo() => Accessor.GetTypeInfo(this);
    #endregion

    /// <summary>Indicates whether this Realm object represents the same underlying object as the <paramref name="obj"/> parameter.</summary>
    /// <param name="obj">The object to compare to this instance.</param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="obj"/> is a Realm object wrapping the same underlying native representation as this instance;
    /// <see langword="false"/> otherwise.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An InvalidObject counts as equal only when this instance is no longer valid.
        if (obj is InvalidObject)
        {
            return !IsValid;
        }

        if (!(obj is IRealmObjectBase iro))
        {
            return false;
        }

        // For any other Realm object, equality is decided by the accessors, not by the stored
        // property values.
        return Accessor.Equals(iro.Accessor);
    }

    /// <summary>
    /// Returns the accessor's hash code for managed objects and the default hash code otherwise.
    /// </summary>
    /// <returns>An integer that represents what hash bucket the client should put this object in (locally).</returns>
    public override int GetHashCode()
    {
        // An unmanaged instance uses the reference hash, and a managed one uses the accessor's
        // hash. The hash can therefore change when the object is added to a realm, so an instance
        // should not sit in a hash-based collection across that step.
        if (!IsManaged)
        {
            return base.GetHashCode();
        }

        return Accessor.GetHashCode();
    }

    /// <summary>Returns a string that represents the current instance.</summary>
    public override string ToString() => Accessor.ToString();

    #region Object helper
    [EditorBrowsable(EditorBrowsableState.Never)]
    // Implements the generic methods like CopyToRealm() and CreateInstance()
    [Realms.Preserve(AllMembers = true)]
    private class RealmJsonServiceEventObjectHelper : IRealmObjectHelper
    {
        public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
        {
            // Copying into a realm is handled by SetManagedAccessor, so this entry point only
            // throws.
            throw new InvalidOperationException("This method should not be called for source generated classes.");

        }

        public ManagedAccessor CreateAccessor() => new RealmJsonServiceEventManagedAccessor();

        public IRealmObjectBase CreateInstance() => new RealmJsonServiceEvent();

        /// <summary>
        /// The type has no primary key, so this always reports that none exists and returns Null.
        /// </summary>
        public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
        {
            value = RealmValue.Null;
            return false;
        }
    }
    #endregion

    #region Dynamic accessors
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Realms.Preserve(AllMembers = true)]
    private class RealmJsonServiceEventManagedAccessor : ManagedAccessor, IRealmJsonServiceEventAccessor
    {
        /// <summary>
        /// Every property reads and writes the database by stored name. The explicit casts from
        /// RealmValue throw if the stored value's type does not convert to the property type.
        /// </summary>
        public DateTimeOffset FixTimeEpoch
        {
            get => (DateTimeOffset)GetValue("fixTimeEpoch");
            set => SetValue("fixTimeEpoch", value);
        }

        public RealmValue Json
        {
            get => GetValue("json");
            set => SetValue("json", value);
        }

        public int TargetSystem
        {
            get => (int)GetValue("targetSystem");
            set => SetValue("targetSystem", value);
        }

        public string RideId
        {
            get => (string)GetValue("rideId");
            set => SetValue("rideId", value);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Realms.Preserve(AllMembers = true)]
    private class RealmJsonServiceEventUnmanagedAccessor : UnmanagedAccessor, IRealmJsonServiceEventAccessor
    {
        public override ObjectSchema ObjectSchema => RealmSchema;

        private DateTimeOffset _fixTimeEpoch;
        public DateTimeOffset FixTimeEpoch
        {
            get => _fixTimeEpoch;
            set
            {
                _fixTimeEpoch = value;
                // Every setter raises a notification, even when the new value equals the old one.
                RaisePropertyChanged("FixTimeEpoch");
            }
        }

        private RealmValue _json;
        public RealmValue Json
        {
            get => _json;
            set
            {
                _json = value;
                RaisePropertyChanged("Json");
            }
        }

        private int _targetSystem;
        public int TargetSystem
        {
            get => _targetSystem;
            set
            {
                _targetSystem = value;
                RaisePropertyChanged("TargetSystem");
            }
        }

        /// <summary>
        /// RideId stays null until it is set.
        /// </summary>
        private string _rideId = null;
        public string RideId
        {
            get => _rideId;
            set
            {
                _rideId = value;
                RaisePropertyChanged("RideId");
            }
        }

        public RealmJsonServiceEventUnmanagedAccessor(Type objectType) : base(objectType)
        {
        }

        /// <summary>
        /// Lookups use stored names only. For example, GetValue("rideId") returns the field, while
        /// GetValue("RideId") throws MissingMemberException.
        /// </summary>
        public override RealmValue GetValue(string propertyName)
        {
            return propertyName switch
            {
                "fixTimeEpoch" => _fixTimeEpoch,
                "json" => _json,
                "targetSystem" => _targetSystem,
                "rideId" => _rideId,
                _ => throw new MissingMemberException("The object does not have a gettable Realm property with name " + propertyName),
            };
        }

        public override void SetValue(string propertyName, RealmValue val)
        {
            switch (propertyName)
            {
                case "fixTimeEpoch":
                    // Assignments go through the property setters, so SetValue also raises change
                    // notifications. Each cast from RealmValue throws if the value holds an
                    // incompatible type, for example a string passed for "targetSystem".
                    FixTimeEpoch = (DateTimeOffset)val;
                    break;
                case "json":
                    Json = val;
                    break;
                case "targetSystem":
                    TargetSystem = (int)val;
                    break;
                case "rideId":
                    RideId = (string)val;
                    break;
                default:
                    throw new MissingMemberException("The object does not have a settable Realm property with name " + propertyName);
            }
        }

        public override void SetValueUnique(string propertyName, RealmValue val)
        {
            // The object has no primary key property, so this method throws for any name.
            throw new InvalidOperationException("Cannot set the value of an non primary key property with SetValueUnique");
        }

        public override IList<T> GetListValue<T>(string propertyName)
        {
            // The schema declares no list, set or dictionary properties, so these three getters
            // throw for every name.
            throw new MissingMemberException("The object does not have a Realm list property with name " + propertyName);
        }

        public override ISet<T> GetSetValue<T>(string propertyName)
        {
            throw new MissingMemberException("The object does not have a Realm set property with name " + propertyName);
        }

        public override IDictionary<string, TValue> GetDictionaryValue<TValue>(string propertyName)
        {
            throw new MissingMemberException("The object does not have a Realm dictionary property with name " + propertyName);
        }
    }
    #endregion

    #region Serialization
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Realms.Preserve(AllMembers = true)]
    private class RealmJsonServiceEventSerializer : Realms.Serialization.RealmObjectSerializerBase<RealmJsonServiceEvent>
    {
        public override string SchemaName => "RealmJsonServiceEvent";

        protected override void SerializeValue(MongoDB.Bson.Serialization.BsonSerializationContext context, MongoDB.Bson.Serialization.BsonSerializationArgs args, RealmJsonServiceEvent value)
        {
            // Writes one BSON document whose field names and order follow the schema.
            context.Writer.WriteStartDocument();
            WriteValue(context, args, "fixTimeEpoch", value.FixTimeEpoch);
            WriteValue(context, args, "json", value.Json);
            WriteValue(context, args, "targetSystem", value.TargetSystem);
            WriteValue(context, args, "rideId", value.RideId);
            context.Writer.WriteEndDocument();
        }

        protected override RealmJsonServiceEvent CreateInstance() => new RealmJsonServiceEvent();

        /// <summary>
        /// Each known field is decoded with the serializer BSON has registered for its property
        /// type and assigned through the public setter. Unknown fields are skipped, so extra fields
        /// in the input are tolerated.
        /// </summary>
        protected override void ReadValue(RealmJsonServiceEvent instance, string name, MongoDB.Bson.Serialization.BsonDeserializationContext context)
        {
            switch (name)
            {
                case "fixTimeEpoch":
                    instance.FixTimeEpoch = MongoDB.Bson.Serialization.BsonSerializer.LookupSerializer<DateTimeOffset>().Deserialize(context);
                    break;
                case "json":
                    instance.Json = MongoDB.Bson.Serialization.BsonSerializer.LookupSerializer<RealmValue>().Deserialize(context);
                    break;
                case "targetSystem":
                    instance.TargetSystem = MongoDB.Bson.Serialization.BsonSerializer.LookupSerializer<int>().Deserialize(context);
                    break;
                case "rideId":
                    instance.RideId = MongoDB.Bson.Serialization.BsonSerializer.LookupSerializer<string>().Deserialize(context);
                    break;
                default:
                    context.Reader.SkipValue();
                    break;
            }
        }

        /// <summary>
        /// There are no collection or embedded-object properties, so these two handlers have
        /// nothing to read.
        /// </summary>
        protected override void ReadArrayElement(RealmJsonServiceEvent instance, string name, MongoDB.Bson.Serialization.BsonDeserializationContext context)
        {
        }

        protected override void ReadDocumentField(RealmJsonServiceEvent instance, string name, string fieldName, MongoDB.Bson.Serialization.BsonDeserializationContext context)
        {
        }
    }
    #endregion

    /// <summary>
    /// This is the shared contract for both accessors. The object only ever talks to its accessor
    /// through it, and SetManagedAccessor casts the incoming accessor to it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Realms.Preserve(AllMembers = true)]
    internal interface IRealmJsonServiceEventAccessor : IRealmAccessor
    {
        DateTimeOffset FixTimeEpoch { get; set; }

        RealmValue Json { get; set; }

        int TargetSystem { get; set; }

        string RideId { get; set; }
    }
}
