// Stand-in of the utility's consumer-portal (ASMX) and SMP/OData servers for local runs and tests: the SMP registration and the OData sets the app reads and posts.
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ConsumerPortal
{
    public static class OData
    {
        static readonly string[] Services = { "com.servicenotif", "com.consumerapp" };

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static IResult Json(JsonNode node, int status = 200)
        {
            return Results.Text(node.ToJsonString(Options), "application/json", Encoding.UTF8, status);
        }

        static JsonObject Node(object o)
        {
            return JsonSerializer.SerializeToNode(o, Options).AsObject();
        }

        static JsonObject Feed(IEnumerable<JsonNode> rows)
        {
            return new JsonObject { ["d"] = new JsonObject { ["results"] = new JsonArray(rows.ToArray()) } };
        }

        static string Date(DateTime d)
        {
            return "/Date(" + (long)(DateTime.SpecifyKind(d, DateTimeKind.Utc) - DateTime.UnixEpoch).TotalMilliseconds + ")/";
        }

        static (string User, string Password) Basic(HttpContext http)
        {
            var h = http.Request.Headers.Authorization.ToString();
            if (!h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return (null, null);
            }
            try
            {
                var s = Encoding.UTF8.GetString(Convert.FromBase64String(h.Substring(6).Trim()));
                var i = s.IndexOf(':');
                return i < 0 ? (s, "") : (s.Substring(0, i), s.Substring(i + 1));
            }
            catch (FormatException)
            {
                return (null, null);
            }
        }

        static bool TechUser(HttpContext http, Portal p)
        {
            var (user, password) = Basic(http);
            return user == p.Data.Smp.User && password == p.Data.Smp.Password;
        }

        /// <summary>
        /// The connection an OData call runs under: the technical user's credentials and an APPCID
        /// that O1 handed to that user; null means 401.
        /// </summary>
        static Connection Auth(HttpContext http, Portal p)
        {
            var id = http.Request.Headers["X-SMP-APPCID"].ToString();
            return TechUser(http, p) && p.Connections.TryGetValue(id, out var c) && c.User == p.Data.Smp.User ? c : null;
        }

        public static async Task<IResult> Register(HttpContext http, string application, Portal p)
        {
            if (application != p.Data.Smp.Application)
            {
                return Results.NotFound();
            }
            if (!TechUser(http, p))
            {
                return Results.Unauthorized();
            }
            XNamespace d = "http://schemas.microsoft.com/ado/2007/08/dataservices";
            XDocument body;
            try
            {
                body = XDocument.Parse(await new StreamReader(http.Request.Body).ReadToEndAsync());
            }
            catch (System.Xml.XmlException e)
            {
                return Results.Text(e.Message, "text/plain", statusCode: 400);
            }
            var c = new Connection
            {
                Id = Guid.NewGuid().ToString(),
                User = p.Data.Smp.User,
                Device = ((string)body.Descendants(d + "DeviceType").FirstOrDefault() ?? "").Trim(),
                Phone = ((string)body.Descendants(d + "DevicePhoneNumber").FirstOrDefault() ?? "").Trim()
            };
            lock (p.Lock)
            {
                p.Connections[c.Id] = c;
            }
            XNamespace atom = "http://www.w3.org/2005/Atom";
            XNamespace m = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
            var entry = new XElement(atom + "entry",
                new XAttribute(XNamespace.Xmlns + "m", m),
                new XAttribute(XNamespace.Xmlns + "d", d),
                new XElement(atom + "id", $"{Asmx.BaseUrl(http)}{http.Request.PathBase}{http.Request.Path}('{c.Id}')"),
                new XElement(atom + "title", new XAttribute("type", "text")),
                new XElement(atom + "updated", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")),
                new XElement(atom + "content", new XAttribute("type", "application/xml"),
                    new XElement(m + "properties",
                        new XElement(d + "ApplicationConnectionId", c.Id),
                        new XElement(d + "DeviceType", c.Device),
                        new XElement(d + "DevicePhoneNumber", c.Phone))));
            return Results.Text("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + entry.ToString(SaveOptions.DisableFormatting), "application/atom+xml", Encoding.UTF8, 201);
        }

        public static IResult Get(HttpContext http, string service, string set, Portal p)
        {
            if (!Services.Contains(service))
            {
                return Results.NotFound();
            }
            lock (p.Lock)
            {
                var c = Auth(http, p);
                if (c == null)
                {
                    return Results.Unauthorized();
                }
                if (set == "ZMCF_CREATE_NOTIFSet")
                {
                    if (http.Request.Headers["X-CSRF-TOKEN"].ToString().Equals("FETCH", StringComparison.OrdinalIgnoreCase))
                    {
                        p.CsrfTokens[c.Id] = RandomNumberGenerator.GetHexString(24, true);
                        http.Response.Headers["x-csrf-token"] = p.CsrfTokens[c.Id];
                    }
                    return Json(Feed(new JsonNode[0]));
                }
                var rows = Rows(set, http.Request.Query["$expand"].ToString().Split(','), p);
                if (rows == null)
                {
                    return Results.NotFound();
                }
                // $filter: Prop eq 'value' joined by "and"; '' inside the quotes is one quote.
                var filters = Regex.Matches(http.Request.Query["$filter"].ToString(), @"(\w+)\s+eq\s+'((?:[^']|'')*)'")
                    .Select(f => (Prop: f.Groups[1].Value, Value: f.Groups[2].Value.Replace("''", "'"))).ToList();
                // Only clauses of the form Prop eq 'value' are picked out of $filter, so any other
                // operator, an "or", or a function call is silently dropped and leaves the rows
                // unnarrowed. A standard OData service evaluates the whole filter expression
                // instead. $top, $skip, $orderby and $select are never read here, so every
                // matching row comes back in source order.
                return Json(Feed(rows.Where(row => filters.All(f => Matches(row[f.Prop], f.Value)))));
            }
        }

        static bool Matches(JsonNode node, string value)
        {
            var s = node is JsonValue v && v.TryGetValue<string>(out var text) ? text : node?.ToJsonString();
            // Two all-digit values also count as equal when they differ only in leading zeros, so
            // "0600" matches "600". This differs from a standard OData eq on a string property,
            // which compares the strings exactly.
            return s == value || (s != null && s.Length > 0 && s.All(char.IsAsciiDigit) && value.All(char.IsAsciiDigit) && Portal.SameId(s, value));
        }

        static IEnumerable<JsonObject> Rows(string set, string[] expand, Portal p)
        {
            var data = p.Data;
            switch (set)
            {
                case "ZHead_DDSet":
                    return data.ComplaintHeads.Select(h => Node(new { h.Head, h.Description }));
                case "ZNotif_DDSet":
                    return data.ComplaintTypes.Select(t => Node(new { t.PHead, Head = t.PHead, t.Qmart, t.Qmartx }));
                case "ZPriority_DDSet":
                    return data.ComplaintSubTypes.Select(s => Node(new { s.PHead, PQmart = s.Qmart, s.Qmart, s.Priok, s.Priokx }));
                case "ZMCF_BILL_DETAILSSet":
                    return data.Consumers.SelectMany(BillRows);
                case "ZMCF_PAYMENT_DETAILSSet":
                    // Newest first; the bill type is that of the latest bill dated on or before the payment.
                    return data.Consumers.SelectMany(c => c.Payments.OrderByDescending(x => x.Date).Select(x => Node(new
                    {
                        Partnerkey = c.Bp, Addselkey = c.Ca, Budat = x.Date.ToString("dd.MM.yyyy"), Betzg = x.Betzg.ToString("0.00"), x.Moptxt,
                        BillType = c.Bills.Where(b => b.Bldat <= x.Date).OrderBy(b => b.Bldat).LastOrDefault()?.Billt ?? ""
                    })));
                case "ZMCF_GET_BP_FROM_CASet":
                    return data.Consumers.Select(c =>
                    {
                        var row = Node(new { Vkont = c.Ca, Gpart = c.Bp });
                        var contract = Node(new
                        {
                            Vkont = c.Ca, c.Contract.Vertrag, c.Contract.Vbez, Vkonto = c.Ca, c.Contract.Sparte,
                            Einzdat = Date(c.Contract.Einzdat), Auszdat = Date(c.Contract.Auszdat), Partner = c.Bp,
                            c.Contract.Vstelle, c.Contract.Bstatus, c.Contract.Bstatustxt
                        });
                        row["NavCatoContract"] = Nav(expand, "NavCatoContract", new[] { contract });
                        row["NavCAtoMeter"] = Nav(expand, "NavCAtoMeter", c.Meters.Select(m => Node(new { m.Geraet, Vkont = c.Ca })));
                        return row;
                    });
                case "ZConsumptionHistorySet":
                    return data.Consumers.SelectMany(c => c.Meters.SelectMany(m =>
                    {
                        var readings = m.Readings.OrderBy(x => x.Date).ToList();
                        return readings.Skip(1).Select((x, i) => Node(new
                        {
                            IAccount = c.Ca, IContract = c.Contract.Vertrag, IPartner = c.Bp, Gernr = m.Geraet,
                            Adattats = Date(x.Date), Dummy4 = x.Value.ToString("0"),
                            Dummy5 = (x.Value - readings[i].Value).ToString("0.00"), Dummy6 = m.Unit, Dummy7 = ""
                        }));
                    }));
                default:
                    return null;
            }
        }

        static JsonObject Nav(string[] expand, string name, IEnumerable<JsonObject> rows)
        {
            return expand.Contains(name) ? new JsonObject { ["results"] = new JsonArray(rows.ToArray()) } : new JsonObject { ["__deferred"] = new JsonObject() };
        }

        /// <summary>
        /// A bill is open while the payments do not cover it and every older bill.
        /// </summary>
        static IEnumerable<JsonObject> BillRows(Consumer c)
        {
            var paid = c.Payments.Sum(x => x.Betzg);
            decimal billed = 0;
            foreach (var b in c.Bills.OrderBy(x => x.Bldat))
            {
                billed += b.Totamount;
                yield return Node(new
                {
                    Partnerkey = c.Bp, Addselkey = c.Ca, b.Opbel, b.Billt, b.Massbill1, Billstatus = billed > paid ? "Unpaid" : "Paid",
                    Consu = b.Consu.ToString("0"), Totamount = b.Totamount.ToString("0.00"),
                    Bldat = Date(b.Bldat), Faedn = Date(b.Faedn), Ab = Date(b.Ab), Bis = Date(b.Bis),
                    OpenItem = billed > paid, b.CheckDisputes
                });
            }
        }

        public static async Task<IResult> Post(HttpContext http, string service, string set, Portal p)
        {
            if (!Services.Contains(service) || set != "ZMCF_CREATE_NOTIFSet")
            {
                return Results.NotFound();
            }
            var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
            lock (p.Lock)
            {
                var c = Auth(http, p);
                if (c == null)
                {
                    return Results.Unauthorized();
                }
                if (!p.CsrfTokens.TryGetValue(c.Id, out var token) || token != http.Request.Headers["X-CSRF-TOKEN"].ToString())
                {
                    return Results.Text("CSRF token validation failed", "text/plain", statusCode: 403);
                }
                JsonObject d;
                try
                {
                    d = JsonNode.Parse(text).AsObject();
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException)
                {
                    return Results.Text(e.Message, "text/plain", statusCode: 400);
                }
                string S(string key) => d[key]?.ToString() ?? "";
                var consumer = p.FindCa(S("PVkont"));
                var sub = p.Data.ComplaintSubTypes.FirstOrDefault(s => s.Qmart == S("PQmart") && s.Priok == S("PPriok"));
                var type = p.Data.ComplaintTypes.FirstOrDefault(t => t.Qmart == sub?.Qmart);
                string no = "";
                if (consumer == null)
                {
                    d["Msgtx"] = "Invalid CA number";
                }
                else if (sub == null || type == null)
                {
                    d["Msgtx"] = "Invalid complaint type or sub-type";
                }
                else
                {
                    var url = Regex.Match(S("PRemark"), @"URL:(\S+)").Groups[1].Value;
                    no = p.AddNotification(consumer.Ca, S("PMobNumber"), "Complaint", type.Qmartx, sub.Priokx, S("PRemark"), url);
                    d["Msgtx"] = "Notification " + no + " created";
                }
                d["EReturn"] = no;
                d["EError"] = no == "" ? "X" : "";
                d["Msgty"] = no == "" ? "E" : "S";
                foreach (var key in new[] { "Msort", "Msgid", "Msgno", "Msgv1", "Msgv2", "Msgv3", "Msgv4", "Msgpr" })
                {
                    d[key] = "";
                }
                d["Msgv1"] = no;
                d["Tabix"] = 0;
                d["PStartDate"] = null;
                d["PEnddate"] = null;
                return Json(new JsonObject { ["d"] = d }, 201);
            }
        }
    }
}
