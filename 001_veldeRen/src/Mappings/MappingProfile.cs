/*
 * Empty AutoMapper profile; its constructor registers no maps at all.
 */
using AutoMapper;
using System.Diagnostics.CodeAnalysis;

namespace veldeRen.Mappings
{
    [ExcludeFromCodeCoverage]
    public class MappingProfile : global::AutoMapper.Profile
    {
        public MappingProfile()
        {
        }
    }
}
