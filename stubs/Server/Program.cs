// Stand-in for the platform's API server and SignalR hub, and for a customer's external sign-in
// provider. It is not the platform: it answers the routes the app's services call, from the data
// file named at start (--data <file>; default: seed.json beside the assembly), keeping changes in
// memory until it stops. Start: `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`,
// or ServerStandIn.Start(args) in-process; the bound address is in app.Urls.
//
// REST, relative to BaseApiUrl = <server>/api/v2/ (JSON by Newtonsoft, TypeNameHandling.Auto).
// Every route but the first two needs "Authorization: Bearer <token>" (401 otherwise); a route
// under customers/{customerId} answers 403 for another customer's token.
//   POST authentication/login                                   AuthenticationService (UserSession)
//   GET  authentication/external-provider?companyCode=          AuthenticationService (provider page URL; 404: none)
//   POST authentication/logout                                  AuthenticationService (204; 409 {LogoutUrl} for a provider session)
//   GET  users/{userId}                                         UserService
//   GET  customers/{customerId}/profiles/{profileId}            UserService
//   PUT  customers/{customerId}/users/{userId}/groups           UserService (the user's group ids)
//   POST users/{userId}/mobile-devices                          UserService (push token)
//   GET  customers/{customerId}/groups?includeAncestorLocationHierarchies=        GroupService
//   GET  customers/{customerId}/location-hierarchies                             LocationHierarchyService (the tree)
//   GET  customers/{customerId}/locations                                        LocationService
//   GET  customers/{customerId}/entity-models?includeAncestorLocationHierarchies= EntityModelService
//   GET  customers/{customerId}/entity-models/{entityModelId}                    EntityModelService
//   GET  customers/{customerId}/entity-models/{entityModelId}/entities           EntityModelService
//   GET  customers/{customerId}/entities/{entityId}                              EntityModelService
//   GET  customers/{customerId}/maps, customers/{customerId}/maps/{mapId}        MapService
//   GET  customers/{customerId}/binaries/{binaryId}                              BinaryService
//   POST customers/{customerId}/entities/search                                  SearchService (EntitySearchRequest)
//   POST customers/{customerId}/maps/{mapId}/entities/search                     SearchService (MapEntitySearchRequest)
//   GET  customers/{customerId}/notifications?onlyDismissed=&pastNumberOfMinutes= NotificationService
//   POST customers/{customerId}/notifications/{notificationId}/dismiss           NotificationService
//   POST customers/{customerId}/notifications/{notificationId}/comments          NotificationService
//   POST customers/{customerId}/rules/notifications {"EntityId","NotificationTypeId"}: no app caller;
//        creates a notification as the platform's rules would (tests and tries call it).
// Hub at <server>/hub (SignalRService; token as Bearer or access_token): each connection joins its
// user's group; the users a notification is addressed to get NewNotification and
// DismissedNotification, each one string holding the Notification as Newtonsoft JSON.
// Sign-in provider (customers with an ExternalProvider): GET/POST /provider/login?companyCode=
// (a form; redirects to evdato://external-login?token=&userId=&customerId=, or ?error= when
// refused) and GET/POST /provider/logout (redirects to evdato://external-logout).
// What users see: groups, entity models, locations and maps on the user's location hierarchy, its
// descendants and its ancestors; search also needs the profile's Read permission on the model;
// notifications naming the user or one of the user's groups among their recipients.
// Seed users (username / password / company code):
//   jjones / Nurse#2026  / NORTH  Jane Jones, North Campus (whole tree), profile Nurse
//   ssmith / Biomed#2026 / NORTH  Sam Smith, East Tower, profile Biomed Tech (no Staff Badges)
//   alee   / Lake#2026   / LAKE   Ann Lee, through the LAKE provider page (external)
//   bkim   / Lake#2027   / LAKE   Bo Kim, Main Floor 1, through the provider page
// The seed's notification times are moved at start so that the latest was five minutes ago.
using System.Net;
using System.Text;
using Lanvetix.Models;
using Lanvetix.Models.Extensions;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;

namespace EvdaTo.Server
{
    public static class Program
    {
        public static void Main(string[] args) => ServerStandIn.Start(args).WaitForShutdown();
    }

    /// <summary>The hub: a connection joins its user's group; the server only sends.</summary>
    public class NotificationHub : Hub
    {
        private readonly Store store;

        public NotificationHub(Store store) => this.store = store;

