/*
 * Defines a Realm embedded object that stores one list entry: a required number string, start and
 * end dates, optional vehicle and trailer strings, loading and delivery addresses, two geolocator
 * links and an integer status. Every stored property follows one pattern. While the instance is
 * unmanaged, its value lives in a private backing property. Once it is managed, reads and writes
 * go to the database column named in its MapTo attribute. The nested helper is bound to the class
 * by the Woven attribute; it creates blank instances and copies the backing values into the
 * managed object, skipping default values on request.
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
    /// The database stores the schema name RealmSENTListItem, not the C# class name. Renaming the
    /// class leaves the schema alone, but changing this string changes it. As an EmbeddedObject it
    /// has no primary key of its own, which is why the helper's TryGetPrimaryKeyValue reports none.
    /// </summary>
    [Realms.MapToAttribute("RealmSENTListItem")]
    [Realms.PreserveAttribute(AllMembers = true)]
    [Realms.WovenAttribute(typeof(RealmSentListItem.RealmHelper))]
    [ExcludeFromCodeCoverage]
    public class RealmSentListItem : EmbeddedObject
    {
        /// <summary>
        /// This backing store is used only while the object is unmanaged. Once IsManaged is true,
        /// the getter reads the column instead, so a value left here is no longer what callers see.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sentNumber { get; set; }

        /// <summary>
        /// Marked Required. CopyToRealm writes it without the skipDefaults check, unlike the
        /// optional strings below.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("sentNumber")]
        [PropertyChanged.DoNotNotify]
        [Realms.RequiredAttribute]
        public string SentNumber
        {
            get
            {
                // A managed object reads the live column value, cast from RealmValue to string; an
                // unmanaged one returns the backing value.
                if (IsManaged)
                    return (string)this.GetValue("sentNumber");
                return this._sentNumber;
            }
            set
            {
                // An unmanaged write only touches the backing property and raises PropertyChanged
                // by hand, because DoNotNotify keeps automatic notification off this property.
                if (!IsManaged)
                {
                    this._sentNumber = value;
                    RaisePropertyChanged("SentNumber");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                // A managed write goes straight to the sentNumber column, and no PropertyChanged
                // call is made on this branch.
                SetValue("sentNumber", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTimeOffset _startDate { get; set; }

        /// <summary>
        /// DateTimeOffset is a value type, so an unset StartDate is default(DateTimeOffset) rather
        /// than null. CopyToRealm always writes it.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("startDate")]
        [PropertyChanged.DoNotNotify]
        public DateTimeOffset StartDate
        {
            get
            {
                if (IsManaged)
                    return (DateTimeOffset)this.GetValue("startDate");
                return this._startDate;
            }
            set
            {
                if (!IsManaged)
                {
                    this._startDate = value;
                    RaisePropertyChanged("StartDate");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("startDate", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTimeOffset _endDate { get; set; }

        /// <summary>
        /// Follows the same pattern as StartDate. Nothing here checks that EndDate comes after
        /// StartDate.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("endDate")]
        [PropertyChanged.DoNotNotify]
        public DateTimeOffset EndDate
        {
            get
            {
                if (IsManaged)
                    return (DateTimeOffset)this.GetValue("endDate");
                return this._endDate;
            }
            set
            {
                if (!IsManaged)
                {
                    this._endDate = value;
                    RaisePropertyChanged("EndDate");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("endDate", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _vehicleNumber { get; set; }

        /// <summary>
        /// Optional string, so null is a legal value. When skipDefaults is set, CopyToRealm does
        /// not write a null here.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("vehicleNumber")]
        [PropertyChanged.DoNotNotify]
        public string VehicleNumber
        {
            get
            {
                if (IsManaged)
                    return (string)this.GetValue("vehicleNumber");
                return this._vehicleNumber;
            }
            set
            {
                if (!IsManaged)
                {
                    this._vehicleNumber = value;
                    RaisePropertyChanged("VehicleNumber");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("vehicleNumber", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _trailerNumber { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("trailerNumber")]
        [PropertyChanged.DoNotNotify]
        public string TrailerNumber
        {
            get
            {
                if (IsManaged)
                    return (string)this.GetValue("trailerNumber");
                return this._trailerNumber;
            }
            set
            {
                if (!IsManaged)
                {
                    this._trailerNumber = value;
                    RaisePropertyChanged("TrailerNumber");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("trailerNumber", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmSentAddress _deliveryAddress { get; set; }

        /// <summary>
        /// Holds a RealmSentAddress link, and the managed getter casts the stored RealmValue back
        /// to that type. LoadingAddress below uses the same type and the same rules.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("deliveryAddress")]
        [PropertyChanged.DoNotNotify]
        public RealmSentAddress DeliveryAddress
        {
            get
            {
                if (IsManaged)
                    return (RealmSentAddress)this.GetValue("deliveryAddress");
                return this._deliveryAddress;
            }
            set
            {
                if (!IsManaged)
                {
                    this._deliveryAddress = value;
                    RaisePropertyChanged("DeliveryAddress");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("deliveryAddress", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmSentAddress _loadingAddress { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("loadingAddress")]
        [PropertyChanged.DoNotNotify]
        public RealmSentAddress LoadingAddress
        {
            get
            {
                if (IsManaged)
                    return (RealmSentAddress)this.GetValue("loadingAddress");
                return this._loadingAddress;
            }
            set
            {
                if (!IsManaged)
                {
                    this._loadingAddress = value;
                    RaisePropertyChanged("LoadingAddress");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("loadingAddress", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmGeolocator _geolocator { get; set; }

        /// <summary>
        /// Geolocator and FailoverGeolocator share the RealmGeolocator type and the same
        /// skip-on-null rule in CopyToRealm.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("geolocator")]
        [PropertyChanged.DoNotNotify]
        public RealmGeolocator Geolocator
        {
            get
            {
                if (IsManaged)
                    return (RealmGeolocator)this.GetValue("geolocator");
                return this._geolocator;
            }
            set
            {
                if (!IsManaged)
                {
                    this._geolocator = value;
                    RaisePropertyChanged("Geolocator");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("geolocator", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmGeolocator _failoverGeolocator { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("failoverGeolocator")]
        [PropertyChanged.DoNotNotify]
        public RealmGeolocator FailoverGeolocator
        {
            get
            {
                if (IsManaged)
                    return (RealmGeolocator)this.GetValue("failoverGeolocator");
                return this._failoverGeolocator;
            }
            set
            {
                if (!IsManaged)
                {
                    this._failoverGeolocator = value;
                    RaisePropertyChanged("FailoverGeolocator");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("failoverGeolocator", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _status { get; set; }

        /// <summary>
        /// Plain int column. Its unset default is 0, which is also the value CopyToRealm skips when
        /// skipDefaults is true.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("status")]
        [PropertyChanged.DoNotNotify]
        public int Status
        {
            get
            {
                if (IsManaged)
                    return (int)this.GetValue("status");
                return this._status;
            }
            set
            {
                if (!IsManaged)
                {
                    this._status = value;
                    RaisePropertyChanged("Status");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("status", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        /// <summary>
        /// Parameterless constructor, called by the helper's CreateInstance.
        /// </summary>
        [Realms.PreserveAttribute]
        public RealmSentListItem()
        {
        }

        /// <summary>
        /// This helper is named in the Woven attribute. It gives Realm the object factory, the copy
        /// step and the primary-key lookup for this class.
        /// </summary>
        [Realms.PreserveAttribute]
        class RealmHelper : IRealmObjectHelper
        {
            public IRealmObjectBase CreateInstance() => new RealmSentListItem();

            public ManagedAccessor CreateAccessor() => null;

            [Realms.PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var obj = (RealmSentListItem)instance;
                // SentNumber, StartDate and EndDate are written unconditionally, whatever
                // skipDefaults says.
                obj.SentNumber = obj._sentNumber;
                obj.StartDate = obj._startDate;
                obj.EndDate = obj._endDate;
                // Each remaining property is written unless skipDefaults is true and the backing
                // value equals its type default, which is null for strings and links.
                if(!skipDefaults || obj._vehicleNumber != null)
                {
                    obj.VehicleNumber = obj._vehicleNumber;
                }
                if(!skipDefaults || obj._trailerNumber != null)
                {
                    obj.TrailerNumber = obj._trailerNumber;
                }
                if(!skipDefaults || obj._deliveryAddress != null)
                {
                    obj.DeliveryAddress = obj._deliveryAddress;
                }
                if(!skipDefaults || obj._loadingAddress != null)
                {
                    obj.LoadingAddress = obj._loadingAddress;
                }
                if(!skipDefaults || obj._geolocator != null)
                {
                    obj.Geolocator = obj._geolocator;
                }
                if(!skipDefaults || obj._failoverGeolocator != null)
                {
                    obj.FailoverGeolocator = obj._failoverGeolocator;
                }
                // Example: with skipDefaults true, a _status of 0 leaves the column untouched,
                // while a _status of 3 is written. With skipDefaults false, both are written.
                if(!skipDefaults || obj._status != 0)
                {
                    obj.Status = obj._status;
                }
            }

            [Realms.PreserveAttribute]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out Realms.RealmValue value)
            {
                value = RealmValue.Null;
                return false;
            }

            [Realms.PreserveAttribute]
            public RealmHelper()
            {
            }
        }
    }
}
