// Stand-in for the site server's storage (see Program.cs): what the device and the back office
// sent, kept in memory for as long as the stand-in runs.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Dorroza.SiteServer;

public class SiteStore
{
    private static readonly TimeSpan ActivationLifetime = TimeSpan.FromMinutes(15);
    private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(12);

    private readonly ConcurrentDictionary<string, Activation> _activations = new();
    private readonly ConcurrentDictionary<int, Device> _devices = new();
    private readonly ConcurrentDictionary<int, Registration> _registrations = new();
    private readonly ConcurrentDictionary<string, (int Device, DateTimeOffset Expiry)> _tokens = new();
    private readonly ConcurrentDictionary<Guid, SortedDictionary<int, byte[]>> _uploads = new();
    private readonly ConcurrentDictionary<string, List<JsonNode>> _records = new();
    private readonly ConcurrentDictionary<string, DateTimeOffset> _lastPush = new();

    private record Activation(string SystemId, DateTimeOffset Expires, Guid? Site = null, int? Device = null);

    private record Device(int Number, string AuthCode, DateTimeOffset Updated);

    private record Registration(int Device, string SystemId, string AuthCode, DateTimeOffset Updated, bool IsDeleted = false);

    /// <summary>
    /// The device number that the request's bearer token was issued to, or null.
    /// </summary>
    public int? Authorize(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ") && _tokens.TryGetValue(header[7..], out var token) && token.Expiry > DateTimeOffset.UtcNow
            ? token.Device
            : null;
    }

