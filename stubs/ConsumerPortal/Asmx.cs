// Stand-in of the utility's consumer-portal (ASMX) and SMP/OData servers for local runs and tests: the ASMX methods (POST, form fields) and the smart-meter GETs.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ConsumerPortal
{
    /// <summary>
    /// One request's fields (form or query), the portal and the address the app reached us at.
    /// </summary>
    public class Req
    {
        public IFormCollection Form;
        public IQueryCollection Query;
        public Portal P;
        public string BaseUrl;

        /// <summary>
        /// A field the method needs; a missing one ends the call with 500. The literal "" that
        /// the smart-meter queries carry reads as empty.
        /// </summary>
        public string F(string name)
        {
            Microsoft.Extensions.Primitives.StringValues v;
            if ((Form != null && Form.TryGetValue(name, out v)) || (Query != null && Query.TryGetValue(name, out v)))
            {
                var s = v.ToString();
                return s == "\"\"" ? "" : s;
            }
            throw new ArgumentException("Missing parameter: " + name + ".");
        }
    }

    public static class Asmx
    {
        static readonly XNamespace Ns = "http://tempuri.org/";

        public static async Task<IResult> Post(HttpContext http, string method, Portal p)
        {
            if (!Methods.TryGetValue(method, out var handler))
            {
                return Results.NotFound();
            }
            var form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : null;
            return Run(handler, new Req { Form = form, P = p, BaseUrl = BaseUrl(http) });
        }

        public static IResult Get(HttpContext http, string method, Portal p)
        {
            if (!SmartMeterMethods.TryGetValue(method, out var handler))
            {
                return Results.NotFound();
            }
            return Run(handler, new Req { Query = http.Request.Query, P = p, BaseUrl = BaseUrl(http) });
        }

        public static string BaseUrl(HttpContext http)
        {
            return http.Request.Scheme + "://" + http.Request.Host;
        }

        static IResult Run(Func<Req, IResult> handler, Req r)
        {
            try
            {
                lock (r.P.Lock)
                {
                    return handler(r);
                }
            }
            catch (Exception e)
            {
                return Results.Text(e.Message, "text/plain", statusCode: 500);
            }
        }

        static IResult Xml(XElement e)
        {
            return Results.Text("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + e.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", Encoding.UTF8);
        }

        static IResult Text(string s)
        {
            return Xml(string.IsNullOrEmpty(s) ? new XElement(Ns + "string") : new XElement(Ns + "string", s));
        }

        static IResult List(IEnumerable<string> items)
        {
            return Xml(new XElement(Ns + "ArrayOfString", items.Select(i => new XElement(Ns + "string", i))));
        }

        static IResult Bool(bool b)
        {
            return Xml(new XElement(Ns + "boolean", b ? "true" : "false"));
        }

        static string B64(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        static string Abs(Req r, string url)
        {
            return url.StartsWith("/") ? r.BaseUrl + url : url;
        }

        static bool Digits(string s, int length)
        {
            return s.Length == length && s.All(ch => ch >= '0' && ch <= '9');
        }

        static double? Coord(string s)
        {
            return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;
        }

        static string Outstanding(Consumer c)
        {
            if (c == null || c.Bills.Count == 0)
            {
                return "FALSE";
            }
            var bills = c.Bills.OrderBy(b => b.Bldat).ToList();
            var last = bills[bills.Count - 1];
            var payable = bills.Sum(b => b.Totamount) - c.Payments.Sum(x => x.Betzg);
            var previous = bills.Take(bills.Count - 1).Sum(b => b.Totamount) - c.Payments.Where(x => x.Date < last.Bldat).Sum(x => x.Betzg);
            return $"{last.Bldat:MMM-yyyy}#{payable:0.00}#{last.Faedn:M/d/yyyy}#{previous:0.00}#{c.Email}";
        }

        static string OutageText(Consumer c)
        {
            var o = c.Outage;
            if (o == null || o.Status == "Closed")
            {
                return "N#There is no outage for this CA number";
            }
            var to = o.To.Date == o.From.Date ? o.To.ToString("HH:mm") : o.To.ToString("dd-MM-yyyy HH:mm");
            return $"Y#{o.Status} outage {o.From:dd-MM-yyyy HH:mm} to {to} ({o.Reason})";
        }

        static double DayFactor(DateTime day)
        {
            return 0.9 + day.DayOfYear * 37 % 21 / 100.0;
        }

        static SmartMeter FindSmartMeter(Portal p, string number)
        {
            return p.Data.Consumers.SelectMany(c => c.SmartMeters).FirstOrDefault(m => Portal.SameId(m.SMNumber, number));
        }

        static readonly Dictionary<string, Func<Req, IResult>> Methods = new Dictionary<string, Func<Req, IResult>>
        {
            ["GenerateOTP"] = r =>
            {
                var mobile = r.F("mobileno").Trim();
                r.F("imei");
                if (!Digits(mobile, 10))
                {
                    return Text("FALSE#Please enter a valid 10 digit mobile number");
                }
                var otp = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
                r.P.Otps[mobile] = new Otp { Code = otp, Issued = DateTime.UtcNow };
                // Prints the code to the console instead of sending an SMS, so in a local run the
                // OTP is read from the server's output.
                Console.WriteLine($"SMS to {mobile}: Your OTP is {otp}");
                return Text("TRUE#OTP sent to ******" + mobile.Substring(6));
            },
            ["VerfiyOTP"] = r =>
            {
                var otp = r.F("otp").Trim();
                var mobile = r.F("mobileno").Trim();
                r.F("imei");
                if (!r.P.Otps.TryGetValue(mobile, out var o) || o.Used || o.Code != otp)
                {
                    return Text("Invalid OTP");
                }
                if (DateTime.UtcNow - o.Issued > TimeSpan.FromMinutes(15))
                {
                    return Text("OTP expired");
                }
                o.Used = true;
                return Text("TRUE");
            },
            ["FetchCAMob"] = r =>
            {
                var mobile = r.F("mobileno").Trim();
                r.F("imei");
                return List(r.P.Data.Consumers.Where(c => c.Mobiles.Contains(mobile)).Select(c => $"{c.Ca}#{c.Name}#{c.Address}"));
            },
            ["GenerateIDPWD"] = r => List(new[] { B64(r.P.Data.Smp.User), B64(r.P.Data.Smp.Password) }),
            ["ValidateCA"] = r =>
            {
                var ca = r.F("ca");
                r.F("imei");
                return Bool(r.P.FindCa(ca) != null);
            },
            ["FetchMobEmail"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                return Text(c == null ? "" : $"{c.Mobiles.FirstOrDefault()}~{c.Email}~{c.First}~{c.Middle}~{c.Last}");
            },
            ["FetchOutStandingAmnt"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                r.F("mobileno");
                r.F("imei");
                return Text(Outstanding(c));
            },
            ["RegisterFCMID"] = r =>
            {
                var mobile = r.F("mobileno").Trim();
                var token = r.F("token").Trim();
                var os = r.F("os");
                if (mobile == "" || token == "")
                {
                    return Text("Token Not Saved");
                }
                r.P.FcmTokens[mobile + "|" + os] = token;
                return Text("Data Saved Successfully");
            },
            ["GetappVersion"] = r =>
            {
                return Text(r.P.Data.AppVersion.TryGetValue(r.F("os"), out var v) ? v.Version + "#" + v.Message : "");
            },
            ["GetAppUpgradeDetail"] = r =>
            {
                var u = r.P.Data.AppUpgrade;
                return Text(u.Blocking == "1" ? string.Join("#", "1", u.Msg, u.CAMsg, u.AndUrl, u.IOSUrl, u.IOSAlert, u.AndAlert) : "0");
            },
            ["createTOKEN"] = r =>
            {
                var mobile = r.F("mobileno").Trim();
                var c = r.P.FindCa(r.F("ca"));
                if (c == null || !c.Mobiles.Contains(mobile))
                {
                    return Text("");
                }
                var token = RandomNumberGenerator.GetHexString(32, true);
                r.P.PortalTokens[token] = new PortalToken { Mobile = mobile, Ca = c.Ca, Expiry = DateTime.UtcNow.AddMinutes(30) };
                return Text(token);
            },
            ["GetBannerDetail"] = r => List(r.P.Data.HomeBanners.Select(b => Abs(r, b.Image) + "#" + b.Click)),
            ["GetPopupDetail"] = r => List(r.P.Data.PopupBanners.Select(b => Abs(r, b.Image) + "#" + b.Click + "#" + b.Type)),
            ["RegisterEmailAddress"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                var mobile = r.F("mobileno");
                var email = r.F("email").Trim();
                if (c == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                {
                    return Text("Request not Registered Successfully");
                }
                r.P.EmailRequests.Add(new[] { c.Ca, mobile, email });
                c.Email = email;
                return Text("Request Registered Successfully");
            },
            ["SendEbill"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                var email = r.F("email").Trim();
                if (c == null)
                {
                    return Text("CA number not found");
                }
                if (c.Paperless)
                {
                    return Text($"Paper bill already stopped for CA {c.Ca}. E-bill is sent to {email}");
                }
                c.Paperless = true;
                r.P.EBillRequests.Add(new[] { c.Ca, email });
                return Text($"Paper bill stopped for CA {c.Ca}. E-bill will be sent to {email}");
            },
            ["VerifyEmployee_Connect"] = VerifyEmployee,
            ["VerifyEmployeeData"] = VerifyEmployee,
            ["FetchEmpImage"] = r =>
            {
                var id = r.F("empid").Trim();
                return Text(r.P.Data.Employees.FirstOrDefault(e => e.Id.Equals(id, StringComparison.OrdinalIgnoreCase))?.Photo ?? "");
            },
            ["Appfeedback"] = r =>
            {
                var f = new Feedback { Name = r.F("name").Trim(), Type = r.F("feedbacktype"), Mobile = r.F("mobileno").Trim(), Ca = r.F("ca").Trim() };
                r.F("imei");
                f.Email = r.F("email").Trim();
                r.F("extra");
                f.Comment = r.F("comment").Trim();
                if (f.Name == "" || f.Ca == "" || f.Email == "" || f.Comment == "")
                {
                    return Text("FALSE");
                }
                r.P.Feedbacks.Add(f);
                return Text("TRUE");
            },
            ["Submit_Feedback_To_Anubhav"] = r =>
            {
                var fields = new[] { "name", "mobileno", "ca", "remarks", "address", "email", "feedbacktype", "feedback" }.ToDictionary(k => k, k => r.F(k));
                var f = r.P.Feedbacks.LastOrDefault(x => x.Mobile == fields["mobileno"].Trim() && x.Ca == fields["ca"].Trim());
                if (f == null)
                {
                    return Text("FALSE");
                }
                f.Anubhav = fields;
                return Text("TRUE");
            },
            ["NotificationStatus"] = r =>
            {
                var no = r.F("notificationno").Trim();
                var n = r.P.Data.Notifications.FirstOrDefault(x => Portal.SameId(x.No, no));
                return Text(n == null ? "Invalid#Notification not found" : $"Valid#{n.Type}#{n.SubType}#{n.Status}");
            },
            ["GetOutageInfo_connect"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                r.F("mobileno");
                return Text(c == null ? "E#Invalid CA number" : OutageText(c));
            },
            ["NoSupply_connect"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                var mobile = r.F("mobileno").Trim();
                if (c == null)
                {
                    return Text("Invalid CA number");
                }
                var open = r.P.Data.Notifications.FirstOrDefault(n => n.Source == "NoSupply" && n.Ca == c.Ca && n.Status == "Open");
                if (open != null)
                {
                    return Text("Complaint already registered. Notification No: " + open.No);
                }
                var no = r.P.AddNotification(c.Ca, mobile, "NoSupply", "Supply Related Complaints", "No Supply", "", "");
                return Text("No supply complaint registered. Notification No: " + no);
            },
            ["Suraksha_Details"] = r =>
            {
                r.F("extra");
                var issue = new SafetyIssue { Description = r.F("description").Trim(), Email = r.F("email").Trim(), Remark = r.F("remark") };
                var image = r.F("image");
                issue.Lat = r.F("lat");
                issue.Lng = r.F("lng");
                if (issue.Description == "")
                {
                    return Text("FALSE#Description is required");
                }
                issue.Reference = "SR" + (r.P.SafetyIssues.Count + 1).ToString("D6");
                issue.ImageUrl = r.P.StoreImage(image, "safety" + issue.Reference, r.BaseUrl);
                if (issue.ImageUrl == null)
                {
                    return Text("FALSE#The photo is not a JPEG or PNG image");
                }
                r.P.SafetyIssues.Add(issue);
                return Text("TRUE#" + issue.Reference);
            },
            ["PoleNoBuffer_XML"] = r =>
            {
                var lat = Coord(r.F("lat"));
                var lng = Coord(r.F("lng"));
                var buffer = double.TryParse(r.F("buffer"), NumberStyles.Float, CultureInfo.InvariantCulture, out var b) ? b : 100;
                if (lat == null || lng == null)
                {
                    return List(new string[0]);
                }
                return List(r.P.Data.Poles
                    .Select(x => (Pole: x, Distance: Metres(lat.Value, lng.Value, x.Lat, x.Lng)))
                    .Where(x => x.Distance <= buffer)
                    .OrderBy(x => x.Distance)
                    .Select(x => $"{x.Pole.Id}#{x.Pole.PoleNo}#{x.Pole.Lat}#{x.Pole.Lng}#{x.Pole.Landmark}#{Math.Round(x.Distance)}"));
            },
            ["StreetLight_Notification"] = r =>
            {
                var mobile = r.F("mobileno").Trim();
                r.F("imei");
                r.F("lat");
                r.F("lng");
                var description = r.F("description");
                var poleType = r.F("poletype");
                var image = r.F("image");
                var ca = Regex.Match(description, @"CANumber:(\d*)").Groups[1].Value;
                var url = image == "" ? "" : r.P.StoreImage(image, "streetlight" + mobile, r.BaseUrl) ?? "";
                var no = r.P.AddNotification(ca, mobile, "StreetLight", "Street Light", poleType, description, url);
                Console.WriteLine($"Street light notification {no}: {description}");
                return Text("Street light complaint registered. Notification No: " + no);
            },
            ["Reading_Image"] = r =>
            {
                var image = r.F("image");
                var url = r.P.StoreImage(image, r.F("imagename"), r.BaseUrl);
                return Text(url == null ? "FALSE#The photo is not a JPEG or PNG image" : "TRUE#" + url);
            },
            ["Get_Key_DB"] = r =>
            {
                r.F("os");
                return Text(r.P.Data.DbKey);
            }
        };

        static IResult VerifyEmployee(Req r)
        {
            var id = r.F("empid").Trim();
            r.F("mobileno");
            var e = r.P.Data.Employees.FirstOrDefault(x => x.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
            return Text(e == null ? "Invalid Employee ID" : $"Valid#{e.Agency}#{e.Name}#{e.EmpNo}");
        }

        static double Metres(double lat1, double lng1, double lat2, double lng2)
        {
            double rad = Math.PI / 180;
            var a = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lng2 - lng1) * rad / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
        }

        static readonly Dictionary<string, Func<Req, IResult>> SmartMeterMethods = new Dictionary<string, Func<Req, IResult>>
        {
            ["FetchPPMMeter"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                return List(c == null ? new string[0] : c.SmartMeters.Select(m => $"{m.SMNumber}#{m.SMname}#{m.Status}"));
            },
            ["DisplayPrepaid"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                var m = c?.SmartMeters.FirstOrDefault(x => Portal.SameId(x.SMNumber, r.F("meter")));
                return Text(m == null ? "" : $"{m.SMNumber}#{m.Balance:0.00}#{m.LastRechargeAmount:0.00}#{m.LastRechargeDate:dd-MM-yyyy}");
            },
            ["DisplayAlerts"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                var m = c?.SmartMeters.FirstOrDefault(x => Portal.SameId(x.SMNumber, r.F("meter")));
                return List(m == null ? new string[0] : m.Alerts.OrderByDescending(a => a.Time).Select(a => $"{m.SMNumber}#{a.Time:dd-MM-yyyy HH:mm}#{a.Text}"));
            },
            ["DailyConsumtpion"] = r =>
            {
                var m = FindSmartMeter(r.P, r.F("meterno"));
                var day = DateTime.ParseExact(r.F("Sdate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                var type = r.F("reqtype");
                var rows = new List<string>();
                for (int i = 0; m != null && i < m.Profile.Count && day.AddMinutes(30 * (i + 1)) <= DateTime.Now; i++)
                {
                    var kwh = m.Profile[i] * DayFactor(day);
                    var row = $"{m.SMNumber}#{{0}}#{day.AddMinutes(30 * i):HH:mm}#{day:yyyyMMdd}#";
                    if (type == "E")
                    {
                        rows.Add(string.Format(row, kwh.ToString("0.000")) + "KWH");
                        rows.Add(string.Format(row, (kwh / m.Pf).ToString("0.000")) + "KVAH");
                    }
                    else if (type == "D")
                    {
                        rows.Add(string.Format(row, (kwh * 2).ToString("0.000")) + "KW");
                        rows.Add(string.Format(row, (kwh * 2 / m.Pf).ToString("0.000")) + "KVA");
                    }
                    else if (type == "P")
                    {
                        rows.Add(string.Format(row, m.Pf.ToString("0.00")) + "PF");
                    }
                }
                return List(rows);
            },
            ["MonthlyConsumtpion"] = r =>
            {
                var m = FindSmartMeter(r.P, r.F("meterno"));
                var month = DateTime.ParseExact(r.F("monthval"), "MM.yyyy", CultureInfo.InvariantCulture);
                var type = r.F("reqtype");
                var rows = new List<string>();
                for (var day = month; m != null && day.Month == month.Month && day <= DateTime.Today; day = day.AddDays(1))
                {
                    if (type == "E")
                    {
                        rows.Add($"{m.SMNumber}#{m.Profile.Sum() * DayFactor(day):0.00}#{day:dd-MM-yyyy}#KWH");
                    }
                    else if (type == "P")
                    {
                        rows.Add($"{m.SMNumber}#{m.Pf:0.00}#{day:dd-MM-yyyy}#PF");
                    }
                }
                return List(rows);
            },
            ["DisplayOutageAlerts"] = r =>
            {
                var c = r.P.FindCa(r.F("ca"));
                var m = c?.SmartMeters.FirstOrDefault(x => Portal.SameId(x.SMNumber, r.F("meter")));
                var o = c?.Outage;
                return List(m == null || o == null ? new string[0] : new[] { $"{m.SMNumber}#{c.Ca}#{o.From:dd-MM-yyyy HH:mm}#{o.To:dd-MM-yyyy HH:mm}#{o.Status}" });
            }
        };
    }
}