        public override async Task OnConnectedAsync()
        {
            var session = store.FindSession(ServerStandIn.TokenOf(Context.GetHttpContext()));
            if (session != null)
            {
                await Groups.AddToGroupAsync(Context.ConnectionId, session.User.Id);
            }
            await base.OnConnectedAsync();
        }
    }

    public static class ServerStandIn
    {
        private class LoginRequest
        {
            public string Username { get; set; }
            public string Password { get; set; }
            public string CompanyCode { get; set; }
        }

        private class RuleNotificationRequest
        {
            public string EntityId { get; set; }
            public string NotificationTypeId { get; set; }
        }

        public static WebApplication Start(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var dataFile = builder.Configuration["data"]
                ?? Path.Combine(Path.GetDirectoryName(typeof(ServerStandIn).Assembly.Location)!, "seed.json");
            var store = new Store(dataFile);
            builder.Services.AddSingleton(store);
            builder.Services.AddSignalR();

            var app = builder.Build();
            var hub = app.Services.GetRequiredService<IHubContext<NotificationHub>>();

            // The hub refuses a connection without a signed-in token.
            app.Use(async (ctx, next) =>
            {
                if (ctx.Request.Path.StartsWithSegments("/hub") && store.FindSession(TokenOf(ctx)) == null)
                {
                    ctx.Response.StatusCode = 401;
                    return;
                }
                await next();
            });
            app.MapHub<NotificationHub>("/hub");

            var api = app.MapGroup("/api/v2");

            // ---- Sign-in and sign-out ----
            api.MapPost("authentication/login", async (HttpContext ctx) =>
            {
                var request = await ReadAsync<LoginRequest>(ctx);
                if (request == null) return Text(400, "A username and password are required");
                var session = store.SignIn(request.Username, request.Password, request.CompanyCode);
                if (session == null) return Text(401, "The username or password you entered is incorrect");
                return Json(new UserSession
                {
                    Id = session.Token,
                    Token = session.Token,
                    ExpirationDateTime = DateTime.UtcNow.AddHours(12),
                    CustomerId = session.Data.Customer.Id,
                    LocationHierarchyId = session.User.UserCustomer.LocationHierarchyId,
                    UserId = session.User.Id
                });
            });

            api.MapGet("authentication/external-provider", (HttpContext ctx, string companyCode) =>
            {
                var customer = store.FindCustomer(companyCode);
                if (customer?.ExternalProvider == null) return Text(404, "This company has no sign-in provider");
                return Json($"{Origin(ctx)}/provider/login?companyCode={Uri.EscapeDataString(customer.Customer.CompanyCode)}");
            });

            api.MapPost("authentication/logout", (HttpContext ctx) => Guard(ctx, null, s =>
            {
                store.EndSession(s.Token);
                if (!s.IsExternal) return Results.NoContent();
                var logoutUrl = $"{Origin(ctx)}/provider/logout?companyCode={Uri.EscapeDataString(s.Data.Customer.CompanyCode)}&userId={Uri.EscapeDataString(s.User.Id)}";
                return Json(new { LogoutUrl = logoutUrl }, 409);
            }));

            // ---- Users ----
            api.MapGet("users/{userId}", (HttpContext ctx, string userId) => Guard(ctx, null, s =>
                Found(s.Data.Users.FirstOrDefault(u => u.Id == userId && !u.IsDeleted))));

            api.MapGet("customers/{customerId}/profiles/{profileId}", (HttpContext ctx, string customerId, string profileId) =>
                Guard(ctx, customerId, s => Found(s.Data.Profiles.FirstOrDefault(p => p.Id == profileId && !p.IsDeleted))));

            api.MapPut("customers/{customerId}/users/{userId}/groups", async (HttpContext ctx, string customerId, string userId) =>
            {
                var groupIds = await ReadAsync<List<string>>(ctx);
                return Guard(ctx, customerId, s =>
                {
                    if (userId != s.User.Id) return Text(403, "Only your own groups can be changed");
                    if (groupIds == null || groupIds.Any(id => s.Data.Groups.All(g => g.Id != id)))
                        return Text(400, "Unknown group");
                    s.User.UserCustomer.GroupIds = groupIds.Distinct().ToList();
                    return Json(s.User);
                });
            });

            api.MapPost("users/{userId}/mobile-devices", async (HttpContext ctx, string userId) =>
            {
                var device = await ReadAsync<MobileDevice>(ctx);
                return Guard(ctx, null, s =>
                {
                    if (userId != s.User.Id) return Text(403, "Only your own phone can be registered");
                    if (string.IsNullOrEmpty(device?.DeviceId)) return Text(400, "A device id is required");
                    if (!store.MobileDevices.TryGetValue(userId, out var devices))
                        store.MobileDevices[userId] = devices = new List<MobileDevice>();
                    devices.RemoveAll(d => d.DeviceId == device.DeviceId);
                    devices.Add(device);
                    return Results.NoContent();
                });
            });

            // ---- The customer's data ----
            api.MapGet("customers/{customerId}/groups", (HttpContext ctx, string customerId, bool includeAncestorLocationHierarchies) =>
                Guard(ctx, customerId, s =>
                {
                    var ids = Store.AccessibleHierarchyIds(s, includeAncestorLocationHierarchies);
                    return Json(s.Data.Groups.Where(g => !g.IsDeleted && ids.Contains(g.LocationHierarchyId)).ToList());
                }));

            api.MapGet("customers/{customerId}/location-hierarchies", (HttpContext ctx, string customerId) =>
                Guard(ctx, customerId, s => Json(s.Data.LocationHierarchies.Where(h => !h.IsDeleted).ToList())));

            api.MapGet("customers/{customerId}/locations", (HttpContext ctx, string customerId) =>
                Guard(ctx, customerId, s => Json(Visible(s, s.Data.Locations).ToList())));

            api.MapGet("customers/{customerId}/entity-models", (HttpContext ctx, string customerId, bool includeAncestorLocationHierarchies) =>
                Guard(ctx, customerId, s =>
                {
                    var ids = Store.AccessibleHierarchyIds(s, includeAncestorLocationHierarchies);
                    return Json(s.Data.EntityModels.Where(m => !m.IsDeleted && ids.Contains(m.LocationHierarchyId)).ToList());
                }));

            api.MapGet("customers/{customerId}/entity-models/{entityModelId}", (HttpContext ctx, string customerId, string entityModelId) =>
                Guard(ctx, customerId, s => Found(s.Data.EntityModels.FirstOrDefault(m => m.Id == entityModelId && !m.IsDeleted))));

            api.MapGet("customers/{customerId}/entity-models/{entityModelId}/entities", (HttpContext ctx, string customerId, string entityModelId) =>
                Guard(ctx, customerId, s =>
                {
                    if (s.Data.EntityModels.All(m => m.Id != entityModelId)) return Text(404, "Unknown entity model");
                    return Json(Visible(s, AllEntities(s.Data)).Where(e => e.EntityModelId == entityModelId).ToList());
                }));

            api.MapGet("customers/{customerId}/entities/{entityId}", (HttpContext ctx, string customerId, string entityId) =>
                Guard(ctx, customerId, s => Found(AllEntities(s.Data).FirstOrDefault(e => e.Id == entityId && !e.IsDeleted))));

            api.MapGet("customers/{customerId}/maps", (HttpContext ctx, string customerId) =>
                Guard(ctx, customerId, s => Json(Visible(s, s.Data.Maps).ToList())));

            api.MapGet("customers/{customerId}/maps/{mapId}", (HttpContext ctx, string customerId, string mapId) =>
                Guard(ctx, customerId, s => Found(s.Data.Maps.FirstOrDefault(m => m.Id == mapId && !m.IsDeleted))));

            api.MapGet("customers/{customerId}/binaries/{binaryId}", (HttpContext ctx, string customerId, string binaryId) =>
                Guard(ctx, customerId, s => Found(store.FindBinary(binaryId))));

            // ---- Search ----
            api.MapPost("customers/{customerId}/entities/search", async (HttpContext ctx, string customerId) =>
            {
                var request = await ReadAsync<EntitySearchRequest>(ctx);
                return Guard(ctx, customerId, s =>
                {
                    if (request == null) return Text(400, "A search request is required");
                    var start = request.LocationHierarchyId ?? s.User.UserCustomer.LocationHierarchyId;
                    var within = Store.Subtree(s.Data, start).Select(h => h.Id).ToHashSet();
                    var found = Filter(s, s.Data.Entities, request.Name, request.EntityModelIds, request.GroupIds)
                        .Where(e => within.Contains(e.LocationHierarchyId))
                        .OrderBy(e => e.Name)
                        .ToList();
                    return Json(found);
                });
            });

            api.MapPost("customers/{customerId}/maps/{mapId}/entities/search", async (HttpContext ctx, string customerId, string mapId) =>
            {
                var request = await ReadAsync<MapEntitySearchRequest>(ctx);
                return Guard(ctx, customerId, s =>
                {
                    if (request == null) return Text(400, "A search request is required");
                    var map = s.Data.Maps.FirstOrDefault(m => m.Id == mapId && !m.IsDeleted);
                    if (map == null) return Text(404, "Unknown map");
                    var mapLocations = s.Data.Locations.Where(l => !l.IsDeleted && (l.ParentMapId == map.Id || map.LocationIds.Contains(l.Id))).ToList();
                    var found = Filter(s, s.Data.Entities, request.Name, request.EntityModelIds, request.GroupIds)
                        .Where(e => Store.FieldValue(e, Descriptor.Map)?.ToString() == map.Id)
                        .Select(e =>
                        {
                            var x = Number(Store.FieldValue(e, Descriptor.X));
                            var y = Number(Store.FieldValue(e, Descriptor.Y));
                            // The location whose outline holds the point; else the one the item names.
                            var locationName = mapLocations.FirstOrDefault(l => Store.Contains(l.Shape, x, y))?.Name
                                ?? e.GetFieldsByDescriptors(Descriptor.Location).FirstOrDefault()?.DisplayValue;
                            return new MapEntity
                            {
                                X = (int)Math.Round(x),
                                Y = (int)Math.Round(y),
                                EntityId = e.Id,
                                EntityName = e.Name,
                                LocationName = locationName,
                                ModelType = s.Data.EntityModels.First(m => m.Id == e.EntityModelId).ModelType
                            };
                        })
                        .ToList();
                    return Json(found);
                });
            });

            // ---- Notifications ----
            api.MapGet("customers/{customerId}/notifications", (HttpContext ctx, string customerId, bool onlyDismissed, int pastNumberOfMinutes) =>
                Guard(ctx, customerId, s =>
                {
                    var since = pastNumberOfMinutes > 0 ? DateTime.UtcNow.AddMinutes(-pastNumberOfMinutes) : DateTime.MinValue;
                    return Json(s.Data.Notifications
                        .Where(n => n.IsDismissed == onlyDismissed && n.Created >= since && IsRecipient(s, n))
                        .OrderByDescending(n => n.Created)
                        .ToList());
                }));

            api.MapPost("customers/{customerId}/notifications/{notificationId}/dismiss", async (HttpContext ctx, string customerId, string notificationId) =>
            {
                var dismissal = await ReadAsync<NotificationDismissal>(ctx) ?? new NotificationDismissal();
                Notification dismissed = null;
                var result = Guard(ctx, customerId, s =>
                {
                    var n = s.Data.Notifications.FirstOrDefault(x => x.Id == notificationId && IsRecipient(s, x));
                    if (n == null) return Text(404, "Unknown notification");
                    if (n.IsDismissed) return Text(400, "This notification has already been dismissed");
                    if (!n.DismissibleUserIds.Any(r => r.Id == s.User.Id) &&
                        !n.DismissibleGroupIds.Any(r => s.User.UserCustomer.GroupIds.Contains(r.Id)))
                        return Text(403, "You may not dismiss this notification");
                    if (n.Type.IsDismissalCommentRequired && string.IsNullOrWhiteSpace(dismissal.Comment))
                        return Text(400, "A dismissal comment is required");
                    n.Dismissals.Add(new NotificationDismissal
                    {
                        NotificationId = n.Id,
                        DismissedByUserId = s.User.Id,
                        DismissedByUserFullName = s.User.Name,
                        Dismissed = DateTime.UtcNow,
                        Comment = dismissal.Comment
                    });
                    n.IsDismissed = true;
                    dismissed = n;
                    return Json(n);
                });
                if (dismissed != null)
                {
                    await hub.Clients.Groups(RecipientIds(ctx, dismissed)).SendAsync("DismissedNotification", Serialize(dismissed));
                }
                return result;
            });

            api.MapPost("customers/{customerId}/notifications/{notificationId}/comments", async (HttpContext ctx, string customerId, string notificationId) =>
            {
                var comment = await ReadAsync<NotificationComment>(ctx);
                return Guard(ctx, customerId, s =>
                {
                    var n = s.Data.Notifications.FirstOrDefault(x => x.Id == notificationId && IsRecipient(s, x));
                    if (n == null) return Text(404, "Unknown notification");
                    if (string.IsNullOrWhiteSpace(comment?.Comment)) return Text(400, "A comment is required");
                    n.Comments.Add(new NotificationComment
                    {
                        Id = Guid.NewGuid().ToString("N"),
                        UserId = s.User.Id,
                        UserFullName = s.User.Name,
                        Created = DateTime.UtcNow,
                        Comment = comment.Comment,
                        Type = comment.Type
                    });
                    return Json(n);
                });
            });

            // The platform's rules: an item's event raises a notification of a type, sent to the
            // notification groups that cover the item's location hierarchy (its own or above).
            api.MapPost("customers/{customerId}/rules/notifications", async (HttpContext ctx, string customerId) =>
            {
                var request = await ReadAsync<RuleNotificationRequest>(ctx);
                Notification created = null;
                var result = Guard(ctx, customerId, s =>
                {
                    var entity = AllEntities(s.Data).FirstOrDefault(e => e.Id == request?.EntityId && !e.IsDeleted);
                    var type = s.Data.NotificationTypes.FirstOrDefault(t => t.Id == request?.NotificationTypeId && !t.IsDeleted);
                    if (entity == null || type == null) return Text(404, "Unknown item or notification type");
                    var location = entity.GetFieldsByDescriptors(Descriptor.Location).FirstOrDefault();
                    var locationHierarchyId = s.Data.Locations.FirstOrDefault(l => l.Id == location?.Value?.ToString())?.LocationHierarchyId
                        ?? entity.LocationHierarchyId;
                    var covering = Store.Ancestors(s.Data, locationHierarchyId).Select(h => h.Id).Append(locationHierarchyId).ToHashSet();
                    var groups = s.Data.Groups.Where(g => g.IsNotificationGroup && !g.IsDeleted && covering.Contains(g.LocationHierarchyId))
                        .Select(g => new NotificationRecipient { Id = g.Id }).ToList();
                    var now = DateTime.UtcNow;
                    var n = new Notification
                    {
                        Id = Guid.NewGuid().ToString("N"),
                        CustomerId = s.Data.Customer.Id,
                        Created = now,
                        Type = type,
                        Message = location?.DisplayValue == null ? $"{type.Name}: {entity.Name}" : $"{type.Name}: {entity.Name} in {location.DisplayValue}",
                        Cause = new RuleEntityCause
                        {
                            Occurred = now,
                            RuleId = "rule-" + type.Id,
                            EntityId = entity.Id,
                            EntityName = entity.Name,
                            LocationHierarchyIdOfEntityLocation = locationHierarchyId,
                            EntityLocationId = location?.Value?.ToString(),
                            Changes = new()
                        },
                        Comments = new(),
                        Dismissals = new(),
                        UserIds = new(),
                        DismissibleUserIds = new(),
                        GroupIds = groups,
                        DismissibleGroupIds = groups.ToList()
                    };
                    s.Data.Notifications.Add(n);
                    created = n;
                    return Json(n);
                });
                if (created != null)
                {
                    await hub.Clients.Groups(RecipientIds(ctx, created)).SendAsync("NewNotification", Serialize(created));
                }
                return result;
            });

            // ---- The customer's sign-in provider (plain pages) ----
            app.MapGet("/provider/login", (string companyCode) =>
            {
                var customer = store.FindCustomer(companyCode);
                if (customer?.ExternalProvider == null) return Text(404, "Unknown company");
                return Page(customer.ExternalProvider, $"<p>Sign in to {Html(customer.Customer.Name)}</p>" +
                    "<form method=\"post\" action=\"/provider/login\">" +
                    $"<input type=\"hidden\" name=\"companyCode\" value=\"{Html(customer.Customer.CompanyCode)}\">" +
                    "<label>Username <input name=\"username\"></label> " +
                    "<label>Password <input name=\"password\" type=\"password\"></label> " +
                    "<button type=\"submit\">Sign in</button></form>");
            });

            app.MapPost("/provider/login", async (HttpContext ctx) =>
            {
                var form = await ctx.Request.ReadFormAsync();
                var customer = store.FindCustomer(form["companyCode"]);
                var session = customer?.ExternalProvider == null
                    ? null
                    : store.SignIn(form["username"], form["password"], customer.Customer.CompanyCode, isExternal: true);
                if (session == null)
                {
                    return Results.Redirect("evdato://external-login?error=" + Uri.EscapeDataString("The username or password you entered is incorrect"));
                }
                return Results.Redirect($"evdato://external-login?token={session.Token}&userId={Uri.EscapeDataString(session.User.Id)}&customerId={Uri.EscapeDataString(session.Data.Customer.Id)}");
            });

            app.MapGet("/provider/logout", (string companyCode) =>
            {
                var customer = store.FindCustomer(companyCode);
                return Page(customer?.ExternalProvider ?? "Sign-in provider",
                    "<form method=\"post\" action=\"/provider/logout\"><button type=\"submit\">Sign out</button></form>");
            });

            app.MapPost("/provider/logout", () => Results.Redirect("evdato://external-logout"));

            app.Start();
            return app;
        }

