// Stands in for the app's backend server: its in-memory state (seed data, registered devices, tokens,
// received event batches, payment transactions) and the checks it makes (RS256 signature, clock, tokens).
using System.Buffers.Text;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Backend;

public sealed class Device
{
    public required string ApplicationId { get; init; }
    public required string DeviceId { get; init; }
    public required string PublicKey { get; init; }
    public required string EventHubAuthorization { get; init; }
    public string? EncryptedFirebaseUserId { get; set; }
    public string? FirebaseId { get; set; }
    /// <summary>Another install of the same device id took the device over: calls get 410 Gone.</summary>
    public bool Gone { get; set; }
    public DateTimeOffset RegisteredAt { get; init; }
    public HashSet<string> ConfirmedMessageIds { get; } = new();
    public JsonArray Logs { get; } = new();
    public JsonArray Activations { get; } = new();
}

public sealed class Transaction
{
    public long Id { get; init; }
    public required string ApplicationId { get; init; }
    public long BillingAccountId { get; init; }
    public decimal Amount { get; init; }
    public required string ReturnUrl { get; init; }
    /// <summary>Set only by a test's own call (POST /_test/transactions/{id}/paid); the gateway never pays.</summary>
    public bool Paid { get; set; }
    public bool Closed { get; set; }
    public JsonNode? CloseRequest { get; set; }
}

