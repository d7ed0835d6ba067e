/*
 * Stores a small persisted record, a long counter and a sent flag, as a Realm object that can also
 * be turned to and from BSON. The public properties never hold data themselves: they read and
 * write through an accessor. That accessor is an in-memory unmanaged one until Realm calls
 * SetManagedAccessor, which swaps in a managed accessor and copies the current values across. The
 * static constructor builds the schema and registers the BSON serializer before the type is first
 * used. Change notifications are wired to whichever accessor is current, and only while at least
 * one handler is attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using PropertyChanged;
using Realms;
using Realms.Serialization;
using Realms.Weaving;

namespace veldeRen.Domain.Entities
{
    /// <summary>
    /// Persisted object with exactly two non-nullable properties and no primary key; all state sits
    /// in the current accessor, so these fields have no backing storage of their own.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [MapTo("RideConfig")]
    [Realms.Generated]
    [Realms.Woven(typeof(RideConfigObjectHelper))]
    [Realms.Preserve(AllMembers = true)]
    public class RideConfig : IRealmObject, INotifyPropertyChanged, IReflectableType
    {
        /// <summary>
        /// Built once by the static constructor and returned by the unmanaged accessor's
        /// ObjectSchema, so it is set before any detached instance can report its schema.
        /// </summary>
        [Obfuscation]
        public static Realms.Schema.ObjectSchema RealmSchema;

        /// <summary>
        /// Assigns through the properties, so on a new object both values land in the lazily
        /// created unmanaged accessor until the object is added to a realm.
        /// </summary>
        public RideConfig(long lastUsedSpoeKasId, bool sent)
        {
            LastUsedSpoeKasId = lastUsedSpoeKasId;
            Sent = sent;
        }

        /// <summary>
        /// DoNotNotify leaves change events to the accessor subscription rather than to the
        /// property setter.
        /// </summary>
        [Realms.MapTo("lastUsedSpoeKasId")]
        [DoNotNotify]
        public long LastUsedSpoeKasId
        {
            get => Accessor.LastUsedSpoeKasId;
            set => Accessor.LastUsedSpoeKasId = value;
        }
        [Realms.MapTo("sent")]
        [DoNotNotify]
        public bool Sent
        {
            get => Accessor.Sent;
            set => Accessor.Sent = value;
        }

        /// <summary>
        /// Declares both stored properties as primitive, non-nullable, unindexed and not a primary
        /// key, and maps each stored name to its C# property name through managedName.
        /// </summary>
        [Realms.Preserve]
        static RideConfig()
        {
            var schemaBuilder = new Realms.Schema.ObjectSchema.Builder("RideConfig", Realms.Schema.ObjectSchema.ObjectType.RealmObject);
            schemaBuilder.Add(Realms.Schema.Property.Primitive("lastUsedSpoeKasId", Realms.RealmValueType.Int, isPrimaryKey: false, indexType: Realms.IndexType.None, isNullable: false, managedName: nameof(LastUsedSpoeKasId)));
            schemaBuilder.Add(Realms.Schema.Property.Primitive("sent", Realms.RealmValueType.Bool, isPrimaryKey: false, indexType: Realms.IndexType.None, isNullable: false, managedName: nameof(Sent)));
            RealmSchema = schemaBuilder.Build();
            // Registering here ties the serializer to the first use of the type, with no separate
            // setup call.
            Realms.Serialization.RealmObjectSerializer.Register(new RideConfigSerializer());
        }

        /// <summary>
        /// Used by the helper and the serializer to make blank instances whose values are filled in
        /// afterwards.
        /// </summary>
        private RideConfig()
        {
        }

        /// <summary>
        /// Explicit implementation exposes the typed accessor to the Realm infrastructure without
        /// making it public.
        /// </summary>
        Realms.IRealmAccessor IRealmObjectBase.Accessor => Accessor;

        private IRideConfigAccessor _accessor;
        /// <summary>
        /// The accessor is created on first access, so every instance starts unmanaged and only
        /// SetManagedAccessor replaces it.
        /// </summary>
        private IRideConfigAccessor Accessor => _accessor ??= new RideConfigUnmanagedAccessor(typeof(RideConfig));

        /// <summary>
        /// This and the following state properties forward to the current accessor, so their
        /// answers change once the object becomes managed.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public bool IsManaged => Accessor.IsManaged;

        [IgnoreDataMember, XmlIgnore]
        public bool IsValid => Accessor.IsValid;

        [IgnoreDataMember, XmlIgnore]
        public bool IsFrozen => Accessor.IsFrozen;

        [IgnoreDataMember, XmlIgnore]
        public Realms.Realm Realm => Accessor.Realm;

        [IgnoreDataMember, XmlIgnore]
        public Realms.Schema.ObjectSchema ObjectSchema => Accessor.ObjectSchema;

        [IgnoreDataMember, XmlIgnore]
        public Realms.DynamicObjectApi DynamicApi => Accessor.DynamicApi;

        [IgnoreDataMember, XmlIgnore]
        public int BacklinksCount => Accessor.BacklinksCount;

        /// <summary>
        /// Called when the object becomes managed; the cast assumes Realm passes an accessor made
        /// by this type's helper.
        /// </summary>
        void ISettableManagedAccessor.SetManagedAccessor(Realms.IRealmAccessor managedAccessor, Realms.Weaving.IRealmObjectHelper helper, bool update, bool skipDefaults)
        {
            var newAccessor = (IRideConfigAccessor)managedAccessor;
            var oldAccessor = _accessor;
            _accessor = newAccessor;

            // Values are copied only when a helper is given and an earlier accessor exists. With
            // skipDefaults, fields still at their defaults are skipped: an old id of 0 and Sent
            // true leaves the id unwritten and copies only Sent.
            if (helper is not null && oldAccessor is not null)
            {
                if (!skipDefaults || oldAccessor.LastUsedSpoeKasId != 0L) newAccessor.LastUsedSpoeKasId = oldAccessor.LastUsedSpoeKasId;
                if (!skipDefaults || oldAccessor.Sent != default(bool)) newAccessor.Sent = oldAccessor.Sent;
            }

            // Handlers attached before the swap were subscribed on the old accessor, so the
            // subscription is repeated on the new one or they would stop receiving events.
            if (_propertyChanged is not null)
            {
                SubscribeForNotifications();
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Subscribes the accessor only when the first handler arrives, so the accessor
                // holds one subscription however many handlers are added.
                if (_propertyChanged is null)
                {
                    SubscribeForNotifications();
                }

                _propertyChanged += value;
            }

            remove
            {
                _propertyChanged -= value;

                // Drops the accessor subscription once the last handler has been removed.
                if (_propertyChanged is null)
                {
                    UnsubscribeFromNotifications();
                }
            }
        }

        /// <summary>
        /// Handed to the accessor as its callback; it raises the public event with the name the
        /// accessor supplies.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SubscribeForNotifications()
        {
            Accessor.SubscribeForNotifications(RaisePropertyChanged);
        }

        private void UnsubscribeFromNotifications()
        {
            Accessor.UnsubscribeFromNotifications();
        }

        /// <summary>
        /// Converts a <see cref="Realms.RealmValue"/> to <see cref="veldeRen.Domain.Entities.RideConfig"/>.
        /// </summary>
        /// <param name="val">The <see cref="Realms.RealmValue"/> to convert.</param>
        public static explicit operator RideConfig(Realms.RealmValue val) => val.Type == Realms.RealmValueType.Null ? null : val.AsRealmObject<RideConfig>();
        /// <summary>
        /// Converts a <see cref="veldeRen.Domain.Entities.RideConfig"/> to <see cref="Realms.RealmValue"/>.
        /// </summary>
        /// <param name="val">The <see cref="veldeRen.Domain.Entities.RideConfig"/> to convert.</param>
        public static implicit operator Realms.RealmValue(RideConfig val) => val is null ? Realms.RealmValue.Null : Realms.RealmValue.Object(val);
        /// <summary>
        /// Converts a <see cref="veldeRen.Domain.Entities.RideConfig"/> to <see cref="Realms.QueryArgument"/>.
        /// </summary>
        /// <param name="val">The <see cref="veldeRen.Domain.Entities.RideConfig"/> to convert.</param>
        public static implicit operator Realms.QueryArgument(RideConfig val) => (Realms.RealmValue)val;

        /// <summary>Returns information about the type.</summary>
        /// <returns>An instance of <see cref="TypeInfo"/> containing information about the type.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TypeInfo GetTypeInfo() => Accessor.GetTypeInfo(this);
        /// <summary>Returns a value indicating whether this instance is equal to a specified object.</summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>true if <paramref name="obj" /> is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            else if (ReferenceEquals(this, obj))
            {
                return true;
            }
            else if (obj is Realms.InvalidObject)
            {
                // An invalid-object marker counts as equal only once this instance is itself no
                // longer valid.
                return !IsValid;
            }
            if (obj is not Realms.IRealmObjectBase irealmobjectbase)
            {
                return false;
            }
            // Equality is decided by comparing accessors, not by reference, so distinct wrapper
            // instances can be compared through what they point at.
            return Accessor.Equals(irealmobjectbase.Accessor);
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode() => IsManaged ? Accessor.GetHashCode() : base.GetHashCode();

        /// <summary>Returns the string representation of this instance.</summary>
        /// <returns>The string representation of this instance.</returns>
        public override string ToString() => Accessor.ToString();

        /// <summary>
        /// Hooks Realm uses for this type: it builds managed accessors and blank instances, and it
        /// reports that there is no primary key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Realms.Preserve(AllMembers = true)]
        private class RideConfigObjectHelper : IRealmObjectHelper
        {
            public void CopyToRealm(Realms.IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Copying into a realm is handled by SetManagedAccessor, so this path is rejected
                // outright.
                throw new InvalidOperationException("This method should not be called for source generated classes.");
            }

            public Realms.ManagedAccessor CreateAccessor()
            {
                return new RideConfigManagedAccessor();
            }

            public Realms.IRealmObjectBase CreateInstance()
            {
                return new RideConfig();
            }

            public bool TryGetPrimaryKeyValue(Realms.IRealmObjectBase instance, out Realms.RealmValue value)
            {
                // The schema declares no primary key, so this always reports none with a Null
                // value.
                value = Realms.RealmValue.Null;
                return false;
            }
        }

        /// <summary>
        /// Reads and writes go to the stored fields by their schema names, and the RealmValue
        /// results are cast to the property types.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Realms.Preserve(AllMembers = true)]
        private class RideConfigManagedAccessor : Realms.ManagedAccessor, IRideConfigAccessor
        {
            public long LastUsedSpoeKasId
            {
                get => (long)GetValue("lastUsedSpoeKasId");
                set => SetValue("lastUsedSpoeKasId", value);
            }
            public bool Sent
            {
                get => (bool)GetValue("sent");
                set => SetValue("sent", value);
            }
        }

        /// <summary>
        /// Shared contract of both accessors, letting the entity's properties work the same whether
        /// the object is managed or not.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Realms.Preserve(AllMembers = true)]
        internal interface IRideConfigAccessor : Realms.IRealmAccessor
        {
            long LastUsedSpoeKasId { get; set; }

            bool Sent { get; set; }
        }

        /// <summary>
        /// Keeps values in private fields while the object is detached from any realm.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Realms.Preserve(AllMembers = true)]
        private class RideConfigUnmanagedAccessor : Realms.UnmanagedAccessor, IRideConfigAccessor
        {
            public override Realms.Schema.ObjectSchema ObjectSchema => RideConfig.RealmSchema;

            private long _lastUsedSpoeKasId;
            public long LastUsedSpoeKasId
            {
                get => _lastUsedSpoeKasId;
                set
                {
                    _lastUsedSpoeKasId = value;
                    // Notifies on every assignment, even when the value is unchanged.
                    RaisePropertyChanged();
                }
            }

            private bool _sent;
            public bool Sent
            {
                get => _sent;
                set
                {
                    _sent = value;
                    RaisePropertyChanged();
                }
            }

            public RideConfigUnmanagedAccessor(Type objectType) : base(objectType)
            {
            }

            /// <summary>
            /// Lookup uses schema names, not C# property names; both fields convert implicitly to
            /// RealmValue, and any other name throws.
            /// </summary>
            public override Realms.RealmValue GetValue(string propertyName)
            {
                return propertyName switch
                {
                    "lastUsedSpoeKasId" => _lastUsedSpoeKasId,
                    "sent" => _sent,
                    _ => throw new MissingMemberException("The object does not have a gettable Realm property with name " + propertyName),
                };
            }

            public override void SetValue(string propertyName, Realms.RealmValue val)
            {
                switch (propertyName)
                {
                    case "lastUsedSpoeKasId":
                        // Assigning through the property rather than the field makes dynamic sets
                        // raise change notifications as well.
                        LastUsedSpoeKasId = (long)val;
                        break;
                    case "sent":
                        Sent = (bool)val;
                        break;
                    default:
                        throw new MissingMemberException("The object does not have a settable Realm property with name " + propertyName);
                }
            }

            public override void SetValueUnique(string propertyName, Realms.RealmValue val)
            {
                // No property is a primary key, so a unique set is never allowed on this type.
                throw new InvalidOperationException("Cannot set the value of an non primary key property with SetValueUnique");
            }

            /// <summary>
            /// The type has no list, set or dictionary properties, so each of these lookups throws
            /// for any name.
            /// </summary>
            public override System.Collections.Generic.IList<T> GetListValue<T>(string propertyName)
            {
                throw new MissingMemberException("The object does not have a Realm list property with name " + propertyName);
            }

            public override System.Collections.Generic.ISet<T> GetSetValue<T>(string propertyName)
            {
                throw new MissingMemberException("The object does not have a Realm set property with name " + propertyName);
            }

            public override System.Collections.Generic.IDictionary<string, TValue> GetDictionaryValue<TValue>(string propertyName)
            {
                throw new MissingMemberException("The object does not have a Realm dictionary property with name " + propertyName);
            }
        }

        /// <summary>
        /// Writes both fields in a fixed order into one BSON document, and rebuilds instances from
        /// documents field by field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Realms.Preserve(AllMembers = true)]
        private class RideConfigSerializer : Realms.Serialization.RealmObjectSerializerBase<RideConfig>
        {
            public override string SchemaName => "RideConfig";

            protected override void SerializeValue(BsonSerializationContext context, BsonSerializationArgs args, RideConfig value)
            {
                context.Writer.WriteStartDocument();
                WriteValue(context, args, "lastUsedSpoeKasId", value.LastUsedSpoeKasId);
                WriteValue(context, args, "sent", value.Sent);
                context.Writer.WriteEndDocument();
            }

            protected override RideConfig CreateInstance() => new RideConfig();

            /// <summary>
            /// Values are assigned through the properties, so they land in the new instance's
            /// unmanaged accessor. Unknown field names are skipped with SkipValue so the reader
            /// moves on to the next field.
            /// </summary>
            protected override void ReadValue(RideConfig instance, string name, BsonDeserializationContext context)
            {
                switch (name)
                {
                    case "lastUsedSpoeKasId":
                        instance.LastUsedSpoeKasId = BsonSerializer.LookupSerializer<long>().Deserialize(context); break;
                    case "sent":
                        instance.Sent = BsonSerializer.LookupSerializer<bool>().Deserialize(context); break;
                    default:
                        context.Reader.SkipValue();
                        break;
                }
            }

            /// <summary>
            /// No property is an array or an embedded document, so these handlers accept every name
            /// and do nothing.
            /// </summary>
            protected override void ReadArrayElement(RideConfig instance, string name, BsonDeserializationContext context)
            {
                switch (name)
                {
                    default:
                        break;
                }
            }

            protected override void ReadDocumentField(RideConfig instance, string name, string fieldName, BsonDeserializationContext context)
            {
                switch (name)
                {
                    default:
                        break;
                }
            }
        }
    }
}