        /// <summary>The bearer token, or on the hub's WebSocket the access_token query value.</summary>
        public static string TokenOf(HttpContext ctx)
        {
            var header = ctx?.Request.Headers.Authorization.ToString();
            if (header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return header.Substring(7).Trim();
            }
            var query = ctx?.Request.Query["access_token"].ToString();
            return string.IsNullOrEmpty(query) ? null : query;
        }

        /// <summary>Runs a route for a signed-in user of that customer (null: any), under the store's lock.</summary>
        private static IResult Guard(HttpContext ctx, string customerId, Func<Session, IResult> route)
        {
            var store = ctx.RequestServices.GetRequiredService<Store>();
            var session = store.FindSession(TokenOf(ctx));
            if (session == null) return Text(401, "Your session has ended; please sign in again");
            if (customerId != null && customerId != session.Data.Customer.Id) return Text(403, "Not your customer");
            lock (store.Lock)
            {
                return route(session);
            }
        }

        private static IEnumerable<Entity> AllEntities(CustomerData data) =>
            data.Entities.Concat(data.Locations).Concat(data.Maps);

        private static IEnumerable<T> Visible<T>(Session s, IEnumerable<T> entities) where T : Entity
        {
            var ids = Store.AccessibleHierarchyIds(s, true);
            return entities.Where(e => !e.IsDeleted && ids.Contains(e.LocationHierarchyId));
        }

