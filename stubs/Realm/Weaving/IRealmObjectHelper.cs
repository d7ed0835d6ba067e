// Stands in for Realm: the helper a woven or generated class names in its [Woven] attribute.
namespace Realms.Weaving;

public interface IRealmObjectHelper
{
    void CopyToRealm(IRealmObjectBase instance, bool update, bool skipDefaults);

    ManagedAccessor CreateAccessor();

    IRealmObjectBase CreateInstance();

    bool TryGetPrimaryKeyValue(IRealmObjectBase instance, out RealmValue value);
}
