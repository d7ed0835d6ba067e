// Stands in for the app's backend server: the API under /api, the event hub under /eventhub and the
// payment gateway under /gateway, bound to 127.0.0.1 and kept in memory. It calls no outside address.
// Endpoints under /_test are the tests' own switches and read-only views; the app never calls them.
using System.Globalization;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc;

namespace Backend;

public record RegisterRequest(string? DeviceId, string? PublicKey, string? EncryptedFirebaseUserId);
public record AuthenticateRequest(string? ApplicationId, DateTimeOffset? Date);
public record FirebaseIdRequest(string? FirebaseId);
public record ConfirmMessagesRequest(List<string>? MessageIds);
public record ActivateVehicleRequest(long FixTimeEpoch, string? Type, bool Start, long VehicleId, bool TollCategoryIncreaseFlag,
    long BillingAccountId, string? TrackingZslBusinessId, string? TrackingDevice);
public record OpenTransactionRequest(long BillingAccountId, string? Amount, string? ReturnUrl, DateTimeOffset? Date);
public record CloseTransactionRequest(long TxId, string? Sign, long ResponseCode, string? ResponseText, string? CardReferenceNumber,
    string? UserData, string? CardType, string? AuthorizationNumber, string? Stan, string? InformationDate, string? AcquirerName,
    string? OperatorId);

public static class BackendServer
{
    public const string DefaultUrl = "http://127.0.0.1:5080";
    public const string SeedEnvironmentVariable = "BACKEND_SEED";

    public static Task Main(string[] args) => Build(args).RunAsync();

    /// <summary>
    /// Starts the server in-process, e.g. on "http://127.0.0.1:0" (a free port; the bound address is then in
    /// app.Urls). Stop it with app.StopAsync()/DisposeAsync(). seedPath null = the seed.json beside the assembly.
    /// </summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0", string? seedPath = null)
    {
        var app = Build(Array.Empty<string>(), url, seedPath, quiet: true);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static WebApplication Build(string[] args, string? url = null, string? seedPath = null, bool quiet = false)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        if (quiet) builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url ?? builder.Configuration["urls"] ?? DefaultUrl);
        seedPath ??= builder.Configuration["seed"] ?? Environment.GetEnvironmentVariable(SeedEnvironmentVariable)
                     ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
        var state = new BackendState(BackendState.LoadSeed(seedPath)) { StatePath = builder.Configuration["state"] is { Length: > 0 } statePath ? statePath : null };
        state.LoadDevices();
        builder.Services.AddSingleton(state);