        /// <summary>The search filters: name text, entity models, groups, what the user may see and read.</summary>
        private static IEnumerable<Entity> Filter(Session s, IEnumerable<Entity> entities, string name, List<string> modelIds, List<string> groupIds)
        {
            var readable = s.Data.EntityModels.Where(m => !m.IsDeleted && Store.CanRead(s, m)).Select(m => m.Id).ToHashSet();
            return Visible(s, entities).Where(e =>
                readable.Contains(e.EntityModelId) &&
                (string.IsNullOrEmpty(name) || (e.Name ?? "").Contains(name, StringComparison.OrdinalIgnoreCase)) &&
                (modelIds == null || modelIds.Count == 0 || modelIds.Contains(e.EntityModelId)) &&
                (groupIds == null || groupIds.Count == 0 || e.GroupIds.Any(groupIds.Contains)));
        }

        private static bool IsRecipient(Session s, Notification n) => IsRecipient(s.User, n);

        private static bool IsRecipient(User user, Notification n)
        {
            var groups = user.UserCustomer.GroupIds;
            return n.UserIds.Concat(n.DismissibleUserIds).Any(r => r.Id == user.Id) ||
                   n.GroupIds.Concat(n.DismissibleGroupIds).Any(r => groups.Contains(r.Id));
        }

