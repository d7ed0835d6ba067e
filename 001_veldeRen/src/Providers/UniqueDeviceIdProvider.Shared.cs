/*
 * Builds an Android device identifier by trying four sources in a fixed order (MediaDrm, secure
 * id, build serial, then a pseudo id) and using the first usable value. The chosen raw id is
 * hashed by CheckSum, prefixed with "android_" and passed to TrimTo with the backend maximum
 * length.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using veldeRen.Application.Constants;
using veldeRen.Application.Contracts;
using veldeRen.Application.Extensions;

namespace veldeRen.Providers;

[ExcludeFromCodeCoverage]
public class UniqueDeviceIdProvider : IUniqueDeviceIdProvider
{
	private const string ConstSimPrefix = "simulator_";
	private const string ConstIosPrefix = "iOS_";
	private const string ConstAndroidPrefix = "android_";

	public string GetUniqueDeviceId()
	{
		var deviceId = string.Empty;

		deviceId = new MediaDrmUniqueDeviceIdProvider().GenerateUniqueDeviceId();
		if (!string.IsNullOrEmpty(deviceId))
			return AddAndroidPrefix(CheckSum(deviceId));

		// A source is tried only when the earlier one returned null or empty.
		deviceId = new SecureIdUniqueDeviceIdProvider().GenerateUniqueDeviceId();
		if (!string.IsNullOrEmpty(deviceId))
			return AddAndroidPrefix(CheckSum(deviceId));

		deviceId = new BuildSerialUniqueDeviceIdProvider().GenerateUniqueDeviceId();
		// The build serial is also rejected when it equals "unknown".
		if (!string.IsNullOrEmpty(deviceId) && deviceId != "unknown")
			return AddAndroidPrefix(CheckSum(deviceId));

		// The pseudo source is the last resort, and its value is hashed without any check.
		return AddAndroidPrefix(CheckSum(new PseudoUniqueDeviceIdProvider().GenerateUniqueDeviceId()));
	}

	private string AddIosPrefix(string uniqueDeviceId) => string.Concat(ConstIosPrefix, uniqueDeviceId).TrimTo(ConfigurationConstants.BackendDeviceIdMaxLength);
	private string AddAndroidPrefix(string uniqueDeviceId) => string.Concat(ConstAndroidPrefix, uniqueDeviceId).TrimTo(ConfigurationConstants.BackendDeviceIdMaxLength);

	private string CheckSum(string uniqueDeviceId)
	{
		try
		{
			// Lowercasing first makes ids that differ only in letter case hash to the same result.
			uniqueDeviceId = uniqueDeviceId.ToLowerInvariant();

			var firstByteArray = SHA256.HashData(Encoding.UTF8.GetBytes(uniqueDeviceId));

			StringBuilder firstStringBuilder = new();
			foreach (var t in firstByteArray)
			{
				firstStringBuilder.Append(t.ToString("x2", CultureInfo.InvariantCulture));
			}

			var firstResultString = firstStringBuilder.ToString();

			// The second pass hashes the 64-character hex text of the SHA-256 digest, not its raw
			// bytes, giving 40 lowercase hex characters.
			var secondByteArray = SHA1.HashData(Encoding.UTF8.GetBytes(firstResultString));

			StringBuilder secondStringBuilder = new();
			foreach (var t in secondByteArray)
			{
				secondStringBuilder.Append(t.ToString("x2", CultureInfo.InvariantCulture));
			}

			return secondStringBuilder.ToString();
		}
		catch
		{
			// Not critical, return the identifier unhashed
			return uniqueDeviceId;
		}
	}
}
