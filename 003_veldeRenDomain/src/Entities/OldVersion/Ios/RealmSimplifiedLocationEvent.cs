/*
 * Defines a top-level Realm object for one simplified location record, keyed by an integer DataId.
 * It holds a target-system integer, a raw byte payload, nullable raw latitude, longitude, speed
 * and accuracy, a fix time and a required ride identifier. Each property keeps its value in a
 * private backing property while unmanaged and reads or writes its named column once managed. The
 * nested helper reports DataId as the primary key and copies the remaining backing values into the
 * managed object. Only TargetSystem and Json are skipped when they hold defaults and skipDefaults
 * is set.
 */
using Realms;
using Realms.Weaving;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;

#nullable disable

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    /// <summary>
    /// Unlike the embedded list item, this class derives from RealmObject and has no MapTo
    /// attribute on the class, so its schema name is the class name itself.
    /// </summary>
    [Realms.PreserveAttribute(AllMembers = true)]
    [Realms.WovenAttribute(typeof(RealmSimplifiedLocationEvent.RealmHelper))]
    [ExcludeFromCodeCoverage]
    public class RealmSimplifiedLocationEvent : RealmObject
    {
        /// <summary>
        /// Holds the key while the object is unmanaged. At that point it is what
        /// TryGetPrimaryKeyValue returns, through the DataId getter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _dataId { get; set; }

        /// <summary>
        /// Primary key column. CopyToRealm never writes it; the key is taken from
        /// TryGetPrimaryKeyValue instead.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("dataId")]
        [PropertyChanged.DoNotNotify]
        [Realms.PrimaryKeyAttribute]
        public int DataId
        {
            get
            {
                // A managed instance reads the column and unboxes the RealmValue to int; an
                // unmanaged one returns the backing value.
                if (IsManaged)
                    return (int)this.GetValue("dataId");
                return this._dataId;
            }
            set
            {
                if (!IsManaged)
                {
                    this._dataId = value;
                    RaisePropertyChanged("DataId");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                // Managed key writes use SetValueUnique rather than SetValue, the write path used
                // here only for the primary-key column.
                SetValueUnique("dataId", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _targetSystem { get; set; }

        /// <summary>
        /// Integer column. CopyToRealm skips its default of 0 when skipDefaults is set.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("targetSystem")]
        [PropertyChanged.DoNotNotify]
        public int TargetSystem
        {
            get
            {
                if (IsManaged)
                    return (int)this.GetValue("targetSystem");
                return this._targetSystem;
            }
            set
            {
                if (!IsManaged)
                {
                    this._targetSystem = value;
                    RaisePropertyChanged("TargetSystem");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("targetSystem", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _json { get; set; }

        /// <summary>
        /// Stored as a raw byte array, which nothing here parses or validates. CopyToRealm skips a
        /// null array when skipDefaults is set.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("json")]
        [PropertyChanged.DoNotNotify]
        public byte[] Json
        {
            get
            {
                if (IsManaged)
                    return (byte[])this.GetValue("json");
                return this._json;
            }
            set
            {
                if (!IsManaged)
                {
                    this._json = value;
                    RaisePropertyChanged("Json");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("json", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _rawLatitude { get; set; }

        /// <summary>
        /// Nullable double column, where null is a legal stored value. CopyToRealm copies it
        /// unconditionally instead of treating null as a default to skip.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawLatitude")]
        [PropertyChanged.DoNotNotify]
        public double? RawLatitude
        {
            get
            {
                if (IsManaged)
                    return (double?)this.GetValue("rawLatitude");
                return this._rawLatitude;
            }
            set
            {
                if (!IsManaged)
                {
                    this._rawLatitude = value;
                    RaisePropertyChanged("RawLatitude");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("rawLatitude", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _rawLongitude { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawLongitude")]
        [PropertyChanged.DoNotNotify]
        public double? RawLongitude
        {
            get
            {
                if (IsManaged)
                    return (double?)this.GetValue("rawLongitude");
                return this._rawLongitude;
            }
            set
            {
                if (!IsManaged)
                {
                    this._rawLongitude = value;
                    RaisePropertyChanged("RawLongitude");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("rawLongitude", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTimeOffset _fixTime { get; set; }

        /// <summary>
        /// Non-nullable timestamp. An unset value is default(DateTimeOffset), and CopyToRealm
        /// writes it anyway.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("fixTime")]
        [PropertyChanged.DoNotNotify]
        public DateTimeOffset FixTime
        {
            get
            {
                if (IsManaged)
                    return (DateTimeOffset)this.GetValue("fixTime");
                return this._fixTime;
            }
            set
            {
                if (!IsManaged)
                {
                    this._fixTime = value;
                    RaisePropertyChanged("FixTime");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("fixTime", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _rawGPSSpeed { get; set; }

        /// <summary>
        /// The C# name RawGpsSpeed maps to the column rawGPSSpeed, so the names differ in casing.
        /// The backing name and the strings passed to GetValue and SetValue follow the column
        /// spelling.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawGPSSpeed")]
        [PropertyChanged.DoNotNotify]
        public double? RawGpsSpeed
        {
            get
            {
                if (IsManaged)
                    return (double?)this.GetValue("rawGPSSpeed");
                return this._rawGPSSpeed;
            }
            set
            {
                if (!IsManaged)
                {
                    this._rawGPSSpeed = value;
                    // The change notification uses the C# property name, not the column name.
                    RaisePropertyChanged("RawGpsSpeed");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("rawGPSSpeed", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double? _rawAccuracy { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawAccuracy")]
        [PropertyChanged.DoNotNotify]
        public double? RawAccuracy
        {
            get
            {
                if (IsManaged)
                    return (double?)this.GetValue("rawAccuracy");
                return this._rawAccuracy;
            }
            set
            {
                if (!IsManaged)
                {
                    this._rawAccuracy = value;
                    RaisePropertyChanged("RawAccuracy");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("rawAccuracy", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rideId { get; set; }

        /// <summary>
        /// Required string. CopyToRealm writes it regardless of skipDefaults.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rideId")]
        [PropertyChanged.DoNotNotify]
        [Realms.RequiredAttribute]
        public string RideId
        {
            get
            {
                if (IsManaged)
                    return (string)this.GetValue("rideId");
                return this._rideId;
            }
            set
            {
                if (!IsManaged)
                {
                    this._rideId = value;
                    RaisePropertyChanged("RideId");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("rideId", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        /// <summary>
        /// Parameterless constructor, used by the helper's CreateInstance.
        /// </summary>
        [Realms.PreserveAttribute]
        public RealmSimplifiedLocationEvent()
        {
        }

        /// <summary>
        /// Bound through the Woven attribute. It supplies instance creation, value copying and the
        /// primary-key lookup.
        /// </summary>
        [Realms.PreserveAttribute]
        class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new RealmSimplifiedLocationEvent();

            public ManagedAccessor CreateAccessor() => null;

            [Realms.PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var obj = (RealmSimplifiedLocationEvent)instance;
                // Only TargetSystem and Json honour skipDefaults. With skipDefaults true, a
                // _targetSystem of 0 or a null _json is not written, while a _targetSystem of 2 or
                // any non-null array is.
                if(!skipDefaults || obj._targetSystem != 0)
                {
                    obj.TargetSystem = obj._targetSystem;
                }
                if(!skipDefaults || obj._json != null)
                {
                    obj.Json = obj._json;
                }
                // The remaining six properties are written every time: the four nullable doubles
                // even when null, plus FixTime and RideId.
                obj.RawLatitude = obj._rawLatitude;
                obj.RawLongitude = obj._rawLongitude;
                obj.FixTime = obj._fixTime;
                obj.RawGpsSpeed = obj._rawGPSSpeed;
                obj.RawAccuracy = obj._rawAccuracy;
                obj.RideId = obj._rideId;
            }

            [Realms.PreserveAttribute]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = ((RealmSimplifiedLocationEvent)instance).DataId;
                return true;
            }

            [Realms.PreserveAttribute]
            public RealmHelper()
            {
            }
        }
    }
}