        /// <summary>The hub groups (one per user) of the users a notification is addressed to.</summary>
        private static List<string> RecipientIds(HttpContext ctx, Notification n) =>
            ctx.RequestServices.GetRequiredService<Store>().FindSession(TokenOf(ctx)).Data.Users
                .Where(u => IsRecipient(u, n)).Select(u => u.Id).ToList();

        private static double Number(object value) =>
            value == null ? 0 : Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);

        private static async Task<T> ReadAsync<T>(HttpContext ctx) where T : class
        {
            try
            {
                using var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8);
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static string Serialize(object value) => JsonConvert.SerializeObject(value, Store.WireSettings);

        private static IResult Json(object value, int status = 200) =>
            Results.Content(Serialize(value), "application/json", Encoding.UTF8, status);

        private static IResult Found(object value) => value == null ? Text(404, "Not found") : Json(value);

        private static IResult Text(int status, string message) =>
            Results.Content(message, "text/plain", Encoding.UTF8, status);

        private static IResult Page(string title, string body) =>
            Results.Content($"<!DOCTYPE html><html><head><title>{Html(title)}</title></head><body><h1>{Html(title)}</h1>{body}</body></html>",
                "text/html", Encoding.UTF8);

        private static string Html(string text) => WebUtility.HtmlEncode(text);

        private static string Origin(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";
    }
}
