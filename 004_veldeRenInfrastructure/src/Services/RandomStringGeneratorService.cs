/*
 * Produces a 10-character string of uppercase letters and digits from cryptographic random bytes.
 */
using System.Security.Cryptography;
using System.Text;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Infrastructure.Services {
	public class RandomStringGeneratorService : IRandomStringGeneratorService {
		private const int RandomStringLength = 10;

		public string GetRandomString() {
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			var randomString = new StringBuilder(RandomStringLength);
			var buffer = new byte[RandomStringLength];

			using (var rng = RandomNumberGenerator.Create()) {
				rng.GetBytes(buffer);
			}

			for (var i = 0; i < RandomStringLength; i++) {
				// Each byte picks a character by remainder: byte 200 gives 200 % 36 = 20, which is
				// the letter U.
				randomString.Append(chars[buffer[i] % chars.Length]);
			}


			return randomString.ToString();
		}
	}
}
