/*
 * Checks that ServiceTypeConverter writes and reads ServiceType values as fixed JSON strings, and
 * that reading is case-sensitive, throwing ArgumentException for a name whose case differs.
 */
using Newtonsoft.Json;
using veldeRen.Domain.Converters.Json;
using veldeRen.Domain.Enums;

namespace veldeRen.Tests.Domain;

public class ServiceTypeConverterTests
{
    private readonly ServiceTypeConverter _converter = new();

    [Fact]
    public void ServiceTypesTravelUnderTheirJsonNames()
    {
        Assert.Equal("\"draranex\"", JsonConvert.SerializeObject(ServiceType.Default, _converter));
        Assert.Equal(ServiceType.CancelSent, JsonConvert.DeserializeObject<ServiceType>("\"cancelSent\"", _converter));
    }

    [Fact]
    public void ANameWithOtherCaseIsRejected() =>
        Assert.Throws<ArgumentException>(() => JsonConvert.DeserializeObject<ServiceType>("\"CancelSent\"", _converter));
}
