/*
 * Maps an app event record onto Realm storage: scalar values, two linked localized-description
 * objects and two lists of dictionary entries. Each property uses its private backing field while
 * the object is unmanaged, and the Realm column named in its MapTo attribute once the object is
 * managed. When the object is added to a realm, the nested helper moves the backing field values
 * into those columns and reports Id as the primary key. So the backing fields carry the data only
 * until that copy runs.
 */
using Realms;
using Realms.Weaving;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using PropertyChanged;

namespace veldeRen.Domain.Entities.OldVersion.Ios
{
    [ExcludeFromCodeCoverage]
    [Preserve(AllMembers = true), Woven(typeof(RealmAppEvent.RealmHelper))]
    public class RealmAppEvent : RealmObject
    {
        /// <summary>
        /// Realm calls this helper to copy an unmanaged instance into storage, to read its primary
        /// key and to create empty instances.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults)
            {
                // At this point the instance is managed, so each property assignment below writes
                // a Realm column, while the underscore fields still hold the values set before it
                // was added.
                var typedInstance = (RealmAppEvent)instance;
                // With skipDefaults set, a field at its default (null, 0 or false) is not written.
                // For example, _type == 0 leaves the type column untouched, while _type == 3 is
                // written.
                if (!skipDefaults || typedInstance._eventId != null) typedInstance.EventId = typedInstance._eventId;
                // Date has no default check, so it is written on every copy.
                typedInstance.Date = typedInstance._date;
                if (!skipDefaults || typedInstance._type != 0) typedInstance.Type = typedInstance._type;
                if (!skipDefaults || typedInstance._severity != 0) typedInstance.Severity = typedInstance._severity;
                if (!skipDefaults || typedInstance._notificationType != 0) typedInstance.NotificationType = typedInstance._notificationType;
                // A linked description is added to the same realm, passing the update flag, before
                // it is assigned. A null title is still assigned, which clears the link.
                if (typedInstance._title != null) typedInstance.Realm.Add(typedInstance._title, update);
                typedInstance.Title = typedInstance._title;
                if (typedInstance._subtitle != null) typedInstance.Realm.Add(typedInstance._subtitle, update);
                typedInstance.Subtitle = typedInstance._subtitle;
                if (!skipDefaults || typedInstance._confirmed) typedInstance.Confirmed = typedInstance._confirmed;
                var rawHeadersItems = typedInstance._rawHeaders;
                // The field must be cleared before RawHeaders is read. Its getter returns the
                // cached field if set, so without this it would hand back the unmanaged list and
                // the items would be copied into themselves.
                typedInstance._rawHeaders = null;
                // Copies the unmanaged items into the managed list now cached in _rawHeaders.
                Realms.CollectionExtensions.PopulateCollection(rawHeadersItems, typedInstance.RawHeaders, update, skipDefaults);
                var rawContentsItems = typedInstance._rawContents;
                // Same capture-and-clear order as the headers list, for the same reason.
                typedInstance._rawContents = null;
                Realms.CollectionExtensions.PopulateCollection(rawContentsItems, typedInstance.RawContents, update, skipDefaults);
            }
            [Preserve]
            public bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value)
            {
                // Id serves as the primary key. The method returns true for every instance, and Id
                // is not among the values copied above.
                value = ((RealmAppEvent)instance).Id;
                return true;
            }
            public IRealmObjectBase CreateInstance() => new RealmAppEvent();
            public ManagedAccessor CreateAccessor() => null;
            [Preserve]
            public RealmHelper()
            {
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _id = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _eventId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTimeOffset _date;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _type;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _severity;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _notificationType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmAppEventLocalizedDescription _title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RealmAppEventLocalizedDescription _subtitle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _confirmed;
        /// <summary>
        /// Until the object is added, this holds the unmanaged list. After the copy, it caches the
        /// managed list read from the realm.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<RealmDictionaryContent> _rawHeaders = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<RealmDictionaryContent> _rawContents = null;

        /// <summary>
        /// Required primary key, so a managed object needs a non-null Id.
        /// </summary>
        [Preserve, PrimaryKey, Required, MapTo("id"), DoNotNotify, WovenProperty]
        public string Id
        {
            get => IsManaged ? (string)this.GetValue("id") : _id;
            // Managed writes go through SetValueUnique because this column is the primary key.
            // Only unmanaged writes raise a property change here.
            set { if (!IsManaged) { _id = value; RaisePropertyChanged(); } else { this.SetValueUnique("id", value); } }
        }
        [Preserve, MapTo("eventId"), DoNotNotify, WovenProperty]
        public string EventId
        {
            get => IsManaged ? (string)this.GetValue("eventId") : _eventId;
            set { if (!IsManaged) { _eventId = value; RaisePropertyChanged(); } else { this.SetValue("eventId", value); } }
        }
        [Preserve, MapTo("date"), DoNotNotify, WovenProperty]
        public DateTimeOffset Date
        {
            get => IsManaged ? (DateTimeOffset)this.GetValue("date") : _date;
            set { if (!IsManaged) { _date = value; RaisePropertyChanged(); } else { this.SetValue("date", value); } }
        }
        [Preserve, MapTo("type"), DoNotNotify, WovenProperty]
        public int Type
        {
            get => IsManaged ? (int)this.GetValue("type") : _type;
            set { if (!IsManaged) { _type = value; RaisePropertyChanged(); } else { this.SetValue("type", value); } }
        }
        [Preserve, MapTo("severity"), DoNotNotify, WovenProperty]
        public int Severity
        {
            get => IsManaged ? (int)this.GetValue("severity") : _severity;
            set { if (!IsManaged) { _severity = value; RaisePropertyChanged(); } else { this.SetValue("severity", value); } }
        }
        [Preserve, MapTo("notificationType"), DoNotNotify, WovenProperty]
        public int NotificationType
        {
            get => IsManaged ? (int)this.GetValue("notificationType") : _notificationType;
            set { if (!IsManaged) { _notificationType = value; RaisePropertyChanged(); } else { this.SetValue("notificationType", value); } }
        }
        [Preserve, MapTo("title"), DoNotNotify, WovenProperty]
        public RealmAppEventLocalizedDescription Title
        {
            // The stored value comes back as a RealmObjectBase and is cast down to the description
            // type. It is null when no link is set.
            get => IsManaged ? (RealmAppEventLocalizedDescription)(RealmObjectBase)this.GetValue("title") : _title;
            set { if (!IsManaged) { _title = value; RaisePropertyChanged(); } else { this.SetValue("title", (RealmObjectBase)value); } }
        }
        [Preserve, MapTo("subtitle"), DoNotNotify, WovenProperty]
        public RealmAppEventLocalizedDescription Subtitle
        {
            get => IsManaged ? (RealmAppEventLocalizedDescription)(RealmObjectBase)this.GetValue("subtitle") : _subtitle;
            set { if (!IsManaged) { _subtitle = value; RaisePropertyChanged(); } else { this.SetValue("subtitle", (RealmObjectBase)value); } }
        }
        [Preserve, MapTo("confirmed"), DoNotNotify, WovenProperty]
        public bool Confirmed
        {
            get => IsManaged ? (bool)this.GetValue("confirmed") : _confirmed;
            set { if (!IsManaged) { _confirmed = value; RaisePropertyChanged(); } else { this.SetValue("confirmed", value); } }
        }
        [Preserve, MapTo("rawHeaders"), WovenProperty]
        public IList<RealmDictionaryContent> RawHeaders
        {
            // The first read stores the list returned for the rawHeaders column in the field, and
            // later reads reuse it. There is no setter, so callers change the contents rather than
            // replacing the list.
            get { return _rawHeaders ??= this.GetListValue<RealmDictionaryContent>("rawHeaders"); }
        }
        [Preserve, MapTo("rawContents"), WovenProperty]
        public IList<RealmDictionaryContent> RawContents
        {
            // Cached the same way as RawHeaders, using the rawContents column.
            get { return _rawContents ??= this.GetListValue<RealmDictionaryContent>("rawContents"); }
        }
        [Preserve]
        public RealmAppEvent()
        {
        }
    }
}