    public JsonObject CreateActivation(string systemId)
    {
        var code = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 6);
        var activation = new Activation(systemId, DateTimeOffset.UtcNow + ActivationLifetime);
        _activations[code] = activation;
        return new JsonObject { ["code"] = code, ["expires"] = activation.Expires };
    }

    public JsonObject? GetActivation(string systemId, string code)
    {
        if (!_activations.TryGetValue(code, out var activation) || activation.SystemId != systemId
            || activation.Expires < DateTimeOffset.UtcNow)
        {
            return null;
        }

        return new JsonObject { ["success"] = activation.Device != null, ["site"] = activation.Site, ["device"] = activation.Device };
    }

    public bool RedeemActivation(string code, Guid site, int device)
    {
        if (!_activations.TryGetValue(code, out var activation) || activation.Expires < DateTimeOffset.UtcNow)
        {
            return false;
        }

        _activations[code] = activation with { Site = site, Device = device };
        return true;
    }

    public JsonObject Register(JsonObject request)
    {
        var device = (int)request["device"]!;
        var systemId = (string)request["systemId"]!;
        if (_registrations.TryGetValue(device, out var existing) && !existing.IsDeleted && existing.SystemId != systemId)
        {
            return new JsonObject { ["resultCode"] = 2, ["authCode"] = null };
        }

        EnterDevice(device);
        var registration = new Registration(device, systemId, _devices[device].AuthCode, DateTimeOffset.UtcNow);
        _registrations[device] = registration;
        return new JsonObject { ["resultCode"] = 0, ["authCode"] = registration.AuthCode };
    }

    public bool Unregister(int device)
    {
        if (!_registrations.TryGetValue(device, out var registration))
        {
            return false;
        }

        _registrations[device] = registration with { IsDeleted = true, Updated = DateTimeOffset.UtcNow };
        return true;
    }

    public IEnumerable<JsonObject> GetRegistrations(DateTimeOffset? updatedSince) =>
        _registrations.Values.Where(i => updatedSince == null || i.Updated > updatedSince).Select(i => new JsonObject
        {
            ["device"] = i.Device, ["isDeleted"] = i.IsDeleted, ["systemId"] = i.SystemId, ["updated"] = i.Updated,
        });

    /// <summary>
    /// The site's record of a device, made with its auth code when the back office enters the
    /// device or when it registers first; whether it is new.
    /// </summary>
    public bool EnterDevice(int number) =>
        _devices.TryAdd(number, new Device(number, Convert.ToHexString(RandomNumberGenerator.GetBytes(16)), DateTimeOffset.UtcNow));

    public IEnumerable<JsonObject> GetDevices(DateTimeOffset? updatedSince) =>
        _devices.Values.Where(i => updatedSince == null || i.Updated > updatedSince).Select(i => new JsonObject
        {
            ["number"] = i.Number, ["authCode"] = i.AuthCode, ["updated"] = i.Updated,
        });

    public JsonObject Authenticate(JsonObject request)
    {
        var device = (int)request["device"]!;
        if (!_registrations.TryGetValue(device, out var registration) || registration.IsDeleted
            || registration.SystemId != (string?)request["systemId"] || registration.AuthCode != (string?)request["authCode"])
        {
            return new JsonObject { ["code"] = 1, ["token"] = null };
        }

        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        var expiry = DateTimeOffset.UtcNow + TokenLifetime;
        _tokens[token] = (device, expiry);
        return new JsonObject { ["code"] = 0, ["token"] = new JsonObject { ["token"] = token, ["expiry"] = expiry } };
    }

    /// <summary>
    /// Saves the records of a type as the back office does: each stamped with the time it was saved,
    /// so a device asking for what changed since it last loaded gets them.
    /// </summary>
    public void SetRecords(string key, JsonArray records)
    {
        var saved = DateTimeOffset.UtcNow;
        _records[key] = records.Select(i =>
        {
            var record = i!.DeepClone();
            record["updated"] = saved;
            return record;
        }).ToList();
    }

    public void Append(string key, JsonNode record)
    {
        var list = _records.GetOrAdd(key, _ => []);
        lock (list)
        {
            list.Add(record.DeepClone());
        }
    }

    public List<JsonNode> GetRecords(string key)
    {
        var list = _records.GetOrAdd(key, _ => []);
        lock (list)
        {
            return list.Select(i => i.DeepClone()).ToList();
        }
    }

    /// <summary>
    /// For each type asked for, the stored records updated since the time that the device gives.
    /// </summary>
    public JsonObject GetSettings(JsonObject request)
    {
        var types = new JsonArray();
        foreach (var type in request["types"]!.AsArray())
        {
            var name = (string)type!["type"]!;
            var since = (DateTimeOffset?)type["updatedSince"];
            var records = GetRecords("settings:" + name);
            var changed = records.Where(i => since == null || Updated(i) is not { } updated || updated > since);
            // The device reads this envelope by position and by these exact names, and needs a
            // LastUpdated with every successful type.
            types.Add(new JsonObject
            {
                ["Type"] = name,
                ["Success"] = true,
                ["LastUpdated"] = records.Select(Updated).Max() ?? since ?? DateTimeOffset.UtcNow,
                ["Records"] = new JsonArray(changed.ToArray()),
            });
        }

        return new JsonObject { ["types"] = types };
    }

    /// <summary>
    /// The stored records among those that the device asks for, that it doesn't hold (no time given)
    /// or holds older than stored.
    /// </summary>
    public IEnumerable<JsonNode> GetChanged(string key, JsonArray known)
    {
        var held = known.ToDictionary(i => (Guid)i!["id"]!, i => (DateTimeOffset?)i!["updated"]);
        return GetRecords(key).Where(i => held.TryGetValue((Guid)i["id"]!, out var updated) && (updated == null || Updated(i) > updated));
    }

    /// <summary>
    /// The reply's fileSize is the size of the parts that the device sends the file in.
    /// </summary>
    public JsonObject InitiateUpload(JsonObject request)
    {
        var id = Guid.NewGuid();
        _uploads[id] = new SortedDictionary<int, byte[]>();
        return new JsonObject { ["uploadId"] = id, ["nextPartNumber"] = 1, ["fileSize"] = 5 * 1024 * 1024 };
    }

    public bool UploadPart(Guid uploadId, int number, byte[] bytes)
    {
        if (!_uploads.TryGetValue(uploadId, out var parts))
        {
            return false;
        }

        lock (parts)
        {
            parts[number] = bytes;
        }

        return true;
    }

    /// <summary>
    /// A completed upload is kept as one file of its parts in order; an aborted one is dropped.
    /// </summary>
    public bool EndUpload(Guid uploadId, bool complete)
    {
        if (!_uploads.TryRemove(uploadId, out var parts))
        {
            return false;
        }

        if (complete)
        {
            var bytes = parts.Values.SelectMany(i => i).ToArray();
            Append("files", new JsonObject { ["uploadId"] = uploadId, ["size"] = bytes.Length, ["content"] = Convert.ToBase64String(bytes) });
        }

        return true;
    }

    public JsonNode? GetUpgrade(JsonObject device)
    {
        var version = Version.Parse((string)device["version"]!);
        return GetRecords("upgrades")
            .Where(i => (string?)i["platform"] == (string?)device["platform"] && Version.Parse((string)i["version"]!) > version)
            .MaxBy(i => Version.Parse((string)i["version"]!));
    }

    public void Push(string key, JsonArray records)
    {
        foreach (var record in records)
        {
            Append(key, record!);
        }

        _lastPush[key] = DateTimeOffset.UtcNow;
    }

    public DateTimeOffset? LastPush(string key) => _lastPush.TryGetValue(key, out var time) ? time : null;

    public IEnumerable<JsonNode> GetEvents(JsonObject request)
    {
        var from = request["devices"]?.AsArray().ToDictionary(i => (int)i!["device"]!, i => (int)i!["fromSequence"]!) ?? [];
        var events = GetRecords("events").Where(i => from.TryGetValue((int)i["device"]!, out var sequence) && (int)i["sequence"]! >= sequence);
        return (int?)request["maxEvents"] is > 0 and var max ? events.Take(max) : events;
    }

    public JsonObject GetEventSummary()
    {
        var events = GetRecords("events");
        return new JsonObject
        {
            ["devices"] = new JsonArray(events.GroupBy(i => (int)i["device"]!).Select(i => (JsonNode)new JsonObject
            {
                ["device"] = i.Key,
                ["startingSequence"] = i.Min(j => (int)j["sequence"]!),
                ["count"] = i.Count(),
            }).ToArray()),
            ["ignored"] = new JsonArray(GetRecords("ignoredEvents").ToArray()),
        };
    }

    /// <summary>
    /// Stores each record in place of the stored one with the same id.
    /// </summary>
    public void Upsert(string key, JsonArray records)
    {
        var list = _records.GetOrAdd(key, _ => []);
        lock (list)
        {
            foreach (var record in records)
            {
                list.RemoveAll(i => (Guid)i["id"]! == (Guid)record!["id"]!);
                list.Add(record!.DeepClone());
            }
        }
    }

    public IEnumerable<JsonNode> GetByIds(string key, JsonArray requests)
    {
        var ids = requests.Select(i => (Guid)i!["id"]!).ToHashSet();
        return GetRecords(key).Where(i => ids.Contains((Guid)i["id"]!));
    }

    /// <summary>
    /// The ids the device should pull (stored here, missing there or with another status) and the
    /// ones it should push (held there, missing here).
    /// </summary>
    public JsonObject Reconcile(string key, JsonObject request)
    {
        var existing = request["existing"]!.AsArray().ToDictionary(i => (Guid)i!["id"]!, i => i!["status"]?.ToJsonString());
        var stored = GetRecords(key).ToDictionary(i => (Guid)i["id"]!, i => i["change"]?["status"]?.ToJsonString());
        return new JsonObject
        {
            ["toPull"] = new JsonArray(stored.Where(i => !existing.TryGetValue(i.Key, out var status) || status != i.Value)
                .Select(i => (JsonNode)JsonValue.Create(i.Key)).ToArray()),
            ["toPush"] = new JsonArray(existing.Keys.Where(i => !stored.ContainsKey(i))
                .Select(i => (JsonNode)new JsonObject { ["id"] = i, ["full"] = true }).ToArray()),
        };
    }

    public IEnumerable<JsonNode> GetPage(string key, JsonObject request)
    {
        var since = (DateTimeOffset?)request["updatedSince"];
        var page = (int?)request["page"] ?? 1;
        var size = (int?)request["pageSize"] ?? 100;
        return GetRecords(key).Where(i => since == null || Updated(i) > since).Skip((page - 1) * size).Take(size);
    }

    private static DateTimeOffset? Updated(JsonNode record) => (DateTimeOffset?)record["updated"];
}
