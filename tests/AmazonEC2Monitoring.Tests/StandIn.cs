using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AmazonEC2Monitoring;
using GUI;
using Xunit;

// The forms share one display and the stand-in's data; run one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AmazonEC2Monitoring.Tests
{
    // What the tests share: the key pair that stubs/aws/start.sh seeded, and driving the forms.
    internal static class StandIn
    {
        public static Credentials Keys(string secret = null)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs/aws/keys.txt")))
                dir = Path.GetDirectoryName(dir);
            string[] keys = File.ReadAllLines(Path.Combine(dir, "stubs/aws/keys.txt"));
            Credentials cre = new Credentials();
            cre.setAccessKey(keys[0]);
            cre.setSecretKey(secret ?? keys[1]);
            return cre;
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        // Connects on the login window as a user would, and returns it.
        public static LoginForm Login(Credentials cre)
        {
            LoginForm login = new LoginForm();
            login.Show();
            Find<TextBox>(login, "accessKeyTextBox").Text = cre.getAccessKey();
            Find<TextBox>(login, "secretKeyTextBox").Text = cre.getSecretKey();
            Find<Button>(login, "connectButton").PerformClick();
            return login;
        }

        // The chart window that Connect with the seeded keys opens.
        public static graph Chart()
        {
            Login(Keys());
            return Application.OpenForms.OfType<graph>().Single();
        }

        // Runs action while closing each message box it shows, alternately by OK and by the close
        // image, and returns their messages.
        public static List<string> Messages(Action action)
        {
            List<string> shown = new List<string>();
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                MyMessageBox box = Application.OpenForms.OfType<MyMessageBox>().FirstOrDefault(f => f.Visible);
                if (box == null)
                    return;
                shown.Add(Find<Label>(box, "messageLabel").Text);
                Click(shown.Count % 2 == 1 ? (Control)Find<Button>(box, "okButton") : Find<PictureBox>(box, "closePictureBox"));
            };
            closer.Start();
            action();
            closer.Stop();
            return shown;
        }

        public static void Pump(double seconds)
        {
            DateTime until = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
