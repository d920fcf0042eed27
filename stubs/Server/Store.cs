// Stand-in for the platform's data store: the seed data (or the file named by --data), held in
// memory; changes made through the routes live until the server stops.
using Lanvetix.Models;
using Lanvetix.Models.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace EvdaTo.Server
{
    /// <summary>The data file: each customer's data, and the binaries (map images) by id.</summary>
    public class SeedData
    {
        public List<CustomerData> Customers { get; set; } = new();
        public List<Binary> Binaries { get; set; } = new();
    }

    /// <summary>One customer's data. ExternalProvider names the customer's sign-in provider, if any.</summary>
    public class CustomerData
    {
        public Customer Customer { get; set; }
        public string ExternalProvider { get; set; }
        public List<User> Users { get; set; } = new();
        public List<Profile> Profiles { get; set; } = new();
        public List<LocationHierarchy> LocationHierarchies { get; set; } = new();
        public List<EntityModel> EntityModels { get; set; } = new();
        public List<Entity> Entities { get; set; } = new();
        public List<Location> Locations { get; set; } = new();
        public List<Map> Maps { get; set; } = new();
        public List<Group> Groups { get; set; } = new();
        public List<NotificationType> NotificationTypes { get; set; } = new();
        public List<Notification> Notifications { get; set; } = new();
    }

    /// <summary>A signed-in session: the bearer token's user and customer.</summary>
    public class Session
    {
        public string Token { get; set; }
        public User User { get; set; }
        public CustomerData Data { get; set; }
        public bool IsExternal { get; set; }
    }

    public class Store
    {
        /// <summary>Reads the data file; Notification.Cause carries its subtype as "$type".</summary>
        public static readonly JsonSerializerSettings FileSettings = new() { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>What the app reads: the same names, a cause's subtype as "$type", no passwords.</summary>
        public static readonly JsonSerializerSettings WireSettings = new()
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new NoPasswordResolver()
        };

        private readonly Dictionary<string, Session> sessions = new();

        /// <summary>Each user's registered phones (push tokens), by user id.</summary>
        public Dictionary<string, List<MobileDevice>> MobileDevices { get; } = new();

        public SeedData Data { get; }

        public Store(string file)
        {
            Data = JsonConvert.DeserializeObject<SeedData>(File.ReadAllText(file), FileSettings);

            // The file's notification times are moved together so that the latest is five
            // minutes ago: "the last 24 hours" then always holds the same notifications.
            var all = Data.Customers.SelectMany(c => c.Notifications).ToList();
            var shift = all.Count == 0 ? TimeSpan.Zero : DateTime.UtcNow.AddMinutes(-5) - all.Max(n => n.Created);

            foreach (var c in Data.Customers)
            {
                foreach (var e in c.Entities.Concat(c.Locations).Concat(c.Maps))
                {
                    e.Fields ??= new();
                    e.ReferencedFields ??= new();
                    e.GroupIds ??= new();
                }
                foreach (var p in c.Profiles)
                {
                    p.EntityModelPermissions ??= new();
                    p.ReportPermissions ??= new();
                    p.DashboardPermissions ??= new();
                }
                foreach (var u in c.Users)
                {
                    u.UserCustomer.CustomerId = c.Customer.Id;
                    u.UserCustomer.GroupIds ??= new();
                }
                foreach (var n in c.Notifications)
                {
                    // A notification names its type by id in the file; it carries the whole type.
                    n.CustomerId = c.Customer.Id;
                    n.Type = c.NotificationTypes.First(t => t.Id == n.Type.Id);
                    n.Comments ??= new();
                    n.Dismissals ??= new();
                    n.UserIds ??= new();
                    n.DismissibleUserIds ??= new();
                    n.GroupIds ??= new();
                    n.DismissibleGroupIds ??= new();
                    n.Created += shift;
                    n.Timeout += shift;
                    if (n.Cause != null)
                    {
                        n.Cause.Occurred += shift;
                        n.Cause.Changes?.ForEach(x => x.NewValueDateTime += shift);
                    }
                    n.Comments.ForEach(x => x.Created += shift);
                    n.Dismissals.ForEach(x => x.Dismissed += shift);
                }
            }
        }

        public object Lock { get; } = new();

        public CustomerData FindCustomer(string companyCode) =>
            Data.Customers.FirstOrDefault(c => string.Equals(c.Customer.CompanyCode, companyCode, StringComparison.OrdinalIgnoreCase));

        /// <summary>Checks a password sign-in; with no company code the username alone finds the customer.</summary>
        public Session SignIn(string username, string password, string companyCode, bool isExternal = false)
        {
            lock (Lock)
            {
                var customers = string.IsNullOrWhiteSpace(companyCode)
                    ? Data.Customers
                    : Data.Customers.Where(c => c == FindCustomer(companyCode)).ToList();
                foreach (var c in customers)
                {
                    var user = c.Users.FirstOrDefault(u => !u.IsDeleted &&
                        string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase));
                    if (user != null && user.Password == password)
                    {
                        return NewSession(user, c, isExternal);
                    }
                }
                return null;
            }
        }

        public Session NewSession(User user, CustomerData data, bool isExternal)
        {
            lock (Lock)
            {
                var session = new Session { Token = Guid.NewGuid().ToString("N"), User = user, Data = data, IsExternal = isExternal };
                sessions[session.Token] = session;
                user.UserCustomer.LastLogin = DateTime.UtcNow;
                return session;
            }
        }

        public Session FindSession(string token)
        {
            lock (Lock)
            {
                return token != null && sessions.TryGetValue(token, out var s) ? s : null;
            }
        }

        public void EndSession(string token)
        {
            lock (Lock)
            {
                sessions.Remove(token);
            }
        }

        public Binary FindBinary(string id) => Data.Binaries.FirstOrDefault(b => b.Id == id && !b.IsDeleted);

        /// <summary>The hierarchy with that id and every one beneath it.</summary>
        public static List<LocationHierarchy> Subtree(CustomerData data, string id)
        {
            var start = Flatten(data.LocationHierarchies).FirstOrDefault(h => h.Id == id);
            return start == null ? new() : Flatten(new List<LocationHierarchy> { start });
        }

        /// <summary>The hierarchies above the one with that id, nearest first.</summary>
        public static List<LocationHierarchy> Ancestors(CustomerData data, string id)
        {
            var all = Flatten(data.LocationHierarchies);
            var result = new List<LocationHierarchy>();
            var current = all.FirstOrDefault(h => h.Id == id);
            while (current?.ParentId != null)
            {
                current = all.FirstOrDefault(h => h.Id == current.ParentId);
                if (current != null) result.Add(current);
            }
            return result;
        }

        public static List<LocationHierarchy> Flatten(IEnumerable<LocationHierarchy> roots) =>
            roots.Where(h => !h.IsDeleted)
                .SelectMany(h => new[] { h }.Concat(Flatten(h.SubLocationHierarchies ?? new())))
                .ToList();

        /// <summary>The ids the user may see: the user's hierarchy, its descendants and, when asked, its ancestors.</summary>
        public static HashSet<string> AccessibleHierarchyIds(Session session, bool includeAncestors)
        {
            var start = session.User.UserCustomer.LocationHierarchyId;
            var ids = Subtree(session.Data, start).Select(h => h.Id).ToHashSet();
            if (includeAncestors)
            {
                ids.UnionWith(Ancestors(session.Data, start).Select(h => h.Id));
            }
            return ids;
        }

        public static Profile ProfileOf(Session session) =>
            session.Data.Profiles.FirstOrDefault(p => p.Id == session.User.UserCustomer.ProfileId);

        /// <summary>Entity models the user's profile may read.</summary>
        public static bool CanRead(Session session, EntityModel model)
        {
            var profile = ProfileOf(session);
            return profile != null && profile.GetEntityModelPermission(model.Id).HasFlag(Permission.Read);
        }

        public static object FieldValue(Entity entity, Descriptor descriptor) =>
            entity.GetFieldsByDescriptors(descriptor).FirstOrDefault()?.Value;

        /// <summary>Ray casting: whether the point lies inside the polygon's outline.</summary>
        public static bool Contains(Polygon polygon, double x, double y)
        {
            var c = polygon?.Coordinates;
            if (c == null || c.Length < 3) return false;
            var inside = false;
            for (int i = 0, j = c.Length - 1; i < c.Length; j = i++)
            {
                if ((c[i][1] > y) != (c[j][1] > y) &&
                    x < (c[j][0] - c[i][0]) * (y - c[i][1]) / (c[j][1] - c[i][1]) + c[i][0])
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private class NoPasswordResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (property.DeclaringType == typeof(User) && property.PropertyName == nameof(User.Password))
                {
                    property.ShouldSerialize = _ => false;
                }
                return property;
            }
        }
    }
}
