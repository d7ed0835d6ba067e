/*
 * Realm objects that implement this get a long primary key stored as "id".
 */
namespace veldeRen.Domain.Base;

using System.Diagnostics.CodeAnalysis;
using Realms;

public interface IEntity
    : IRealmObject
{
    [PrimaryKey]
    [MapTo("id")]
    long Id { get; set; }
}
