// Stand-in of the utility's consumer-portal (ASMX) and SMP/OData servers for local runs and tests: the data file's shape and the state kept in memory.
using System.Text.Json;

namespace ConsumerPortal
{
    public class PortalData
    {
        public SmpUser Smp;
        public string DbKey;
        public Dictionary<string, AppVersion> AppVersion;
        public AppUpgrade AppUpgrade;
        public List<Banner> HomeBanners;
        public List<Banner> PopupBanners;
        public string BannerPng;
        public List<Consumer> Consumers;
        public List<Employee> Employees;
        public List<Pole> Poles;
        public List<ComplaintHead> ComplaintHeads;
        public List<ComplaintType> ComplaintTypes;
        public List<ComplaintSubType> ComplaintSubTypes;
        public long NextNotificationNo;
        public List<Notification> Notifications;
    }

    public class SmpUser
    {
        public string User, Password, Application;
    }

    public class AppVersion
    {
        public string Version, Message;
    }

    public class AppUpgrade
    {
        public string Blocking, Msg, CAMsg, AndUrl, IOSUrl, IOSAlert, AndAlert;
    }

    public class Banner
    {
        public string Image, Click, Type;
    }

    public class Employee
    {
        public string Id, Agency, Name, EmpNo, Photo;
    }

    public class Pole
    {
        public string Id, PoleNo, Landmark;
        public double Lat, Lng;
    }

    public class ComplaintHead
    {
        public string Head, Description;
    }

    public class ComplaintType
    {
        public string PHead, Qmart, Qmartx;
    }

    public class ComplaintSubType
    {
        public string PHead, Qmart, Priok, Priokx;
    }

    public class Consumer
    {
        public string Ca, Bp, Name, Address, First, Middle, Last, Email;
        public bool Paperless;
        public List<string> Mobiles;
        public Contract Contract;
        public List<Meter> Meters;
        public List<Bill> Bills;
        public List<Payment> Payments;
        public Outage Outage;
        public List<SmartMeter> SmartMeters;
    }

    public class Contract
    {
        public string Vertrag, Vbez, Sparte, Vstelle, Bstatus, Bstatustxt;
        public DateTime Einzdat, Auszdat;
    }

    public class Meter
    {
        public string Geraet, Unit;
        public List<Reading> Readings;
    }

    public class Reading
    {
        public DateTime Date;
        public decimal Value;
    }

    public class Bill
    {
        public string Opbel, Billt, Massbill1;
        public DateTime Bldat, Faedn, Ab, Bis;
        public decimal Consu, Totamount;
        public bool CheckDisputes;
    }

    public class Payment
    {
        public DateTime Date;
        public decimal Betzg;
        public string Moptxt;
    }

    public class Outage
    {
        public DateTime From, To;
        public string Reason, Status;
    }

    public class SmartMeter
    {
        public string SMNumber, SMname, Status;
        public decimal Balance, LastRechargeAmount;
        public DateTime LastRechargeDate;
        public double Pf;
        public List<double> Profile;
        public List<SmAlert> Alerts;
    }

    public class SmAlert
    {
        public DateTime Time;
        public string Text;
    }

    public class Notification
    {
        public string No, Ca, Mobile, Source, Type, SubType, Remark, ImageUrl, Status;
        public DateTime Time;
    }

    public class Otp
    {
        public string Code;
        public DateTime Issued;
        public bool Used;
    }

    public class Connection
    {
        public string Id, User, Device, Phone;
    }

    public class StoredImage
    {
        public byte[] Bytes;
        public string ContentType;
    }

    public class SafetyIssue
    {
        public string Reference, Description, Email, Remark, Lat, Lng, ImageUrl;
    }

    public class Feedback
    {
        public string Name, Type, Mobile, Ca, Email, Comment;
        public Dictionary<string, string> Anubhav;
    }

    public class PortalToken
    {
        public string Mobile, Ca;
        public DateTime Expiry;
    }

    /// <summary>
    /// The data file plus what the app sent since the start. One lock guards it all.
    /// </summary>
    public class Portal
    {
        public readonly object Lock = new object();
        public PortalData Data;
        public Dictionary<string, Otp> Otps = new Dictionary<string, Otp>();
        public Dictionary<string, Connection> Connections = new Dictionary<string, Connection>();
        public Dictionary<string, string> CsrfTokens = new Dictionary<string, string>();
        public Dictionary<string, StoredImage> Images = new Dictionary<string, StoredImage>();
        public List<SafetyIssue> SafetyIssues = new List<SafetyIssue>();
        public List<Feedback> Feedbacks = new List<Feedback>();
        public List<string[]> EmailRequests = new List<string[]>();
        public List<string[]> EBillRequests = new List<string[]>();
        public Dictionary<string, string> FcmTokens = new Dictionary<string, string>();
        public Dictionary<string, PortalToken> PortalTokens = new Dictionary<string, PortalToken>();

        public static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        public Portal(string file)
        {
            Data = JsonSerializer.Deserialize<PortalData>(File.ReadAllText(file), FileOptions);
            Data.Notifications ??= new List<Notification>();
        }

        /// <summary>
        /// Digits without leading zeros, so 060000000038 and 60000000038 name the same CA.
        /// </summary>
        public static string Norm(string id)
        {
            return (id ?? "").Trim().TrimStart('0');
        }

        public static bool SameId(string a, string b)
        {
            return Norm(a) != "" && Norm(a) == Norm(b);
        }

        public Consumer FindCa(string ca)
        {
            return Data.Consumers.FirstOrDefault(c => SameId(c.Ca, ca));
        }

        public string AddNotification(string ca, string mobile, string source, string type, string subType, string remark, string imageUrl)
        {
            var n = new Notification
            {
                No = (Data.NextNotificationNo++).ToString(),
                Ca = ca, Mobile = mobile, Source = source, Type = type, SubType = subType,
                Remark = remark, ImageUrl = imageUrl, Status = "Open", Time = DateTime.Now
            };
            Data.Notifications.Add(n);
            return n.No;
        }

        /// <summary>
        /// Decodes a Base64 JPEG or PNG as the app sends it ('+' arrives as "%2B" or a space),
        /// keeps it and returns the absolute URL it is served at, or null if it is not an image.
        /// </summary>
        public string StoreImage(string base64, string name, string baseUrl)
        {
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(base64.Replace("%2B", "+").Replace(' ', '+'));
            }
            catch (FormatException)
            {
                return null;
            }
            bool png = bytes.Length > 8 && bytes[0] == 0x89 && bytes[1] == 0x50 && bytes[2] == 0x4E && bytes[3] == 0x47;
            bool jpeg = bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8;
            if (!png && !jpeg)
            {
                return null;
            }
            var file = new string(name.Where(char.IsAsciiLetterOrDigit).ToArray()) + "_" + (Images.Count + 1) + (png ? ".png" : ".jpg");
            Images[file] = new StoredImage { Bytes = bytes, ContentType = png ? "image/png" : "image/jpeg" };
            return baseUrl + "/images/" + file;
        }
    }
}