        var app = builder.Build();
        app.Use(async (context, next) =>
        {
            if (context.Request.Path.StartsWithSegments("/api"))
            {
                var minimum = (string?)state.Seed["minimumSystemVersion"];
                if (!string.IsNullOrEmpty(minimum)) context.Response.Headers["X-Minimum-System-Version"] = minimum;
                if (long.TryParse(context.Request.Headers["X-client-timestamp"], out var ms)
                    && !state.ClockAccepts(DateTimeOffset.FromUnixTimeMilliseconds(ms)))
                {
                    RejectDate(context);
                    return;
                }
                if (state.TakeFailure(context.Request.Path))
                {
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                    return;
                }
            }
            await next();
        });
        MapOpen(app, state);
        MapApi(app, state);
        MapEventHubAndGateway(app, state);
        MapPages(app);
        MapTest(app, state);
        return app;
    }

    // ---- the web pages the app's settings name (regulations, manual, store, payment return) and its
    // reachability probe: a plain page naming the path ----

    private static void MapPages(WebApplication app)
    {
        app.MapGet("/pages/{**name}", (string name) =>
            Results.Content($"<html><body><h1>{System.Net.WebUtility.HtmlEncode(name)}</h1></body></html>", "text/html"));
    }

    private static void RejectDate(HttpContext context)
    {
        context.Response.StatusCode = StatusCodes.Status403Forbidden;
        context.Response.Headers["X-Timestamp-Accepted"] = "False";
    }

    private static string BaseUrl(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";

    private static Device Caller(HttpContext c) => (Device)c.Items[nameof(Device)]!;

    private static IResult Bad(string message) => Results.BadRequest(new { error = message });

    // ---- register and authenticate (no bearer token) ----

    private static void MapOpen(WebApplication app, BackendState state)
    {
        app.MapPost("/api/register", (RegisterRequest body) =>
        {
            if (string.IsNullOrWhiteSpace(body.DeviceId) || string.IsNullOrWhiteSpace(body.PublicKey)
                || string.IsNullOrWhiteSpace(body.EncryptedFirebaseUserId))
                return Bad("deviceId, publicKey and encryptedFirebaseUserId are required");
            using var key = BackendState.LoadPublicKey(body.PublicKey);
            if (key == null) return Bad("publicKey is not an RSA public key");
            var device = state.Register(body.DeviceId, body.PublicKey, body.EncryptedFirebaseUserId);
            return Results.Json(new { applicationId = device.ApplicationId });
        });

        app.MapPost("/api/authenticate", (HttpContext c, AuthenticateRequest body) =>
        {
            if (string.IsNullOrEmpty(body.ApplicationId) || body.Date == null) return Bad("applicationId and date are required");
            var device = state.FindDevice(body.ApplicationId);
            if (device == null) return Results.Unauthorized();
            if (device.Gone) return Results.StatusCode(StatusCodes.Status410Gone);
            var claims = BackendState.VerifyJws(c.Request.Headers["x-jws-signature"], device.PublicKey);
            if (claims == null || (string?)claims["applicationId"] != body.ApplicationId
                || !DateTimeOffset.TryParse((string?)claims["date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var signedDate)
                || (signedDate - body.Date.Value).Duration() > TimeSpan.FromMilliseconds(1))
                return Results.Unauthorized();
            if (!state.ClockAccepts(signedDate))
            {
                RejectDate(c);
                return Results.Empty;
            }
            return Results.Json(new { accessToken = state.IssueToken(device) });
        });
    }

    // ---- bearer endpoints ----

    private static void MapApi(WebApplication app, BackendState state)
    {
        var api = app.MapGroup("/api").AddEndpointFilter(async (context, next) =>
        {
            var device = state.DeviceForToken(context.HttpContext.Request.Headers.Authorization);
            if (device == null) return Results.Unauthorized();
            if (device.Gone) return Results.StatusCode(StatusCodes.Status410Gone);
            context.HttpContext.Items[nameof(Device)] = device;
            return await next(context);
        });

        api.MapPost("/application/set-firebaseId", (HttpContext c, FirebaseIdRequest body) =>
        {
            if (string.IsNullOrWhiteSpace(body.FirebaseId)) return Bad("firebaseId is required");
            lock (state.Gate) Caller(c).FirebaseId = body.FirebaseId;
            return Results.Ok();
        });

        api.MapGet("/status", (HttpContext c, bool? updateAccounts) =>
        {
            var device = Caller(c);
            lock (state.Gate)
            {
                if (updateAccounts == true)
                    foreach (var account in state.List("billingAccounts"))
                        if (account["balanceInfo"] is JsonObject balance) balance["updateAtTimestamp"] = state.Now.ToUnixTimeMilliseconds();
                var vehicles = new JsonArray();
                foreach (var seedVehicle in state.List("vehicles"))
                {
                    var vehicle = (JsonObject)seedVehicle.DeepClone();
                    vehicle.Remove("billingAccountId");
                    vehicle["billingAccount"] = state.Account((long?)seedVehicle["billingAccountId"] ?? 0)?.DeepClone();
                    vehicles.Add(vehicle);
                }
                return Results.Json(new JsonObject
                {
                    ["applicationId"] = device.ApplicationId,
                    ["dateTimestamp"] = state.Now.ToUnixTimeSeconds(),
                    ["transit"] = state.Seed["transit"]?.DeepClone(),
                    ["sentActivated"] = state.Seed["sentActivated"]?.DeepClone(),
                    ["crmActivated"] = state.Seed["crmActivated"]?.DeepClone(),
                    ["eventStream"] = new JsonObject
                    {
                        ["address"] = $"{BaseUrl(c)}/eventhub/{device.ApplicationId}/messages",
                        ["authorizationHeader"] = device.EventHubAuthorization
                    },
                    ["minimumSystemVersion"] = state.Seed["minimumSystemVersion"]?.DeepClone(),
                    ["vehicles"] = vehicles,
                    ["messageIds"] = new JsonArray(state.List("messages").Select(m => (string)m["messageId"]!)
                        .Where(id => !device.ConfirmedMessageIds.Contains(id)).Select(id => (JsonNode)id).ToArray()),
                    ["pushObeTimeouts"] = state.Seed["pushObeTimeouts"]!.DeepClone()
                });
            }
        });

        api.MapGet("/accounts", () =>
        {
            lock (state.Gate)
            {
                JsonObject Entry(JsonObject account) => new()
                {
                    ["accountId"] = account["id"]?.DeepClone(),
                    ["accountName"] = account["alias"]?.DeepClone(),
                    ["balance"] = account["balanceInfo"]?.DeepClone(),
                    ["recharge"] = account["recharge"]?.DeepClone(),
                    ["vehicles"] = new JsonArray(state.List("vehicles")
                        .Where(v => (long?)v["billingAccountId"] == (long?)account["id"])
                        .Select(v => (JsonNode)new JsonObject
                        {
                            ["licensePlateNumber"] = v["licensePlateNumber"]?.DeepClone(),
                            ["brand"] = v["brand"]?.DeepClone(),
                            ["model"] = v["model"]?.DeepClone(),
                            ["category"] = v["category"]?.DeepClone()
                        }).ToArray())
                };
                var accounts = state.List("billingAccounts").ToList();
                return Results.Json(new JsonObject
                {
                    ["prepaid"] = new JsonArray(accounts.Where(a => (string?)a["type"] == "Prepaid").Select(a => (JsonNode)Entry(a)).ToArray()),
                    ["postpaid"] = new JsonArray(accounts.Where(a => (string?)a["type"] != "Prepaid").Select(a => (JsonNode)Entry(a)).ToArray())
                });
            }
        });

        api.MapGet("/sent", (string? groupBy) =>
        {
            // Home asks with groupBy=All (every transport); it gets the same plate groups as the default.
            if (!string.IsNullOrEmpty(groupBy) && !groupBy.Equals("VehicleLicensePlateNumber", StringComparison.OrdinalIgnoreCase)
                && !groupBy.Equals("All", StringComparison.OrdinalIgnoreCase))
                return Bad("groupBy supports VehicleLicensePlateNumber and All only");
            var data = new JsonObject();
            lock (state.Gate)
                foreach (var sent in state.List("sent"))
                {
                    var plate = (string?)sent["vehicle"]?["licensePlateNumber"] ?? "";
                    ((JsonArray)(data[plate] ??= new JsonArray())).Add(sent.DeepClone());
                }
            return Results.Json(new JsonObject { ["data"] = data });
        });

        api.MapGet("/transit/zsl-last-positions", ([FromQuery(Name = "BusinessId")] string? businessId,
            [FromQuery(Name = "SentNumber")] string? sentNumber, [FromQuery(Name = "TruckNumber")] string? truckNumber) =>
            Results.Json(Positions(state, businessId, sentNumber, truckNumber, withApplication: false)));

        api.MapGet("/transit/last-positions", ([FromQuery(Name = "BusinessId")] string? businessId,
            [FromQuery(Name = "SentNumber")] string? sentNumber, [FromQuery(Name = "TruckNumber")] string? truckNumber) =>
            Results.Json(Positions(state, businessId, sentNumber, truckNumber, withApplication: true)));

        api.MapGet("/messages", ([FromQuery(Name = "messageIds")] string[]? messageIds) =>
        {
            lock (state.Gate)
                return Results.Json(new JsonArray(state.List("messages")
                    .Where(m => messageIds is not { Length: > 0 } || messageIds.Contains((string?)m["messageId"]))
                    .Select(m => m.DeepClone()).ToArray()));
        });

        api.MapPost("/messages/confirm", (HttpContext c, ConfirmMessagesRequest body) =>
        {
            lock (state.Gate) Caller(c).ConfirmedMessageIds.UnionWith(body.MessageIds ?? new List<string>());
            return Results.Ok();
        });

        api.MapPost("/mobile-application/log", (HttpContext c, JsonObject body) =>
        {
            if (body["logs"] is not JsonArray logs) return Bad("logs are required");
            lock (state.Gate)
                foreach (var log in logs.ToList()) Caller(c).Logs.Add(log?.DeepClone());
            return Results.Ok();
        });

        api.MapPost("/activate-vehicle/activate", (HttpContext c, ActivateVehicleRequest body) =>
        {
            var errors = new JsonArray();
            void Error(string code, string message, string name, object value) => errors.Add(new JsonObject
            {
                ["errorType"] = "Validation",
                ["errorCode"] = code,
                ["errorMessage"] = message,
                ["errorTime"] = state.Now.UtcDateTime.ToString("o", CultureInfo.InvariantCulture),
                ["errorValues"] = new JsonArray(new JsonObject { ["name"] = name, ["value"] = value.ToString() })
            });
            lock (state.Gate)
            {
                var vehicle = state.Vehicle(body.VehicleId);
                if (vehicle == null)
                    Error("VEHICLE_NOT_FOUND", "The vehicle is not assigned to this application.", "vehicleId", body.VehicleId);
                else if ((long?)vehicle["billingAccountId"] != body.BillingAccountId)
                    Error("BILLING_ACCOUNT_MISMATCH", "The billing account is not assigned to the vehicle.", "billingAccountId", body.BillingAccountId);
                else if (body.TrackingDevice == "zsl" && !(vehicle["zslBusinessIdList"] as JsonArray ?? new JsonArray())
                             .Any(id => (string?)id == body.TrackingZslBusinessId))
                    Error("ZSL_NOT_ASSIGNED", "The locator is not assigned to the vehicle.", "trackingZslBusinessId", body.TrackingZslBusinessId ?? "");
                Caller(c).Activations.Add(new JsonObject
                {
                    ["vehicleId"] = body.VehicleId, ["billingAccountId"] = body.BillingAccountId, ["start"] = body.Start,
                    ["trackingDevice"] = body.TrackingDevice, ["trackingZslBusinessId"] = body.TrackingZslBusinessId,
                    ["tollCategoryIncreaseFlag"] = body.TollCategoryIncreaseFlag, ["fixTimeEpoch"] = body.FixTimeEpoch,
                    ["accepted"] = errors.Count == 0
                });
            }
            return Results.Json(new JsonObject
            {
                ["operation"] = body.Type ?? "activatevehicle",
                ["reportingSystem"] = body.TrackingDevice ?? "mobile",
                ["errors"] = errors
            });
        });

        api.MapPost("/tecs/open-transaction", (HttpContext c, OpenTransactionRequest body) =>
        {
            JsonObject Failed(string code, string header, string content) => new()
            {
                ["status"] = "Failed", ["validationError"] = code, ["validationErrorHeader"] = header, ["validationErrorContent"] = content
            };
            JsonObject? account;
            lock (state.Gate) account = (JsonObject?)state.Account(body.BillingAccountId)?.DeepClone();
            if (account == null)
                return Results.Json(Failed("ACCOUNT_NOT_FOUND", "Unknown account", "The billing account does not exist."));
            if (!decimal.TryParse(body.Amount, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var amount)
                || amount < (decimal)((double?)account["recharge"]?["minAmount"] ?? 0)
                || amount > (decimal)((double?)account["recharge"]?["maxAmount"] ?? double.MaxValue))
                return Results.Json(Failed("AMOUNT_OUT_OF_RANGE", "Wrong amount", "The amount is outside the allowed recharge range."));
            if (!Uri.TryCreate(body.ReturnUrl, UriKind.Absolute, out _))
                return Results.Json(Failed("RETURN_URL_INVALID", "Wrong return address", "The return address is not an absolute URL."));
            var tx = state.OpenTransaction(Caller(c), body.BillingAccountId, amount, body.ReturnUrl!);
            return Results.Json(new JsonObject { ["status"] = "Success", ["address"] = $"{BaseUrl(c)}/gateway/pay/{tx.Id}" });
        });

        api.MapPost("/tecs/close-transaction", (CloseTransactionRequest body) =>
        {
            var tx = state.FindTransaction(body.TxId);
            var paid = tx != null && state.CloseTransaction(tx, body.Sign, body.ResponseCode, System.Text.Json.JsonSerializer.SerializeToNode(body, System.Text.Json.JsonSerializerOptions.Web)!);
            return Results.Json(paid
                ? new JsonObject { ["status"] = "Success", ["notificationSent"] = false }
                : new JsonObject
                {
                    ["status"] = "Failed", ["validationError"] = "PAYMENT_NOT_CONFIRMED", ["validationErrorHeader"] = "Payment not completed",
                    ["validationErrorContent"] = "The payment operator did not confirm the payment.", ["notificationSent"] = false
                });
        });
    }

    private static JsonObject Positions(BackendState state, string? businessId, string? sentNumber, string? truckNumber, bool withApplication)
    {
        static bool Same(string? a, string? b) => string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        var result = new JsonObject { ["applicationLastPosition"] = null, ["zslLastPosition"] = null };
        lock (state.Gate)
        {
            var locator = state.List("locators").FirstOrDefault(l => Same((string?)l["businessId"], businessId)
                && Same((string?)l["sentNumber"], sentNumber) && Same((string?)l["truckNumber"], truckNumber));
            if (locator != null)
                result["zslLastPosition"] = new JsonObject
                {
                    ["zslBussinessId"] = locator["businessId"]?.DeepClone(),
                    ["longitude"] = locator["longitude"]?.DeepClone(),
                    ["latitude"] = locator["latitude"]?.DeepClone(),
                    ["dateTimestamp"] = locator["dateTimestamp"]?.DeepClone()
                };
        }
        if (withApplication && sentNumber != null && state.LastEventPosition(sentNumber) is { } last)
            result["applicationLastPosition"] = new JsonObject
            {
                ["applicationId"] = last.ApplicationId, ["longitude"] = last.Longitude, ["latitude"] = last.Latitude,
                ["dateTimestamp"] = last.Time.ToString("o", CultureInfo.InvariantCulture)
            };
        return result;
    }

    // ---- event hub and payment gateway (addresses the API hands out) ----

    private static void MapEventHubAndGateway(WebApplication app, BackendState state)
    {
        app.MapPost("/eventhub/{applicationId}/messages", async (HttpContext c, string applicationId) =>
        {
            var device = state.FindByEventHubAuthorization(c.Request.Headers.Authorization);
            if (device == null || device.ApplicationId != applicationId) return Results.Unauthorized();
            JsonNode? batch;
            try
            {
                batch = JsonNode.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync());
            }
            catch (System.Text.Json.JsonException)
            {
                batch = null;
            }
            if (batch == null) return Bad("the batch is not JSON");
            state.AddEventBatch(device, batch);
            return Results.StatusCode(StatusCodes.Status201Created);
        });

        // The payment page: the stand-in gateway takes no payment and returns to the app's return address
        // with a declined result, unless a test's own call marked the transaction paid.
        app.MapGet("/gateway/pay/{txId:long}", (HttpContext c, long txId) =>
        {
            var tx = state.FindTransaction(txId);
            if (tx == null) return Results.NotFound();
            var code = tx.Paid ? 0 : state.GatewayUserCancels ? 7001 : 7012;
            var query = string.Join("&",
                $"txid={tx.Id}", $"sign={state.GatewaySign(tx.Id, code)}", $"responsecode={code}",
                $"responsetext={(tx.Paid ? "APPROVED" : "DECLINED")}", "CardReferenceNumber=STANDIN0000",
                $"User-Data={tx.ApplicationId}", "CardType=NONE", $"Authorization-number={(tx.Paid ? "A" + tx.Id : "")}",
                $"STAN={tx.Id % 1_000_000:D6}", $"Date-Time-TX={state.Now:yyyyMMddHHmmss}", "AcquirerName=STANDIN", "Operator-ID=STANDIN");
            var location = tx.ReturnUrl + (tx.ReturnUrl.Contains('?') ? "&" : "?") + query;
            c.Response.Headers.Location = location;
            return Results.Content($"<html><body><a href=\"{System.Net.WebUtility.HtmlEncode(location)}\">Return</a></body></html>",
                "text/html", statusCode: StatusCodes.Status302Found);
        });
    }

    // ---- the tests' own switches and read-only views ----

    private static void MapTest(WebApplication app, BackendState state)
    {
        app.MapGet("/_test/devices", () => Results.Json(state.Devices().Select(d =>
        {
            lock (state.Gate)
                return new
                {
                    d.ApplicationId, d.DeviceId, d.FirebaseId, d.Gone, d.RegisteredAt,
                    confirmedMessageIds = d.ConfirmedMessageIds.ToList(), logs = d.Logs.DeepClone(), activations = d.Activations.DeepClone()
                };
        }).ToList()));

        app.MapGet("/_test/events", () => Results.Json(state.EventBatches()));

        app.MapGet("/_test/transactions", () => Results.Json(state.Transactions()));

        // The test's own switch: only this call ever marks a payment paid.
        app.MapPost("/_test/transactions/{txId:long}/paid", (long txId) =>
        {
            var tx = state.FindTransaction(txId);
            if (tx == null) return Results.NotFound();
            lock (state.Gate) tx.Paid = true;
            return Results.Json(tx);
        });

        // The test's own switch: invalidates every issued bearer token, so the next bearer call gets 401.
        // The answer counts the tokens issued since the last expiry.
        app.MapPost("/_test/tokens/expire", () => Results.Json(new { expired = state.ExpireTokens() }));

        // The next count calls under path (e.g. /api/accounts) answer 500, to exercise the error page and its retry.
        app.MapPost("/_test/fail", (string path, int count) =>
        {
            lock (state.Gate)
            {
                state.FailPath = path;
                state.FailCount = count;
            }
            return Results.Ok(new { path, count });
        });

        // Adds a message (the seed's message form) for every device: the next status names it.
        app.MapPost("/_test/messages", (JsonObject message) =>
        {
            lock (state.Gate) state.Seed["messages"]!.AsArray().Add(message);
            return Results.Ok(new { messageId = (string?)message["messageId"] });
        });

        // Moves the server's clock by offsetSeconds, to exercise the date checks.
        // A run's own switch: the user at the gateway cancels (true) or the payment is declined (false).
        app.MapPost("/_test/gateway/cancel", (bool on) =>
        {
            state.GatewayUserCancels = on;
            return Results.Ok(new { on });
        });

        app.MapPost("/_test/clock", (double offsetSeconds) =>
        {
            state.ClockOffset = TimeSpan.FromSeconds(offsetSeconds);
            return Results.Ok(new { now = state.Now });
        });
    }
}