public sealed class BackendState
{
    public static readonly TimeSpan AllowedClockSkew = TimeSpan.FromMinutes(5);
    public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);

    private readonly Dictionary<string, Device> _devices = new();
    private readonly Dictionary<string, (string ApplicationId, DateTimeOffset Expires)> _tokens = new();
    private readonly Dictionary<long, Transaction> _transactions = new();
    private readonly List<JsonObject> _eventBatches = new();
    private readonly byte[] _gatewaySecret = RandomNumberGenerator.GetBytes(32);
    private long _lastTransactionId = 1000;

    public BackendState(JsonObject seed) => Seed = seed;

    public JsonObject Seed { get; }
    public object Gate { get; } = new();
    public TimeSpan ClockOffset { get; set; }

    /// <summary>The gateway's user cancels the payment (code 7001) instead of it being declined (7012).</summary>
    public bool GatewayUserCancels { get; set; }
    public DateTimeOffset Now => DateTimeOffset.UtcNow + ClockOffset;

    /// <summary>The tests' switch: the next FailCount calls under FailPath answer 500 (see /_test/fail).</summary>
    public string FailPath { get; set; } = "/api";
    public int FailCount { get; set; }

    /// <summary>True (and counted down) when this call is one of those set to fail.</summary>
    public bool TakeFailure(PathString path)
    {
        lock (Gate)
        {
            if (FailCount <= 0 || !path.StartsWithSegments(FailPath)) return false;
            FailCount--;
            return true;
        }
    }

    public static JsonObject LoadSeed(string path)
    {
        var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        var seed = JsonNode.Parse(File.ReadAllText(path), documentOptions: options) as JsonObject
                   ?? throw new InvalidDataException($"Seed {path} is not a JSON object");
        foreach (var list in new[] { "billingAccounts", "vehicles", "sent", "locators", "messages", "pushObeTimeouts" })
        {
            seed[list] ??= new JsonArray();
        }
        return seed;
    }

    public bool ClockAccepts(DateTimeOffset clientTime) => (clientTime - Now).Duration() <= AllowedClockSkew;

    public IEnumerable<JsonObject> List(string name) => Seed[name]!.AsArray().OfType<JsonObject>();

    public JsonObject? Account(long id) => List("billingAccounts").FirstOrDefault(a => (long?)a["id"] == id);

    public JsonObject? Vehicle(long id) => List("vehicles").FirstOrDefault(v => (long?)v["id"] == id);

    // ---- devices and tokens ----

    public Device Register(string deviceId, string publicKey, string encryptedFirebaseUserId)
    {
        lock (Gate)
        {
            var current = _devices.Values.FirstOrDefault(d => d.DeviceId == deviceId && !d.Gone);
            if (current != null && current.PublicKey == publicKey)
            {
                current.EncryptedFirebaseUserId = encryptedFirebaseUserId;
                return current;
            }
            // A second install with the same device id takes the device over; the first one is gone.
            if (current != null) current.Gone = true;

            string applicationId;
            do applicationId = RandomNumberGenerator.GetInt32(100_000_000, 1_000_000_000).ToString(CultureInfo.InvariantCulture) + "0";
            while (_devices.ContainsKey(applicationId));
            // The sig part of EventHubAuthorization is random bytes in this stub, unlike an Event
            // Hubs shared access signature, whose sig is an HMAC-SHA256 over the resource URI and
            // the expiry, so the value is only ever matched as an opaque string, as in
            // FindByEventHubAuthorization.
            var device = new Device
            {
                ApplicationId = applicationId,
                DeviceId = deviceId,
                PublicKey = publicKey,
                EncryptedFirebaseUserId = encryptedFirebaseUserId,
                EventHubAuthorization = "SharedAccessSignature sr=eventhub%2F" + applicationId + "&sig="
                                        + Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(24)) + "&se="
                                        + Now.AddYears(1).ToUnixTimeSeconds() + "&skn=send",
                RegisteredAt = Now
            };
            _devices[applicationId] = device;
            if (StatePath != null) File.WriteAllText(StatePath, JsonSerializer.Serialize(_devices.Values));
            return device;
        }
    }

    /// <summary>Optional file (--state FILE) keeping the registered devices across a restart of the server.</summary>
    public string? StatePath { get; init; }

    public void LoadDevices()
    {
        if (StatePath == null || !File.Exists(StatePath)) return;
        foreach (var device in JsonSerializer.Deserialize<List<Device>>(File.ReadAllText(StatePath))!) _devices[device.ApplicationId] = device;
    }

    public Device? FindDevice(string? applicationId)
    {
        lock (Gate) return applicationId != null && _devices.TryGetValue(applicationId, out var d) ? d : null;
    }

    public Device? FindByEventHubAuthorization(string? authorization)
    {
        lock (Gate) return _devices.Values.FirstOrDefault(d => !d.Gone && d.EventHubAuthorization == authorization);
    }

    public string IssueToken(Device device)
    {
        var token = Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
        lock (Gate) _tokens[token] = (device.ApplicationId, Now + TokenLifetime);
        return token;
    }

    /// <summary>The device owning a valid bearer token, or null (expired or unknown token).</summary>
    public Device? DeviceForToken(string? authorization)
    {
        const string scheme = "Bearer ";
        if (authorization == null || !authorization.StartsWith(scheme, StringComparison.OrdinalIgnoreCase)) return null;
        lock (Gate)
        {
            return _tokens.TryGetValue(authorization[scheme.Length..].Trim(), out var entry) && entry.Expires > Now
                ? _devices[entry.ApplicationId]
                : null;
        }
    }

    /// <summary>Invalidates every issued bearer token (a test's own switch); returns how many there were.</summary>
    public int ExpireTokens()
    {
        lock (Gate)
        {
            var count = _tokens.Count;
            _tokens.Clear();
            return count;
        }
    }

    public IEnumerable<Device> Devices()
    {
        lock (Gate) return _devices.Values.ToList();
    }

    // ---- RS256 signature ----

    public static RSA? LoadPublicKey(string text)
    {
        var rsa = RSA.Create();
        try
        {
            if (text.Contains("-----BEGIN", StringComparison.Ordinal))
            {
                rsa.ImportFromPem(text);
                return rsa;
            }
            var bytes = Convert.FromBase64String(text.Trim());
            var decoded = Encoding.ASCII.GetString(bytes);
            if (decoded.Contains("-----BEGIN", StringComparison.Ordinal))
            {
                rsa.ImportFromPem(decoded);
                return rsa;
            }
            try
            {
                rsa.ImportSubjectPublicKeyInfo(bytes, out _);
            }
            catch (CryptographicException)
            {
                rsa.ImportRSAPublicKey(bytes, out _);
            }
            return rsa;
        }
        catch (Exception e) when (e is CryptographicException or FormatException or ArgumentException)
        {
            rsa.Dispose();
            return null;
        }
    }

    /// <summary>Verifies a compact RS256 JWS with the device's public key; returns its payload or null.</summary>
    public static JsonObject? VerifyJws(string? jws, string publicKey)
    {
        var parts = jws?.Split('.');
        if (parts is not { Length: 3 }) return null;
        try
        {
            var header = JsonNode.Parse(Base64Url.DecodeFromChars(parts[0]));
            if ((string?)header?["alg"] != "RS256") return null;
            using var rsa = LoadPublicKey(publicKey);
            var signed = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]);
            if (rsa == null || !rsa.VerifyData(signed, Base64Url.DecodeFromChars(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                return null;
            return JsonNode.Parse(Base64Url.DecodeFromChars(parts[1])) as JsonObject;
        }
        catch (Exception e) when (e is FormatException or JsonException or CryptographicException or InvalidOperationException)
        {
            return null;
        }
    }

    // ---- event hub ----

    public void AddEventBatch(Device device, JsonNode batch)
    {
        lock (Gate)
            _eventBatches.Add(new JsonObject
            {
                ["applicationId"] = device.ApplicationId,
                ["receivedAt"] = Now.ToString("o", CultureInfo.InvariantCulture),
                ["batch"] = batch
            });
    }

    public JsonArray EventBatches()
    {
        lock (Gate) return new JsonArray(_eventBatches.Select(b => (JsonNode)b.DeepClone()).ToArray());
    }

    /// <summary>The newest received location event ("type" draranex) of this SENT number with a position, as (lat, lon, time).</summary>
    public (double Latitude, double Longitude, DateTimeOffset Time, string ApplicationId)? LastEventPosition(string sentNumber)
    {
        lock (Gate)
        {
            for (var i = _eventBatches.Count - 1; i >= 0; i--)
            {
                var batch = _eventBatches[i]["batch"];
                var events = (batch as JsonObject)?.FirstOrDefault(p => p.Key.Equals("Events", StringComparison.OrdinalIgnoreCase)).Value as JsonArray;
                foreach (var e in (events ?? new JsonArray()).OfType<JsonObject>().Reverse())
                {
                    JsonNode? Get(string name) => e.FirstOrDefault(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value;
                    if ((string?)Get("type") != "draranex" || !string.Equals(Get("SentNumber")?.ToString(), sentNumber, StringComparison.OrdinalIgnoreCase)) continue;
                    if (Get("Latitude") is not JsonValue lat || Get("Longitude") is not JsonValue lon) continue;
                    var micros = Get("FixTimeEpoch") is JsonValue t && t.TryGetValue(out long us) ? us : 0;
                    return (lat.GetValue<double>(), lon.GetValue<double>(), DateTimeOffset.UnixEpoch.AddTicks(micros * 10),
                        (string)_eventBatches[i]["applicationId"]!);
                }
            }
            return null;
        }
    }

    // ---- payments ----

    public Transaction OpenTransaction(Device device, long billingAccountId, decimal amount, string returnUrl)
    {
        lock (Gate)
        {
            var tx = new Transaction
            {
                Id = ++_lastTransactionId,
                ApplicationId = device.ApplicationId,
                BillingAccountId = billingAccountId,
                Amount = amount,
                ReturnUrl = returnUrl
            };
            _transactions[tx.Id] = tx;
            return tx;
        }
    }

    public Transaction? FindTransaction(long id)
    {
        lock (Gate) return _transactions.GetValueOrDefault(id);
    }

    public IEnumerable<Transaction> Transactions()
    {
        lock (Gate) return _transactions.Values.ToList();
    }

    /// <summary>The gateway's signature over the transaction id and its response code.</summary>
    public string GatewaySign(long txId, long responseCode) =>
        Convert.ToHexString(HMACSHA256.HashData(_gatewaySecret, Encoding.ASCII.GetBytes($"{txId}|{responseCode}")));

    /// <summary>Closes a paid transaction once, crediting the account; false when it is not paid.</summary>
    public bool CloseTransaction(Transaction tx, string? sign, long responseCode, JsonNode closeRequest)
    {
        lock (Gate)
        {
            tx.CloseRequest = closeRequest;
            if (!tx.Paid || responseCode != 0 || sign != GatewaySign(tx.Id, responseCode)) return false;
            if (tx.Closed) return true;
            tx.Closed = true;
            if (Account(tx.BillingAccountId)?["balanceInfo"] is JsonObject balance)
            {
                balance["value"] = (double)((decimal)(double)balance["value"]! + tx.Amount);
                balance["updateAtTimestamp"] = Now.ToUnixTimeMilliseconds();
            }
            return true;
        }
    }
}
