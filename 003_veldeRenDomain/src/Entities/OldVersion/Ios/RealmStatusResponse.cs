/*
 * Defines a top-level Realm object holding one status result. It contains a required application
 * id, a date, a transit link, two activation flags, a required minimum system version string, and
 * three lists of vehicles, message ids and integers. Scalar and link properties keep their value
 * in a backing property while unmanaged and use the named column once managed. The lists have only
 * getters, which fetch a list from GetListValue once and cache it. The nested helper copies
 * scalars through the setters, then moves each cached unmanaged list into a freshly fetched one, a
 * step whose order matters.
 */
using Realms;
using Realms.Weaving;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Collections.Generic;

#nullable disable

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    /// <summary>
    /// There is no MapTo attribute on the class, so the schema name is the class name. There is
    /// also no primary key, as TryGetPrimaryKeyValue shows.
    /// </summary>
    [Realms.PreserveAttribute(AllMembers = true)]
    [Realms.WovenAttribute(typeof(RealmStatusResponse.RealmHelper))]
    [ExcludeFromCodeCoverage]
    public class RealmStatusResponse : RealmObject
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _applicationId { get; set; }

        /// <summary>
        /// Required string, copied by CopyToRealm whatever skipDefaults says.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("applicationId")]
        [PropertyChanged.DoNotNotify]
        [Realms.RequiredAttribute]
        public string ApplicationId
        {
            get
            {
                if (IsManaged)
                    return (string)this.GetValue("applicationId");
                return this._applicationId;
            }
            set
            {
                if (!IsManaged)
                {
                    this._applicationId = value;
                    RaisePropertyChanged("ApplicationId");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("applicationId", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTimeOffset _date { get; set; }

        /// <summary>
        /// Non-nullable date. Unset means default(DateTimeOffset), and CopyToRealm writes it
        /// anyway.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("date")]
        [PropertyChanged.DoNotNotify]
        public DateTimeOffset Date
        {
            get
            {
                if (IsManaged)
                    return (DateTimeOffset)this.GetValue("date");
                return this._date;
            }
            set
            {
                if (!IsManaged)
                {
                    this._date = value;
                    RaisePropertyChanged("Date");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("date", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmTransit _transit { get; set; }

        /// <summary>
        /// Link to a RealmTransit. CopyToRealm skips it only when it is null and skipDefaults is
        /// true.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("transit")]
        [PropertyChanged.DoNotNotify]
        public RealmTransit Transit
        {
            get
            {
                if (IsManaged)
                    return (RealmTransit)this.GetValue("transit");
                return this._transit;
            }
            set
            {
                if (!IsManaged)
                {
                    this._transit = value;
                    RaisePropertyChanged("Transit");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("transit", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _sentActivated { get; set; }

        /// <summary>
        /// Boolean flag whose false default is the skip condition: under skipDefaults, CopyToRealm
        /// writes it only when it is true.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("sentActivated")]
        [PropertyChanged.DoNotNotify]
        public bool SentActivated
        {
            get
            {
                if (IsManaged)
                    return (bool)this.GetValue("sentActivated");
                return this._sentActivated;
            }
            set
            {
                if (!IsManaged)
                {
                    this._sentActivated = value;
                    RaisePropertyChanged("SentActivated");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("sentActivated", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _crmActivated { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("crmActivated")]
        [PropertyChanged.DoNotNotify]
        public bool CrmActivated
        {
            get
            {
                if (IsManaged)
                    return (bool)this.GetValue("crmActivated");
                return this._crmActivated;
            }
            set
            {
                if (!IsManaged)
                {
                    this._crmActivated = value;
                    RaisePropertyChanged("CrmActivated");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("crmActivated", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _minimumSystemVersion { get; set; }

        /// <summary>
        /// Required string kept as plain text; nothing here compares it as a version number.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("minimumSystemVersion")]
        [PropertyChanged.DoNotNotify]
        [Realms.RequiredAttribute]
        public string MinimumSystemVersion
        {
            get
            {
                if (IsManaged)
                    return (string)this.GetValue("minimumSystemVersion");
                return this._minimumSystemVersion;
            }
            set
            {
                if (!IsManaged)
                {
                    this._minimumSystemVersion = value;
                    RaisePropertyChanged("MinimumSystemVersion");
                    return;
                }
#pragma warning disable CS0612 // Type or member is obsolete
                SetValue("minimumSystemVersion", (RealmValue)value);
#pragma warning restore CS0612 // Type or member is obsolete
            }
        }

        /// <summary>
        /// Cache for the list. Before the object is managed it holds the list callers filled in.
        /// CopyToRealm clears it so that the getter fetches again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<RealmVehicle> _rawVehicles { get; set; }

        /// <summary>
        /// Getter-only, so callers add to or clear the returned list instead of assigning a new
        /// one.
        /// </summary>
        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawVehicles")]
        public IList<RealmVehicle> RawVehicles
        {
            get
            {
                // The first read fetches the list through GetListValue and caches it. Later reads
                // return that same instance until the cache is reset to null.
                if (_rawVehicles == null)
                        _rawVehicles = GetListValue<RealmVehicle>("rawVehicles");
                return _rawVehicles;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<string> _rawMessageIds { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawMessageIds")]
        [Realms.RequiredAttribute]
        public IList<string> RawMessageIds
        {
            get
            {
                if (_rawMessageIds == null)
                        _rawMessageIds = GetListValue<string>("rawMessageIds");
                return _rawMessageIds;
            }
        }

        /// <summary>
        /// Integers held as a list, following the same lazy-cache pattern as the other two lists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<int> _rawPushObeTimeouts { get; set; }

        [Realms.PreserveAttribute]
        [Realms.WovenPropertyAttribute()]
        [Realms.MapToAttribute("rawPushObeTimeouts")]
        public IList<int> RawPushObeTimeouts
        {
            get
            {
                if (_rawPushObeTimeouts == null)
                        _rawPushObeTimeouts = GetListValue<int>("rawPushObeTimeouts");
                return _rawPushObeTimeouts;
            }
        }

        [Realms.PreserveAttribute]
        public RealmStatusResponse()
        {
        }

        [Realms.PreserveAttribute]
        class RealmHelper : IRealmObjectHelper
        {
            /// <summary>
            /// Returns a blank unmanaged instance built through the public constructor.
            /// </summary>
            public IRealmObjectBase CreateInstance() => new RealmStatusResponse();

            public ManagedAccessor CreateAccessor() => null;

            [Realms.PreserveAttribute]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                var obj = (RealmStatusResponse)instance;
                // ApplicationId, Date and MinimumSystemVersion are written regardless of
                // skipDefaults.
                obj.ApplicationId = obj._applicationId;
                obj.Date = obj._date;
                if(!skipDefaults || obj._transit != null)
                {
                    obj.Transit = obj._transit;
                }
                // With skipDefaults true, a false flag is left unwritten and true is written. With
                // skipDefaults false, both values are written.
                if(!skipDefaults || obj._sentActivated == true)
                {
                    obj.SentActivated = obj._sentActivated;
                }
                if(!skipDefaults || obj._crmActivated == true)
                {
                    obj.CrmActivated = obj._crmActivated;
                }
                obj.MinimumSystemVersion = obj._minimumSystemVersion;
                // The order matters. The unmanaged list is saved first, then the cache is cleared,
                // and only then is the getter read, so it fetches a fresh list from GetListValue.
                // Without the reset, the getter would return the same cached list, and
                // PopulateCollection would get one list as both source and target. For example,
                // two RealmVehicle items saved in tmp0 are copied into the newly fetched
                // RawVehicles list.
                var tmp0 = obj._rawVehicles;
                obj._rawVehicles = null;
                Realms.CollectionExtensions.PopulateCollection(tmp0, obj.RawVehicles, update, skipDefaults);
                // The same save, clear and populate sequence, applied to the string message ids.
                var tmp1 = obj._rawMessageIds;
                obj._rawMessageIds = null;
                Realms.CollectionExtensions.PopulateCollection(tmp1, obj.RawMessageIds, update, skipDefaults);
                // The same sequence again, for the integer list.
                var tmp2 = obj._rawPushObeTimeouts;
                obj._rawPushObeTimeouts = null;
                Realms.CollectionExtensions.PopulateCollection(tmp2, obj.RawPushObeTimeouts, update, skipDefaults);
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
