using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>The stand-in server on a free loopback port, for the whole test run.</summary>
    public sealed class Portal : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        public string Url { get; }

        public Portal() : this(null)
        {
        }

        /// <summary>A server whose data file is the shipped one changed by `edit` (e.g. a newer app version).</summary>
        public static Portal Edited(Func<string, string> edit)
        {
            return new Portal(edit);
        }

        Portal(Func<string, string> edit)
        {
            string arguments = "";
            if (edit != null)
            {
                string file = Path.Combine(Phone.NewData(), "data.json");
                File.WriteAllText(file, edit(File.ReadAllText(Path.Combine(Paths.Root, "stubs/ConsumerPortal/data.json"))));
                arguments = " --data \"" + file + "\"";
            }
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            process = Start(Paths.Build("stubs/ConsumerPortal", "ConsumerPortal.dll"), "--urls " + Url + arguments);
            process.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginOutputReadLine();
            for (int i = 0; i < 200 && !Output.Contains("Now listening"); i++)
            {
                Thread.Sleep(100);
            }
        }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>The OTP the server texted to the mobile after the first `known` ones.</summary>
        public string WaitForOtp(string mobile, int known)
        {
            for (int i = 0; i < 300; i++)
            {
                var otps = Otps(mobile);
                if (otps.Length > known)
                {
                    return otps.Last();
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no OTP for " + mobile);
        }

        public string[] Otps(string mobile)
        {
            return Regex.Matches(Output, "SMS to " + mobile + ": Your OTP is (\\d{6})").Select(m => m.Groups[1].Value).ToArray();
        }

        internal static Process Start(string dll, string arguments)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(dll)
            };
            var process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            return process;
        }

        public void Dispose()
        {
            process.Kill(true);
        }
    }

    [CollectionDefinition("phone")]
    public class PhoneCollection : ICollectionFixture<Portal>
    {
    }

    /// <summary>The text device running the Android head against the stand-in server.</summary>
    public static class Phone
    {
        public const string Mobile = "9876543210";

        /// <summary>A new, empty data folder: a phone the app was just installed on.</summary>
        public static string NewData()
        {
            string dir = Path.Combine(Path.GetTempPath(), "velteza-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static readonly System.Collections.Generic.Dictionary<string, string> loggedIn = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// A copy of a phone on which the mobile number logged in by OTP (once per test run and server),
        /// so the next start opens the dashboard with the number's CAs, under the day's pop-up banner
        /// (`tap btnClosePopUp` closes it).
        /// </summary>
        public static string LoggedIn(Portal portal, string mobile = Mobile)
        {
            string key = portal.Url + mobile;
            if (!loggedIn.ContainsKey(key))
            {
                string first = NewData();
                Login(portal, first, mobile);
                loggedIn[key] = first;
            }
            string data = NewData();
            foreach (var file in Directory.GetFiles(loggedIn[key], "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, Path.GetRelativePath(loggedIn[key], file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return data;
        }

        /// <summary>Starts the device on the data folder, types the commands, and returns the screens.</summary>
        public static string Run(Portal portal, string data, params string[] commands)
        {
            return RunIn(null, portal, data, commands);
        }

        /// <summary>Run on a phone set to the locale (e.g. de_DE.UTF-8, which writes 26,85).</summary>
        public static string RunIn(string locale, Portal portal, string data, params string[] commands)
        {
            return Session(portal, data, device =>
            {
                foreach (var command in commands)
                {
                    device.StandardInput.WriteLine(command);
                }
            }, locale);
        }

        /// <summary>Logs in with the mobile number and the OTP the server texted, then types the commands.</summary>
        public static string Login(Portal portal, string data, string mobile, params string[] commands)
        {
            return Session(portal, data, device =>
            {
                int known = portal.Otps(mobile).Length;
                device.StandardInput.WriteLine("type entryPhoneNumber " + mobile);
                device.StandardInput.WriteLine("tap btnNext");
                device.StandardInput.Flush();
                string otp = portal.WaitForOtp(mobile, known);
                string[] boxes = { "edtOne", "edtTwo", "edtThree", "edtfour", "edtFive", "edtSix" };
                for (int i = 0; i < 6; i++)
                {
                    device.StandardInput.WriteLine("type " + boxes[i] + " " + otp[i]);
                }
                device.StandardInput.WriteLine("tap btnSubmit");
                foreach (var command in commands)
                {
                    device.StandardInput.WriteLine(command);
                }
            });
        }

        static string Session(Portal portal, string data, Action<Process> type, string locale = null)
        {
            var dll = Paths.Build("stubs/Device", "Device.dll");
            var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --data \"" + data + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            info.Environment["VELTEZA_PORTAL"] = portal.Url;
            if (locale != null)
            {
                info.Environment["LANG"] = locale;
            }
            using (var device = Process.Start(info))
            {
                var output = device.StandardOutput.ReadToEndAsync();
                var errors = device.StandardError.ReadToEndAsync();
                type(device);
                device.StandardInput.Close();
                Assert.True(device.WaitForExit(180000), "the device did not end");
                Assert.DoesNotContain("the app crashed", output.Result + errors.Result);
                return output.Result;
            }
        }

        /// <summary>The screen printed after a command (after its first run, or its last).</summary>
        public static string After(string screens, string command, bool last = false)
        {
            var found = screens.Split("\n> ").Where(s => s.StartsWith(command + "\n")).ToList();
            Assert.True(found.Count > 0, "no " + command);
            return last ? found.Last() : found.First();
        }

        /// <summary>The last screen the device printed.</summary>
        public static string Last(string screens)
        {
            return screens.Substring(screens.LastIndexOf("----------------------------------------"));
        }
    }

    static class Paths
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "VELTEZA.sln")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }

        /// <summary>A project's built file, in the configuration these tests were built in.</summary>
        public static string Build(string project, string file)
        {
            var configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
            return Path.Combine(Root, project, "bin", configuration, "net10.0", file);
        }
    }
}
